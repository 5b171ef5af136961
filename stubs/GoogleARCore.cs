// Stand-in for Google's ARCore SDK for Unity (GoogleARCore, GoogleARCoreInternal, GoogleARCore.Examples.Common),
// which needs the phone's camera: the host sets the session status and adds the planes the camera would detect;
// Frame.Raycast intersects the main camera's ray with them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GoogleARCore {
	public enum SessionStatus { None = 0, Tracking = 100, LostTracking = 101, FatalError = 200, ErrorPermissionNotGranted = 202 }

	public enum TrackingState { Tracking }

	public enum TrackableQueryFilter { All }

	public enum TrackableHitFlags { PlaneWithinPolygon = 2 }

	public static class Session {
		public static SessionStatus Status;
		// The planes detected, which the host adds.
		public static readonly List<DetectedPlane> planes = new List<DetectedPlane>();

		public static void GetTrackables<T>(List<T> trackables, TrackableQueryFilter filter) where T : Trackable {
			trackables.Clear();
			trackables.AddRange(planes.OfType<T>());
		}
	}

	public class Trackable {
		public TrackingState TrackingState;

		public Anchor CreateAnchor(Pose pose) {
			Anchor anchor = new GameObject("Anchor").AddComponent<Anchor>();
			anchor.transform.position = pose.position;
			anchor.transform.rotation = pose.rotation;
			return anchor;
		}
	}

	// A rectangle ExtentX by ExtentZ about its centre pose, in its own X-Z plane.
	public class DetectedPlane : Trackable {
		public Pose CenterPose;
		public float ExtentX, ExtentZ;
	}

	public class Anchor : MonoBehaviour {
	}

	public struct TrackableHit {
		public Pose Pose;
		public float Distance;
		public Trackable Trackable;
	}

	public static class Frame {
		// The nearest plane that the ray through the screen point hits inside its extents, from either side.
		public static bool Raycast(float x, float y, TrackableHitFlags filter, out TrackableHit hitResult) {
			hitResult = new TrackableHit();
			Ray ray = Camera.main.ScreenPointToRay(new Vector2(x, y));
			foreach (DetectedPlane plane in Session.planes) {
				Quaternion rotation = plane.CenterPose.rotation;
				Vector3 normal = rotation * Vector3.up;
				float distance = Vector3.Dot(plane.CenterPose.position - ray.origin, normal) / Vector3.Dot(ray.direction, normal);
				Vector3 point = ray.origin + ray.direction * distance;
				Vector3 offset = point - plane.CenterPose.position;
				if (distance > 0 && (hitResult.Trackable == null || distance < hitResult.Distance)
					&& Math.Abs(Vector3.Dot(offset, rotation * Vector3.right)) <= plane.ExtentX / 2
					&& Math.Abs(Vector3.Dot(offset, rotation * Vector3.forward)) <= plane.ExtentZ / 2) {
					hitResult = new TrackableHit { Pose = new Pose(point, rotation), Distance = distance, Trackable = plane };
				}
			}
			return hitResult.Trackable != null;
		}
	}
}

namespace GoogleARCoreInternal {
	public static class SessionStatusExtensions {
		public static bool IsError(this GoogleARCore.SessionStatus status) => (int)status >= 200;
	}
}

namespace GoogleARCore.Examples.Common {
	// Draws a detected plane; the host puts one on each plane's object, tagged "plane".
	public class DetectedPlaneVisualizer : MonoBehaviour {
	}
}
