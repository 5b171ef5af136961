using System;
using UnityEngine;
using UnityEngine.EventSystems;
using GoogleARCore;
using System.Collections;
using System.Collections.Generic;
using GoogleARCoreInternal;
using GoogleARCore.Examples.Common;

#if UNITY_EDITOR
// Set up touch input propagation while using Instant Preview in the editor.
using Input = GoogleARCore.InstantPreviewInput;
#endif  // UNITY_EDITOR

namespace GoogleARCore.Examples.HelloAR {
	/// <summary>
	/// Controller for placing animal models on detected planes.
	/// </summary>
	public class AnimalPlacerController : MonoBehaviour {

		/// <summary>
		/// First person camera.
		/// </summary>
		public Camera FirstPersonCamera;

		[Tooltip("A prefab to place when a raycast from a user touch hits a vertical plane.")]
		public GameObject DetectedPlanePrefab;

		/// <summary>
		/// A mode for managing multiple 3D objects in the same scene.
		/// </summary>
		[Tooltip("3D Objects")]
		public GameObject alligator;
		public GameObject bear;
		public GameObject cow;
		public GameObject dog;
		public GameObject elephant;
		public GameObject fox;
		public GameObject giraffe;
		public GameObject horse;
		public GameObject impala;
		public GameObject jaguar;
		public GameObject kangaroo;
		public GameObject lion;
		public GameObject monkey;
		public GameObject nightingale;
		public GameObject owl;
		public GameObject penguin;
		public GameObject quail;
		public GameObject rabbit;
		public GameObject seal;
		public GameObject tiger;
		public GameObject urchin;
		public GameObject vulture;
		public GameObject wolf;
		public GameObject xenopsbird;
		public GameObject yak;
		public GameObject zebra;

		/// <summary>
		/// The rotation in degrees applied to a placed model around the Y-axis.
		/// </summary>
		private const float k_ModelRotation = 180.0f;

		/// <summary>
		/// True if the app is in the process of quitting due to an ARCore connection error, otherwise false.
		/// </summary>
		private bool m_IsQuitting = false;
		private GameObject arObject;
		// The anchor that the current 3dObject is a child of.
		private Anchor anchor;
		// The rate of rotation of the 3d Object.
		private float rotationRate = 3f;

		// Touch Zooming
		private float initialFingersDistance;
		private Vector3 initialScale;
		private Touch touch;
		private int temp; // Used for storing number of touches.
		private int temp1; // Used for storing number of touches.
		private bool zoomEnabled; // Used to switch between zoom and rotation.
		private bool rotationEnabled = false; // Used to switch between zoom and rotation.

		// 3D Object Rotation
		private int fingerCount;
		private Vector3 fingerMovement;

		// modelname
		private string modelname = "ALLIGATOR";
		private bool isObjectSelected = true;

		// Animation controller.
		private UnityEngine.Playables.PlayableDirector soundAnimals;
		private Animator animatorAnimals;

		// Delete the current 3dObject
		private bool deleteObject = false;

		// Animation Button Toggle Controller.
		private AndroidJavaObject buttonsObject;
		private AndroidJavaObject activityContext = null;
		private Animator animator;

		// Urchin audio completion.
		private bool isSpeechCompleted = true;

		// Audio for animals
		public AudioClip audio_alligator;
		public AudioClip audio_bear;
		public AudioClip audio_cow;
		public AudioClip audio_dog;
		public AudioClip audio_elephant;
		public AudioClip audio_fox;
		public AudioClip audio_giraffe;
		public AudioClip audio_horse;
		public AudioClip audio_impala;
		public AudioClip audio_jaguar;
		public AudioClip audio_kangaroo;
		public AudioClip audio_lion;
		public AudioClip audio_monkey;
		public AudioClip audio_nightingale;
		public AudioClip audio_owl;
		public AudioClip audio_penguin;
		public AudioClip audio_quail;
		public AudioClip audio_rabbit;
		public AudioClip audio_seal;
		public AudioClip audio_tiger;
		public AudioClip audio_urchin;
		public AudioClip audio_vulture;
		public AudioClip audio_wolf;
		public AudioClip audio_xenopsbird;
		public AudioClip audio_yak;
		public AudioClip audio_zebra;

		// Audio source.
		AudioSource audioSource;

		static Dictionary<string, int> db;
		static Dictionary<string, int> dc;

		// The planes detected in the current session.
		private List<DetectedPlane> m_AllPlanes = new List<DetectedPlane>();

        // Use this for initialization
        public void Start() {
			audioSource = GetComponent<AudioSource>();
		}

		public void Update()
		{
			_UpdateApplicationLifecycle();
			Session.GetTrackables<DetectedPlane>(m_AllPlanes, TrackableQueryFilter.All);
			// Becomes false once one or more planes are being tracked by the ARCore session.
			bool searchingForPlanes = true;
			for (int i = 0; i < m_AllPlanes.Count; i++)
			{
				if (m_AllPlanes[i].TrackingState == TrackingState.Tracking)
				{
					searchingForPlanes = false;
					break;
				}
			}

			bool objectTouched = CheckObjectTouched();

			// Handle the player's touches on the screen.
			if (Input.touchCount > 0)
			{
				touch = Input.GetTouch(0);
				// If touch is on the 3D object, no need to spawn a new 3D object.
				if (touch.phase == TouchPhase.Began && !objectTouched) {

					// Raycast against the location the player touched to search for planes.
					TrackableHit hit;
					TrackableHitFlags raycastFilter = TrackableHitFlags.PlaneWithinPolygon;

					if (Frame.Raycast(touch.position.x, touch.position.y, raycastFilter, out hit))
					{
						// Use hit pose and camera pose to check if hittest is from the
						// back of the plane, if it is, no need to create the anchor.
						if ((hit.Trackable is DetectedPlane) &&
							Vector3.Dot(FirstPersonCamera.transform.position - hit.Pose.position,
								hit.Pose.rotation * Vector3.up) < 0)
						{
							Debug.Log("Hit at back of the current DetectedPlane");
						}
						else
						{
							// Store the distance upto 2 decimal places.
							float hitDistance = (float) Math.Round(hit.Distance, 2);

							switch(modelname){
								case "ALLIGATOR":
									if(arObject != null){
										Destroy(arObject);
									}
									arObject = Instantiate(alligator, hit.Pose.position, hit.Pose.rotation);

									ChangeScaleDynamically(0.03f, hitDistance, 1.5f);

									animatorAnimals = arObject.GetComponent<Animator>();
									soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

									if (isObjectSelected) {
										ShowAndHideButtons("AnimalPlacerController");
									}

									if (audioSource.isPlaying) {
										audioSource.Stop();
									}
									break;

								case "BEAR":
									if(arObject != null){
										Destroy(arObject);
									}
									arObject = Instantiate(bear, hit.Pose.position, hit.Pose.rotation);

									ChangeScaleDynamically(0.07f, hitDistance, 1.75f);

									animatorAnimals = arObject.GetComponent<Animator>();
									soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

									if (isObjectSelected) {
										ShowAndHideButtons("AnimalPlacerController");
									}

									if (audioSource.isPlaying) {
										audioSource.Stop();
									}
									break;

								case "COW":
									if(arObject != null){
										Destroy(arObject);
									}
									arObject = Instantiate(cow, hit.Pose.position, hit.Pose.rotation);

									ChangeScaleDynamically(0.02f, hitDistance, 1.75f);

									animatorAnimals = arObject.GetComponent<Animator>();
									soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

									if (isObjectSelected) {
										ShowAndHideButtons("AnimalPlacerController");
									}

									if (audioSource.isPlaying) {
										audioSource.Stop();
									}
									break;

								case "DOG":
									if(arObject != null){
										Destroy(arObject);
									}
									arObject = Instantiate(dog, hit.Pose.position, hit.Pose.rotation);

									ChangeScaleDynamically(0.02f, hitDistance, 1.75f);

									animatorAnimals = arObject.GetComponent<Animator>();
									soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

									if (isObjectSelected) {
										ShowAndHideButtons("AnimalPlacerController");
									}

									if (audioSource.isPlaying) {
										audioSource.Stop();
									}
									break;

								case "ELEPHANT":
									if(arObject != null){
										Destroy(arObject);
									}
									arObject = Instantiate(elephant, hit.Pose.position, hit.Pose.rotation);

									ChangeScaleDynamically(0.03f, hitDistance, 1.9f);

									animatorAnimals = arObject.GetComponent<Animator>();
									soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

									if (isObjectSelected) {
										ShowAndHideButtons("AnimalPlacerController");
									}

									if (audioSource.isPlaying) {
										audioSource.Stop();
									}
									break;
								
								case "FOX":
									if(arObject != null){
										Destroy(arObject);
									}
									arObject = Instantiate(fox, hit.Pose.position, hit.Pose.rotation);

									ChangeScaleDynamically(0.08f, hitDistance, 1.8f);

									animatorAnimals = arObject.GetComponent<Animator>();
									soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

									if (isObjectSelected) {
										ShowAndHideButtons("AnimalPlacerController");
									}

									if (audioSource.isPlaying) {
										audioSource.Stop();
									}
									break;

								case "GIRAFFE":
									if(arObject != null){
										Destroy(arObject);
									}
									arObject = Instantiate(giraffe, hit.Pose.position, hit.Pose.rotation);

									ChangeScaleDynamically(0.4f, hitDistance, 1.8f);

									animatorAnimals = arObject.GetComponent<Animator>();
									soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

									if (isObjectSelected) {
										ShowAndHideButtons("AnimalPlacerController");
									}

									if (audioSource.isPlaying) {
										audioSource.Stop();
									}
									break;

								case "HORSE":
									if(arObject != null){
										Destroy(arObject);
									}
									arObject = Instantiate(horse, hit.Pose.position, hit.Pose.rotation);

									ChangeScaleDynamically(0.02f, hitDistance, 1.75f);

									animatorAnimals = arObject.GetComponent<Animator>();
									soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

									if (isObjectSelected) {
										ShowAndHideButtons("AnimalPlacerController");
									}

									if (audioSource.isPlaying) {
										audioSource.Stop();
									}
									break;

								case "IMPALA":
									if(arObject != null){
										Destroy(arObject);
									}
									arObject = Instantiate(impala, hit.Pose.position, hit.Pose.rotation);

									ChangeScaleDynamically(0.01f, hitDistance, 2.1f);

									animatorAnimals = arObject.GetComponent<Animator>();
									soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

									if (isObjectSelected) {
										ShowAndHideButtons("AnimalPlacerController");
									}

									if (audioSource.isPlaying) {
										audioSource.Stop();
									}
									break;

								case "JAGUAR":
									if(arObject != null){
										Destroy(arObject);
									}
									arObject = Instantiate(jaguar, hit.Pose.position, hit.Pose.rotation);

									ChangeScaleDynamically(0.001f, hitDistance, 2.25f);
									
									animatorAnimals = arObject.GetComponent<Animator>();
									soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

									if (isObjectSelected) {
										ShowAndHideButtons("AnimalPlacerController");
									}

									if (audioSource.isPlaying) {
										audioSource.Stop();
									}
									break;

								case "KANGAROO":
									if(arObject != null){
										Destroy(arObject);
									}
									arObject = Instantiate(kangaroo, hit.Pose.position, hit.Pose.rotation);

									ChangeScaleDynamically(0.04f, hitDistance, 2.0f);

									animatorAnimals = arObject.GetComponent<Animator>();
									soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

									if (isObjectSelected) {
										ShowAndHideButtons("AnimalPlacerController");
									}

									if (audioSource.isPlaying) {
										audioSource.Stop();
									}
									break;

								case "LION":
									if(arObject != null){
										Destroy(arObject);
									}
									arObject = Instantiate(lion, hit.Pose.position, hit.Pose.rotation);

									ChangeScaleDynamically(0.02f, hitDistance, 1.7f);

									animatorAnimals = arObject.GetComponent<Animator>();
									soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

									if (isObjectSelected) {
										ShowAndHideButtons("AnimalPlacerController");
									}

									if (audioSource.isPlaying) {
										audioSource.Stop();
									}
									break;

								case "MONKEY":
									if(arObject != null){
										Destroy(arObject);
									}
									arObject = Instantiate(monkey, hit.Pose.position, hit.Pose.rotation);

									ChangeScaleDynamically(0.2f, hitDistance, 1.4f);

									animatorAnimals = arObject.GetComponent<Animator>();
									soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

									if (isObjectSelected) {
										ShowAndHideButtons("AnimalPlacerController");
									}

									if (audioSource.isPlaying) {
										audioSource.Stop();
									}
									break;

								case "NIGHTINGALE":
									if(arObject != null){
										Destroy(arObject);
									}
									arObject = Instantiate(nightingale, hit.Pose.position, hit.Pose.rotation);
									
									ChangeScaleDynamically(0.03f, hitDistance, 1.9f);

									animatorAnimals = arObject.GetComponent<Animator>();
									soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

									if (isObjectSelected) {
										ShowAndHideButtons("AnimalPlacerController");
									}

									if (audioSource.isPlaying) {
										audioSource.Stop();
									}
									break;

								case "OWL":
									if(arObject != null){
										Destroy(arObject);
									}
									arObject = Instantiate(owl, hit.Pose.position, hit.Pose.rotation);

									ChangeScaleDynamically(0.02f, hitDistance, 1.75f);

									animatorAnimals = arObject.GetComponent<Animator>();
									soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

									if (isObjectSelected) {
										ShowAndHideButtons("AnimalPlacerController");
									}

									if (audioSource.isPlaying) {
										audioSource.Stop();
									}
									break;

								case "PENGUIN":
									if(arObject != null){
										Destroy(arObject);
									}
									arObject = Instantiate(penguin, hit.Pose.position, hit.Pose.rotation);

									ChangeScaleDynamically(0.02f, hitDistance, 1.7f);

									animatorAnimals = arObject.GetComponent<Animator>();
									soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

									if (isObjectSelected) {
										ShowAndHideButtons("AnimalPlacerController");
									}

									if (audioSource.isPlaying) {
										audioSource.Stop();
									}
									break;

								case "QUAIL":
									if(arObject != null){
										Destroy(arObject);
									}
									arObject = Instantiate(quail, hit.Pose.position, hit.Pose.rotation);

									ChangeScaleDynamically(0.03f, hitDistance, 1.9f);

									animatorAnimals = arObject.GetComponent<Animator>();
									soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

									if (isObjectSelected) {
										ShowAndHideButtons("AnimalPlacerController");
									}

									if (audioSource.isPlaying) {
										audioSource.Stop();
									}
									break;

								case "RABBIT":
									if(arObject != null){
										Destroy(arObject);
									}
									arObject = Instantiate(rabbit, hit.Pose.position, hit.Pose.rotation);

									ChangeScaleDynamically(0.2f, hitDistance, 2.1f);

									animatorAnimals = arObject.GetComponent<Animator>();
									soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

									if (isObjectSelected) {
										ShowAndHideButtons("AnimalPlacerController");
									}

									if (audioSource.isPlaying) {
										audioSource.Stop();
									}
									break;

								case "SEAL":
									if(arObject != null){
										Destroy(arObject);
									}
									arObject = Instantiate(seal, hit.Pose.position, hit.Pose.rotation);

									ChangeScaleDynamically(0.02f, hitDistance, 1.7f);

									animatorAnimals = arObject.GetComponent<Animator>();
									soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

									if (isObjectSelected) {
										ShowAndHideButtons("AnimalPlacerController");
									}

									if (audioSource.isPlaying) {
										audioSource.Stop();
									}
									break;

								case "TIGER":
									if(arObject != null){
										Destroy(arObject);
									}
									arObject = Instantiate(tiger, hit.Pose.position, hit.Pose.rotation);

									ChangeScaleDynamically(0.03f, hitDistance, 1.9f);

									animatorAnimals = arObject.GetComponent<Animator>();
									soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

									if (isObjectSelected) {
										ShowAndHideButtons("AnimalPlacerController");
									}

									if (audioSource.isPlaying) {
										audioSource.Stop();
									}
									break;

								case "URCHIN":
									if(arObject != null){
										Destroy(arObject);
									}
									arObject = Instantiate(urchin, hit.Pose.position, hit.Pose.rotation);

									ChangeScaleDynamically(0.01f, hitDistance, 2.1f);

									animatorAnimals = arObject.GetComponent<Animator>();
									soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

									if (isObjectSelected) {
										ShowAndHideButtons("URCHIN");
									}

									if (audioSource.isPlaying) {
										audioSource.Stop();
									}
									break;

								case "VULTURE":
									if(arObject != null){
										Destroy(arObject);
									}
									arObject = Instantiate(vulture, hit.Pose.position, hit.Pose.rotation);

									ChangeScaleDynamically(0.1f, hitDistance, 2.2f);

									animatorAnimals = arObject.GetComponent<Animator>();
									soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

									if (isObjectSelected) {
										ShowAndHideButtons("AnimalPlacerController");
									}

									if (audioSource.isPlaying) {
										audioSource.Stop();
									}
									break;

								case "WOLF":
									if(arObject != null){
										Destroy(arObject);
									}
									arObject = Instantiate(wolf, hit.Pose.position, hit.Pose.rotation);

									ChangeScaleDynamically(0.2f, hitDistance, 1.75f);

									animatorAnimals = arObject.GetComponent<Animator>();
									soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

									if (isObjectSelected) {
										ShowAndHideButtons("AnimalPlacerController");
									}

									if (audioSource.isPlaying) {
										audioSource.Stop();
									}
									break;

								case "XENOPSBIRD":
									if(arObject != null){
										Destroy(arObject);
									}
									arObject = Instantiate(xenopsbird, hit.Pose.position, hit.Pose.rotation);

									ChangeScaleDynamically(0.2f, hitDistance, 1.75f);

									animatorAnimals = arObject.GetComponent<Animator>();
									soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

									if (isObjectSelected) {
										ShowAndHideButtons("AnimalPlacerController");
									}

									if (audioSource.isPlaying) {
										audioSource.Stop();
									}
									break;

								case "YAK":
									if(arObject != null){
										Destroy(arObject);
									}
									arObject = Instantiate(yak, hit.Pose.position, hit.Pose.rotation);

									ChangeScaleDynamically(0.03f, hitDistance, 1.9f);

									animatorAnimals = arObject.GetComponent<Animator>();
									soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

									if (isObjectSelected) {
										ShowAndHideButtons("AnimalPlacerController");
									}

									if (audioSource.isPlaying) {
										audioSource.Stop();
									}
									break;

								case "ZEBRA":
									if(arObject != null){
										Destroy(arObject);
									}
									arObject = Instantiate(zebra, hit.Pose.position, hit.Pose.rotation);

									ChangeScaleDynamically(0.03f, hitDistance, 1.9f);

									animatorAnimals = arObject.GetComponent<Animator>();
									soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

									if (isObjectSelected) {
										ShowAndHideButtons("AnimalPlacerController");
									}

									if (audioSource.isPlaying) {
										audioSource.Stop();
									}
									break;
							}

							// Rotate the 3D Object by 180 degree in Y-axis.
							arObject.transform.Rotate(0, k_ModelRotation, 0, Space.Self);

							// The previous 3D Object's anchor is no longer needed.
							if(anchor != null){
								Destroy(anchor.gameObject);
							}

							// Create an anchor to allow ARCore to track the hitpoint as understanding of
							// the physical world evolves.
							anchor = hit.Trackable.CreateAnchor(hit.Pose);

							// Make 3D Object a child of the anchor.
							arObject.transform.parent = anchor.transform;
						}
					}
				}

				else if (touch.phase == TouchPhase.Moved) {
					if (Input.touchCount == 1 && arObject != null) {
						// Store the finger movement since the last frame.
						fingerMovement = touch.deltaPosition;

						// Used to rotate the object while touching it.
						arObject.transform.Rotate(new Vector3(0, -fingerMovement.x, fingerMovement.z * 0.5f) * 0.5f, Space.World);
					}
				}
			}

			// If object has to be deleted.
			if(deleteObject){
				if(arObject != null){
					Destroy(arObject);
				}
				deleteObject = false;
			}

			if(modelname != "URCHIN"){
				// If the animation for the particular object is exhausted
				ifAnimationFinished();
			}			
		}

		void ChangeScaleDynamically(float verySmallScale, float hitDistance, float widenby) {
			float smallScale = (verySmallScale * widenby);
			float mediumScale = (verySmallScale * widenby * widenby);
			float largeScale = (verySmallScale * widenby * widenby * widenby);

			if (hitDistance <= 0.40) {
				arObject.transform.localScale = new Vector3(verySmallScale, verySmallScale, verySmallScale);
			}
			else if(hitDistance > 0.40 && hitDistance <= 1.25){
				arObject.transform.localScale = new Vector3(smallScale, smallScale, smallScale);
			}
			else if(hitDistance > 1.25 && hitDistance <= 2.25){
				arObject.transform.localScale = new Vector3(mediumScale, mediumScale, mediumScale);
			}
			else if(hitDistance > 2.25){
				arObject.transform.localScale = new Vector3(largeScale, largeScale, largeScale);
			}
		}

		void showTempToast(string message) {
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject unityActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

			if (unityActivity != null) {
				AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
				unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
					AndroidJavaObject toastObject = toastClass.CallStatic<AndroidJavaObject>("makeText", unityActivity, message, 0);
					toastObject.Call("show");
				}));
			}
		}

		/// <summary>
		/// Check and update the application lifecycle.
		/// </summary>
		private void _UpdateApplicationLifecycle()
		{
			// Exit the app when the 'back' button is pressed.
			if (Input.GetKey(KeyCode.Escape))
			{
				Application.Quit();
			}

			// Only allow the screen to sleep when not tracking.
			if (Session.Status != SessionStatus.Tracking)
			{
				const int lostTrackingSleepTimeout = 15;
				Screen.sleepTimeout = lostTrackingSleepTimeout;
			}
			else
			{
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
			}

			if (m_IsQuitting)
			{
				return;
			}

			// Quit if ARCore was unable to connect and give Unity some time for the toast to appear.
			if (Session.Status == SessionStatus.ErrorPermissionNotGranted)
			{
				_ShowAndroidToastMessage("Camera permission is needed to run this application.");
				m_IsQuitting = true;
				Invoke("_DoQuit", 0.5f);
			}
			else if (Session.Status.IsError())
			{
				_ShowAndroidToastMessage("ARCore encountered a problem connecting.  Please start the app again.");
				m_IsQuitting = true;
				Invoke("_DoQuit", 0.5f);
			}
		}

		/// <summary>
		/// Actually quit the application.
		/// </summary>
		private void _DoQuit()
		{
			Application.Quit();
		}

		/// <summary>
		/// Show an Android toast message.
		/// </summary>
		/// <param name="message">Message string to show in the toast.</param>
		private void _ShowAndroidToastMessage(string message)
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

			if (unityActivity != null)
			{
				AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
				unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
				{
					AndroidJavaObject toastObject = toastClass.CallStatic<AndroidJavaObject>("makeText", unityActivity,
						message, 0);
					toastObject.Call("show");
				}));
			}
		}

		#region UTILITY FUNCTIONS

		// This function deals with saving the screenshot to the user's device.
		public void SaveImage(string imageName){
			onToggleplanes(false);
			StartCoroutine(TakeScreenShotAndSave(imageName));
		}

		// This function disables the plane image
		public void DisablePlane(string willDisable){
			if(willDisable == "Yes"){
				onToggleplanes(false);
			}
			else{
				onToggleplanes(true);
			}
		}

		/// <summary>
		/// Used for saving the screenshot as an image.
		/// </summary>
		/// <returns></returns>
		public Texture2D theTexture2D()
		{
			Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
			texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
			texture.Apply();
			return texture;
		}

		// This function shows a toast when the zoom gesture is requested.
		public void ZoomTheObject() {
			// Used for verifying zoom function.
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject unityActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

			if (unityActivity != null) {
				AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
				unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
					AndroidJavaObject toastObject = toastClass.CallStatic<AndroidJavaObject>("makeText", unityActivity, "Zoom", 0);
					toastObject.Call("show");
				}));
			}
		}

		// This function chooses which 3dObject should be placed in the scene.
		public void ChangeAlphapet(string alphapetName){
			modelname = alphapetName;
		}

		// Marks the current 3dObject for deletion.
		public void DeleteObject(string willDelete){
			if(willDelete == "Yes"){
				deleteObject = true;
			}
			else{
				deleteObject = false;
			}
		}

		// Function for allowing the player to quit the application.
		public void QuiteTheApplication(string willQuit){
			if(willQuit == "Yes"){
				Application.Quit();
			}
		}

		public void onToggleplanes(bool flag)
		{
			GameObject[] tagGameObjects = GameObject.FindGameObjectsWithTag("plane");
			foreach (GameObject go in tagGameObjects)
			{
				Renderer rend = go.GetComponent<Renderer>();
				DetectedPlaneVisualizer dpv = go.GetComponent<DetectedPlaneVisualizer>();

				rend.enabled = flag;
				dpv.enabled = flag;
			}
		}

		/// <summary>
		/// This function helps to change from one scene to another.
		/// </summary>
		/// <param name="thescenename"></param>
		/// <returns></returns>
		public void ChangeTheScene(string thescenename) {
			StartCoroutine(LoadMyScenes(thescenename));
		}

		IEnumerator LoadMyScenes(string thescenename) {
			AsyncOperation loadNewScene = null;

			switch (thescenename) {
			case "LEARN ALPHABETS":
				loadNewScene = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("AlphapetScene");
				break;
			case "KNOW ABOUT FRUITS & VEGETABLES":
				loadNewScene = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("FruitScene");
				break;
			case "KNOW ABOUT ANIMALS":
				loadNewScene = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("AnimalScene");
				break;
			}

			while (!loadNewScene.isDone) {
				yield return null;
			}
		}

		// Show and hide animation platie buttons
		public void ShowAndHideButtons(string getcharactername){
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			activityContext = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

			AndroidJavaClass ShowButtonsClass = new AndroidJavaClass("com.telteza.kidsar.utils.ShowButtons");
			buttonsObject = ShowButtonsClass.CallStatic<AndroidJavaObject>("instance");
			buttonsObject.Call("setContext", activityContext);

			activityContext.Call("runOnUiThread", new AndroidJavaRunnable(() => {
				buttonsObject.Call("ShowButtons", getcharactername);
			}));
		}

		// Pauses the sound and animation for animals
		public void PauseAnimation(){
			animatorAnimals.enabled = false;
			soundAnimals.Pause();
		}

		// Resumes the sound and animation for animals
		public void ResumeAnimation(){
			animatorAnimals.enabled = true;
			soundAnimals.Resume();
		}

		// Deletes the current 3D object in the scene.
		public void ClearScene(string willClear){
			if(willClear == "Yes"){
				if(arObject != null){
					Destroy(arObject);
				}

				onToggleplanes(false);
			}
		}
		// Sets up 3d object (particularly animals) for playing it's animation and respective speech.
		public void PlayAnimationAndAudio(){
			if (audioSource.isPlaying) {
				audioSource.Stop();
			}
			
			animatorAnimals.speed = 1f;
			animatorAnimals.Rebind();
			soundAnimals.Play();
		}

		// Sets up 3d object (particularly animals) for stopping it's animation and respective speech.
		public void StopAnimationAndAudio(){
			animatorAnimals.speed = 400f;
			soundAnimals.Stop();
		}

		// Pauses the 3d object's animation and respective speech.
		public void PauseTheAnimation(){
			animatorAnimals.enabled = false;
			soundAnimals.Pause();
		}

		// Resumes the 3d object's animation and respective speech.
		public void ResumeTheAnimation(){
			animatorAnimals.enabled = true;
			soundAnimals.Resume();
		}

		// Plays the audio for the respective animals.
		public void PlaySpeak(string audioname){
			// Applicable for all the animals except URCHIN.
			if (audioname != "audio_urchin") {
				if (CheckIfAnimatorFinished()) {
					StopAnimationAndAudio();	
				}
			}

			switch (audioname) {
			case "audio_alligator":
				audioSource.clip = audio_alligator;
				audioSource.Play();
				break;
			case "audio_bear":
				audioSource.clip = audio_bear;
				audioSource.Play();
				break;
			case "audio_cow":
				audioSource.clip = audio_cow;
				audioSource.Play();
				break;
			case "audio_dog":
				audioSource.clip = audio_dog;
				audioSource.Play();
				break;
			case "audio_elephant":
				audioSource.clip = audio_elephant;
				audioSource.Play();
				break;
			case "audio_fox":
				audioSource.clip = audio_fox;
				audioSource.Play();
				break;
			case "audio_giraffe":
				audioSource.clip = audio_giraffe;
				audioSource.Play();
				break;
			case "audio_horse":
				audioSource.clip = audio_horse;
				audioSource.Play();
				break;
			case "audio_impala":
				audioSource.clip = audio_impala;
				audioSource.Play();
				break;
			case "audio_jaguar":
				audioSource.clip = audio_jaguar;
				audioSource.Play();
				break;
			case "audio_kangaroo":
				audioSource.clip = audio_kangaroo;
				audioSource.Play();
				break;
			case "audio_lion":
				audioSource.clip = audio_lion;
				audioSource.Play();
				break;
			case "audio_monkey":
				audioSource.clip = audio_monkey;
				audioSource.Play();
				break;
			case "audio_nightingale":
				audioSource.clip = audio_nightingale;
				audioSource.Play();
				break;
			case "audio_owl":
				audioSource.clip = audio_owl;
				audioSource.Play();
				break;
			case "audio_penguin":
				audioSource.clip = audio_penguin;
				audioSource.Play();
				break;
			case "audio_quail":
				audioSource.clip = audio_quail;
				audioSource.Play();
				break;
			case "audio_rabbit":
				audioSource.clip = audio_rabbit;
				audioSource.Play();
				break;
			case "audio_seal":
				audioSource.clip = audio_seal;
				audioSource.Play();
				break;
			case "audio_tiger":
				audioSource.clip = audio_tiger;
				audioSource.Play();
				break;
			case "audio_urchin":
				audioSource.clip = audio_urchin;
				audioSource.Play();
				break;
			case "audio_vulture":
				audioSource.clip = audio_vulture;
				audioSource.Play();
				break;
			case "audio_wolf":
				audioSource.clip = audio_wolf;
				audioSource.Play();
				break;
			case "audio_xenopsbird":
				audioSource.clip = audio_xenopsbird;
				audioSource.Play();
				break;
			case "audio_yak":
				audioSource.clip = audio_yak;
				audioSource.Play();
				break;
			case "audio_zebra":
				audioSource.clip = audio_zebra;
				audioSource.Play();
				break;
			}
		}

		/// <summary>
		///  This function takes screenshot of augmented objects and saves as image 
		/// </summary>
		/// <returns></returns>
		IEnumerator TakeScreenShotAndSave(string imagename)
		{
			yield return new WaitForEndOfFrame();

			Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
			texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
			texture.Apply();

			NativeGallery.Permission permission = NativeGallery.SaveImageToGallery(texture, "KidsAR", imagename, null);

			// This function re-enables the disabled plane.
			onToggleplanes(true);

			// destroy
			Destroy(texture);
		}

		// This function starts the animation of the particular 3d object.
		public void StartAnimation() {
			animatorAnimals.speed = 1f;
			animatorAnimals.Rebind();
		}

		// This function stops the animation of the particular 3d object.
		public void StopAnimation() {
			animatorAnimals.speed = 200f;
		}

		// This function checks if the animation of particular object
		// is being played or not.
		public bool AnimatorIsPlaying() {
			return 1.0f > animatorAnimals.GetCurrentAnimatorStateInfo(0).normalizedTime;
		}

		/// <summary>
		/// This function stops the respective audio for Animals.
		/// </summary>
		/// <param name="willStop"></param>
		public void StopPlayAudio(string willStop) {
			if (audioSource.isPlaying) {
				audioSource.Stop();
			}
		}

		/// <summary>
		/// This function checks if the current animation for the 3d object has ended or not.
		/// </summary>
		public void ifAnimationFinished() {
			if (animatorAnimals != null) {
				if (animatorAnimals.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && !animatorAnimals.IsInTransition(0)) {
					AndroidJavaClass ShowButtonsClass = new AndroidJavaClass("com.telteza.kidsar.utils.ShowButtons");
					buttonsObject = ShowButtonsClass.CallStatic<AndroidJavaObject>("instance");
					buttonsObject.Call("setContext", activityContext);

					activityContext.Call("runOnUiThread", new AndroidJavaRunnable(() => {
						buttonsObject.Call("ResumeAnimation", "Stopped");
					}));
				}
				else {
					AndroidJavaClass ShowButtonsClass = new AndroidJavaClass("com.telteza.kidsar.utils.ShowButtons");
					buttonsObject = ShowButtonsClass.CallStatic<AndroidJavaObject>("instance");
					buttonsObject.Call("setContext", activityContext);

					activityContext.Call("runOnUiThread", new AndroidJavaRunnable(() => {
						buttonsObject.Call("ResumeAnimation", "Playing");
					}));
				}
			}
		}

		/// <summary>
		/// Find whether we are touching a 3Dobject in the scene
		/// </summary>
		/// <returns></returns>
		public bool CheckObjectTouched() {
			if (Input.touchCount > 0)
			{
				Touch touch = Input.GetTouch(0);
				if (touch.phase == TouchPhase.Began)
				{
					RaycastHit hit = new RaycastHit();
					Ray ray = Camera.main.ScreenPointToRay(touch.position);
					if (Physics.Raycast(ray, out hit, 50))
					{
						if (hit.transform.tag == "3dobject")
						{
							Debug.Log("Touched " + hit.transform.tag);
							return true;
						}
					}
				}
			}

			return false;
		}

		// This function checks if the animation of the current animal is finished or not.
		public bool CheckIfAnimatorFinished() {
			if (animatorAnimals.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && !animatorAnimals.IsInTransition(0)) {
				return false;
			}
			return true;
		}
		#endregion
	}
}
