// Stand-in for the Unity engine (UnityEngine and the sub-namespaces the controller names), which can't run here:
// objects and components, the frame loop, input, camera rays, sphere colliders, the animator, audio and screenshots,
// with only the members that the controller calls and the few that the host (example/) needs to play Unity's part.
// There is no renderer, no audio output and no scene file: a screen capture is blank, and loading a scene is recorded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		bool destroyed;

		// A destroyed object compares equal to null, as in Unity.
		internal virtual bool alive => !destroyed;

		public static bool operator ==(Object a, Object b) => (a is null || !a.alive) ? (b is null || !b.alive) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => this == other as Object;
		public override int GetHashCode() => base.GetHashCode();

		public static void Destroy(Object obj) {
			obj.destroyed = true;
			GameObject.scene.Remove(obj as GameObject);
		}

		// Clones a prefab with its components, outside the prefab's parent.
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			clone.transform.localScale = original.transform.localScale;
			foreach (Component component in original.components) {
				if (!(component is Transform)) {
					clone.Add((Component)component.MemberwiseClone());
				}
			}
			return clone;
		}
	}

	public class GameObject : Object {
		// Every object of the scene that isn't destroyed.
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;
		public string tag = "Untagged";
		bool activeSelf = true;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

		internal Component Add(Component component) {
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(go => go.activeInHierarchy && go.tag == tag).ToArray();

		// Calls the method of that name on each behaviour of the object, without the value where it takes none.
		public void SendMessage(string methodName, object value) {
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) {
				PlayerLoop.Send(behaviour, methodName, value);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		internal override bool alive => base.alive && gameObject.alive;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public enum Space { World, Self }

	// Holds the world pose: a new parent keeps it, as `transform.parent =` does in Unity.
	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Transform parent;

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) {
			Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
		}

		public void Rotate(Vector3 eulers, Space relativeTo) {
			Quaternion turn = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
			rotation = relativeTo == Space.Self ? rotation * turn : turn * rotation;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void Invoke(string methodName, float time) {
			PlayerLoop.invokes.Add((this, methodName, PlayerLoop.time + time));
		}

		// Runs the routine up to its first yield, then a step each frame.
		public void StartCoroutine(IEnumerator routine) {
			if (PlayerLoop.Step(routine)) {
				PlayerLoop.coroutines.Add(routine);
			}
		}
	}

	// Not Unity's API: the host's side, which runs a frame as Unity's player loop does and clears the world between runs.
	public static class PlayerLoop {
		internal const float deltaTime = 1f / 30;
		internal static float time;
		internal static readonly List<(MonoBehaviour target, string methodName, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly List<IEnumerator> coroutines = new List<IEnumerator>();

		// Start once for new behaviours, Update, due invokes, coroutines, animators; then the frame's input is gone.
		public static void RunFrame() {
			List<MonoBehaviour> behaviours = Active<MonoBehaviour>().Where(b => b.enabled).ToList();
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started)) {
				behaviour.started = true;
				Send(behaviour, "Start", null);
			}
			foreach (MonoBehaviour behaviour in behaviours) {
				Send(behaviour, "Update", null);
			}
			foreach (var invoke in invokes.Where(i => i.time <= time).ToList()) {
				invokes.Remove(invoke);
				Send(invoke.target, invoke.methodName, null);
			}
			foreach (IEnumerator routine in coroutines.ToList()) {
				if (!Step(routine)) {
					coroutines.Remove(routine);
				}
			}
			foreach (Animator animator in Active<Animator>().Where(a => a.enabled)) {
				animator.normalizedTime += deltaTime * animator.speed;
			}
			Input.touches = new Touch[0];
			Input.keys.Clear();
			time += deltaTime;
		}

		public static void Reset() {
			GameObject.scene.Clear();
			invokes.Clear();
			coroutines.Clear();
			Application.hasQuit = false;
			GoogleARCore.Session.planes.Clear();
			GoogleARCore.Session.Status = default;
		}

		internal static IEnumerable<T> Active<T>() => GameObject.scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToList();

		// An exception in a callback is logged and the frame goes on, as in Unity.
		internal static void Send(Object target, string methodName, object value) {
			MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
		}

		internal static bool Step(IEnumerator routine) {
			try {
				return routine.MoveNext();
			}
			catch (Exception e) {
				Debug.LogException(e);
				return false;
			}
		}
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;

		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent<Camera>();

		// A pinhole camera with a vertical field of view; the screen's origin is bottom-left.
		public Ray ScreenPointToRay(Vector3 position) {
			float height = (float)Math.Tan(fieldOfView * Math.PI / 360);
			float width = height * Screen.width / Screen.height;
			Vector3 direction = new Vector3((2 * position.x / Screen.width - 1) * width, (2 * position.y / Screen.height - 1) * height, 1);
			return new Ray(transform.position, transform.rotation * direction);
		}
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit {
		public Transform transform;
	}

	public class SphereCollider : Component {
		public float radius = 0.5f;
	}

	public static class Physics {
		// The nearest sphere collider of an active object that the ray enters within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			float nearest = maxDistance;
			foreach (SphereCollider sphere in PlayerLoop.Active<SphereCollider>()) {
				Vector3 scale = sphere.transform.localScale;
				float radius = sphere.radius * Math.Max(scale.x, Math.Max(scale.y, scale.z));
				Vector3 toCentre = sphere.transform.position - ray.origin;
				float along = Vector3.Dot(toCentre, ray.direction);
				float across = Vector3.Dot(toCentre, toCentre) - along * along;
				float distance = along - (float)Math.Sqrt(radius * radius - across);
				if (across <= radius * radius && distance >= 0 && distance <= nearest) {
					nearest = distance;
					hitInfo.transform = sphere.transform;
				}
			}
			return hitInfo.transform != null;
		}
	}

	public enum TouchPhase { Began, Moved }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position, deltaPosition;
	}

	public enum KeyCode { Escape = 27 }

	// The touches and keys of the coming frame, which the host sets.
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static readonly List<KeyCode> keys = new List<KeyCode>();
		public static int touchCount => touches.Length;

		public static Touch GetTouch(int index) => touches[index];
		public static bool GetKey(KeyCode key) => keys.Contains(key);
	}

	public static class Screen {
		public static int width, height, sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Application {
		// For the host to read.
		public static bool hasQuit;

		public static void Quit() {
			hasQuit = true;
		}
	}

	public static class Debug {
		// The lines logged, for the host to read.
		public static readonly List<string> logs = new List<string>();

		public static void Log(object message) {
			logs.Add(message.ToString());
		}

		public static void LogException(Exception exception) {
			logs.Add(exception.GetType().Name + ": " + exception.Message);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute {
		public TooltipAttribute(string tooltip) {
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	// One clip, a second long, whose normalised time advances with frame time × speed while enabled.
	public class Animator : Behaviour {
		public float speed = 1;
		internal float normalizedTime;

		public void Rebind() {
			normalizedTime = 0;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { normalizedTime = normalizedTime };

		// The one clip has no transitions.
		public bool IsInTransition(int layerIndex) => false;
	}

	public struct AnimatorStateInfo {
		public float normalizedTime;
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
		}

		public void Stop() {
			isPlaying = false;
		}
	}

	public enum TextureFormat { RGB24 }

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public class Texture2D : Object {
		public readonly int width, height;
		// Three bytes a pixel.
		public readonly byte[] pixels;

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) {
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 3];
		}

		// Copies the screen: with no renderer, it is blank (black).
		public void ReadPixels(Rect source, int destX, int destY) {
			for (int row = 0; row < (int)source.height; row++) {
				Array.Clear(pixels, ((destY + row) * width + destX) * 3, (int)source.width * 3);
			}
		}

		// Uploads the pixels to the graphics card, which there isn't.
		public void Apply() {
		}
	}

	public class WaitForEndOfFrame {
	}

	// Nothing to load: a scene load is done at once.
	public class AsyncOperation {
		public bool isDone => true;
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		// The scenes asked for, for the host to read.
		public static readonly List<string> loaded = new List<string>();

		public static AsyncOperation LoadSceneAsync(string sceneName) {
			loaded.Add(sceneName);
			return new AsyncOperation();
		}
	}
}

namespace UnityEngine.Playables {
	public enum PlayState { Paused, Playing }

	public class PlayableDirector : Behaviour {
		public PlayState state;

		public void Play() {
			state = PlayState.Playing;
		}

		public void Resume() {
			state = PlayState.Playing;
		}

		public void Pause() {
			state = PlayState.Paused;
		}

		public void Stop() {
			state = PlayState.Paused;
		}
	}
}

namespace UnityEngine.EventSystems {
	// The controller imports this namespace and uses none of it; a namespace needs a type to exist.
	public class EventSystem : MonoBehaviour {
	}
}
