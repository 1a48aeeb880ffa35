// Stand-in for the Unity engine: time, the screen, touch and key input that the host queues for
// the next frame, the camera's rays, colliders and rigidbodies. There is no physics simulation:
// the host moves objects and delivers contacts (Engine.Contact).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime;
		public static float timeScale = 1;
		/// <summary>The physics step that forces are applied over.</summary>
		public static float fixedDeltaTime = 0.02f;
	}

	public static class Screen
	{
		public static int width = 800, height = 500;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { Escape }

	public struct Touch
	{
		public int fingerId;
		public TouchPhase phase;
		public Vector2 position, deltaPosition;
	}

	public static class Input
	{
		internal static readonly List<Touch> queuedTouches = new List<Touch>();
		internal static readonly HashSet<string> queuedKeys = new HashSet<string>();
		internal static bool queuedMouseUp;
		static Touch[] frameTouches = new Touch[0];
		static string[] frameKeys = new string[0];
		static bool mouseUp;

		public static Touch[] touches => (Touch[])frameTouches.Clone();
		public static int touchCount => frameTouches.Length;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
		public static bool GetKeyUp(string name) => frameKeys.Contains(name.ToLowerInvariant());
		public static bool GetKeyUp(KeyCode key) => GetKeyUp(key.ToString());

		internal static void NextFrame()
		{
			frameTouches = queuedTouches.ToArray();
			frameKeys = queuedKeys.ToArray();
			// As on a touch device, the first finger's release is also a mouse release.
			mouseUp = queuedMouseUp || frameTouches.Any(t => t.fingerId == 0 && t.phase == TouchPhase.Ended);
			Clear(queued: true);
		}

		internal static void Clear(bool queued = false)
		{
			queuedTouches.Clear();
			queuedKeys.Clear();
			queuedMouseUp = false;
			if (queued) return;
			frameTouches = new Touch[0];
			frameKeys = new string[0];
			mouseUp = false;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = Vector3.Normalize(direction); }
	}

	public struct RaycastHit
	{
		public Transform transform;
		public float distance;
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float fieldOfView = 60;

		public static Camera main => Engine.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c);
		public static Camera mainCamera => main;

		/// <summary>A perspective ray from the camera through the pixel of its view rect.</summary>
		public Ray ScreenPointToRay(Vector3 pixel)
		{
			float w = rect.width * Screen.width, h = rect.height * Screen.height;
			float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float nx = (pixel.x - rect.x * Screen.width) / w * 2 - 1, ny = (pixel.y - rect.y * Screen.height) / h * 2 - 1;
			// The ray starts at the camera's position. Unity's ScreenPointToRay starts it on the
			// near clip plane.
			return new Ray(transform.position, transform.rotation * new Vector3(nx * tan * w / h, ny * tan, 1));
		}
		public Ray ScreenPointToRay(Vector2 pixel) => ScreenPointToRay(new Vector3(pixel.x, pixel.y, 0));
	}

	public static class Physics
	{
		/// <summary>The nearest enabled collider whose box (position ± scale/2) the ray crosses.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			// Every collider is treated as an axis-aligned box of position ± scale/2, ignoring its
			// rotation and its real shape. The ray has no length limit. A ray that starts inside a
			// box hits it at distance 0.
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (var c in Engine.Live().Select(g => g.collider).Where(c => c && c.enabled))
			{
				float near = 0, far = float.MaxValue;
				Vector3 p = c.transform.position, s = c.transform.localScale;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					float half = Math.Abs(s[i]) / 2, o = ray.origin[i], d = ray.direction[i];
					if (Math.Abs(d) < 1e-9f) { if (Math.Abs(o - p[i]) > half) near = far + 1; continue; }
					float t1 = (p[i] - half - o) / d, t2 = (p[i] + half - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && near < hit.distance) hit = new RaycastHit { transform = c.transform, distance = near };
			}
			return hit.transform;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class Collision
	{
		public Collision(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; }
		public Transform transform => gameObject.transform;
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public float mass = 1;

		public Vector3 position { get => transform.position; set => transform.position = value; }
		public void MovePosition(Vector3 position) => transform.position = position;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Force || mode == ForceMode.Impulse) force = force * (1 / mass);
			velocity += mode == ForceMode.Force || mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime : force;
		}
	}
}
