// The start of the program: plays Unity's part (the scene and its frames) and the Android side's (UnitySendMessage)
// for the AnimalPlacerController, with one typed command a line on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GoogleARCore;
using GoogleARCore.Examples.Common;
using GoogleARCore.Examples.HelloAR;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps the one controller of the scene and where the simulated finger is, so that a drag can
/// continue from the last touch.
/// </summary>
public class Host {
	public readonly AnimalPlacerController controller;
	/// <summary>
	/// The finger's screen position in pixels. A touch sets it, and each drag adds its delta to it.
	/// It stays (0, 0) until the first touch.
	/// </summary>
	Vector2 finger;

	public static void Main() {
		Host host = new Host();
		string line;
		// hasQuit is checked before the next read, so the report of the command that quit is still
		// printed and then the loop ends; end of input also ends it.
		while (!Application.hasQuit && (line = Console.ReadLine()) != null) {
			Console.WriteLine(host.Run(line));
		}
	}

	// The scene as the Unity scene holds it, with blank placeholders for the art; then its first frame.
	public Host() {
		// Clears the scene objects, pending invokes, coroutines, ARCore planes and status, and
		// hasQuit, so each new Host starts from an empty world.
		PlayerLoop.Reset();
		// ScreenPointToRay uses this size. Touch positions are pixels from the bottom-left, so 540
		// 960 is the centre of the screen.
		Screen.width = 1080;
		Screen.height = 1920;
		GameObject firstPersonCamera = new GameObject("First Person Camera") { tag = "MainCamera" };
		firstPersonCamera.transform.position = new Vector3(0, 1.2f, 0);
		// The camera is 1.2 up and pitched 30° down. The centre ray therefore meets the ground at
		// z = 1.2 / tan 30° ≈ 2.08, which is inside the starting plane.
		firstPersonCamera.transform.rotation = Quaternion.Euler(30, 0, 0);
		GameObject placer = new GameObject("AnimalPlacer");
		placer.AddComponent<AudioSource>();
		controller = placer.AddComponent<AnimalPlacerController>();
		// The MainCamera tag together with this Camera component is what makes Camera.main find
		// it.
		controller.FirstPersonCamera = firstPersonCamera.AddComponent<Camera>();
		// Prefabs are assets, not in the scene: they wait under an inactive object.
		GameObject prefabs = new GameObject("Prefabs");
		// Objects under an inactive parent are skipped by FindGameObjectsWithTag and the frame
		// loop. Prefabs therefore get no Start or Update, no collider hits and no animator time,
		// while their parentless clones are active.
		prefabs.SetActive(false);
		// Every public AudioClip field gets a clip named after the field. Every GameObject field
		// except DetectedPlanePrefab gets a prefab. Fields of other types are left unset.
		foreach (FieldInfo field in typeof(AnimalPlacerController).GetFields()) {
			if (field.FieldType == typeof(AudioClip)) {
				field.SetValue(controller, new AudioClip { name = field.Name });
			}
			else if (field.FieldType == typeof(GameObject) && field.Name != nameof(AnimalPlacerController.DetectedPlanePrefab)) {
				// Instantiate copies the tag and components, so a clone counts as Animal, reports
				// animator and director state, and can be hit through its sphere collider.
				GameObject prefab = new GameObject(field.Name) { tag = "3dobject" };
				prefab.transform.parent = prefabs.transform;
				prefab.AddComponent<Animator>();
				prefab.AddComponent<PlayableDirector>();
				prefab.AddComponent<SphereCollider>();
				field.SetValue(controller, prefab);
			}
		}
		// Set before the first frame, so the controller's Start sees a tracking session.
		Session.Status = SessionStatus.Tracking;
		// Adds a flat 4 by 4 plane centred at (0, 0, 2) and runs the first frame.
		Run("plane 0 0 2 4 4");
	}

	// The placed animal: the one object in the scene tagged "3dobject".
	public GameObject Animal => GameObject.FindGameObjectsWithTag("3dobject").FirstOrDefault();

	// Runs one command and its frames, and tells what happened.
	public string Run(string line) {
		// The first word is the command and the remainder is its argument: "touch 10 20" gives
		// "touch" and "10 20".
		string[] words = line.Trim().Split(' ', 2);
		string rest = words.Length > 1 ? words[1] : "";
		// Parses the index-th word of the argument. A missing or non-numeric word throws out of
		// Run.
		float Number(int index) => float.Parse(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries)[index], CultureInfo.InvariantCulture);
		int frames = 1;
		switch (words[0]) {
			case "touch":
				finger = new Vector2(Number(0), Number(1));
				Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = finger } };
				break;
			case "drag":
				Vector2 delta = new Vector2(Number(0), Number(1));
				// For example, "touch 500 900" followed by "drag 10 -5" gives a finger at (510,
				// 895) with a delta of (10, -5).
				finger = new Vector2(finger.x + delta.x, finger.y + delta.y);
				Input.touches = new[] { new Touch { phase = TouchPhase.Moved, position = finger, deltaPosition = delta } };
				break;
			case "frame":
				// "frame 5" runs five frames. The cast truncates, so "frame 0" runs none but still
				// reports.
				frames = rest == "" ? 1 : (int)Number(0);
				break;
			case "back":
				// RunFrame clears keys and touches at its end, so an input lasts exactly one
				// frame.
				Input.keys.Add(KeyCode.Escape);
				break;
			case "status":
				// Takes a member name such as LostTracking, or its number. Unknown text throws.
				Session.Status = Enum.Parse<SessionStatus>(rest);
				break;
			case "plane":
				// The arguments are the centre x y z, then ExtentX and ExtentZ. Identity rotation
				// keeps the plane horizontal.
				Session.planes.Add(new DetectedPlane {
					CenterPose = new Pose(new Vector3(Number(0), Number(1), Number(2)), Quaternion.identity),
					ExtentX = Number(3), ExtentZ = Number(4), TrackingState = TrackingState.Tracking });
				// Its visualiser, as ARCore's plane generator makes one for each new plane.
				GameObject visualizer = new GameObject("Detected Plane") { tag = "plane" };
				// Report reads this Renderer to tell whether the planes are shown.
				visualizer.AddComponent<Renderer>();
				visualizer.AddComponent<DetectedPlaneVisualizer>();
				break;
			default:
				// As the Android side's UnitySendMessage does.
				controller.gameObject.SendMessage(words[0], rest);
				break;
		}
		for (int i = 0; i < frames; i++) {
			PlayerLoop.RunFrame();
		}
		return Report();
	}

	string Report() {
		// Identical Android calls collapse into one line with a count, so two equal toasts show as
		// "x2".
		List<string> lines = AndroidJavaObject.calls.GroupBy(call => call).Select(call => $"android: {call.Key} x{call.Count()}")
			.Concat(Debug.logs.Select(log => "log: " + log))
			.Concat(SceneManager.loaded.Select(scene => "scene loaded: " + scene))
			.Concat(NativeGallery.saved.Select(file => "saved: " + file)).ToList();
		// Clearing these makes each report show only what the latest command caused.
		AndroidJavaObject.calls.Clear();
		Debug.logs.Clear();
		SceneManager.loaded.Clear();
		NativeGallery.saved.Clear();
		if (Application.hasQuit) {
			lines.Add("quit");
		}
		string animal = "none";
		if (Animal != null) {
			Transform transform = Animal.transform;
			Vector3 forward = transform.rotation * Vector3.forward;
			// Gives the heading about Y in degrees, where 0 faces +Z and 90 faces +X. Adding 360
			// before the modulo maps Atan2's negatives: facing -X gives -90, reported as 270.
			double turned = (Math.Atan2(forward.x, forward.z) * 180 / Math.PI + 360) % 360;
			Animator animator = Animal.GetComponent<Animator>();
			animal = $"{Animal.name} at {transform.position} scale {transform.localScale.x:0.#####} turned {turned:0.#}"
				+ $"; animator time {animator.GetCurrentAnimatorStateInfo(0).normalizedTime:0.00} speed {animator.speed} enabled {animator.enabled}"
				+ $"; director {Animal.GetComponent<PlayableDirector>().state}";
		}
		// All is true on an empty set, so with no plane objects the planes are reported as shown.
		bool planesShown = GameObject.FindGameObjectsWithTag("plane").All(plane => plane.GetComponent<Renderer>().enabled);
		AudioSource audio = controller.GetComponent<AudioSource>();
		lines.Add($"state: animal {animal}; planes {(planesShown ? "shown" : "hidden")}"
			+ $"; audio {(audio.clip == null ? "none" : audio.clip.name)} {(audio.isPlaying ? "playing" : "stopped")}; sleep timeout {Screen.sleepTimeout}");
		return string.Join(Environment.NewLine, lines);
	}
}
