// Stand-in for the Unity engine (UnityEngine), its modules: cameras, physics queries, colliders,
// bodies, animation, audio, lights, input, screen, PlayerPrefs and the application. Plain parts
// that keep the state the game's scripts read; the host sets input and the screen. The renderer,
// the sound and the device are not rebuilt: what is asked of them is written on the console.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	// An orthographic mapping between the screen and the world, centred on the camera.
	public class Camera : Behaviour {
		public float fieldOfView = 60;
		public float orthographicSize = 5;

		float pixelsPerUnit { get { return Screen.height / (2 * orthographicSize); } }

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 d = position - transform.position;
			return new Vector3(d.x * pixelsPerUnit + Screen.width / 2f, d.y * pixelsPerUnit + Screen.height / 2f, d.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Vector3 c = transform.position;
			return new Vector3((position.x - Screen.width / 2f) / pixelsPerUnit + c.x, (position.y - Screen.height / 2f) / pixelsPerUnit + c.y, c.z + position.z);
		}
	}

	public struct LayerMask {
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class Physics {
		// The nearest enabled collider of an active object on a layer of the mask that the ray meets.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit { distance = float.MaxValue };
			Vector3 dir = direction.normalized;
			foreach (GameObject g in Engine.objects) {
				if (!g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) continue;
				foreach (Component c in g.components) {
					Collider col = c as Collider;
					if (col == null || !col.enabled) continue;
					Vector3 toCentre = col.transform.position - origin;
					float along = Vector3.Dot(toCentre, dir);
					float miss = toCentre.magnitude * toCentre.magnitude - along * along;
					if (miss > col.radius * col.radius) continue;
					float t = along - (float)Math.Sqrt(col.radius * col.radius - miss);
					if (t >= 0 && t <= maxDistance && t < hitInfo.distance)
						hitInfo = new RaycastHit { collider = col, point = origin + dir * t, distance = t };
				}
			}
			return hitInfo.collider != null;
		}
	}

	// A sphere of the given radius around its transform.
	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		public float radius = 0.5f;
	}

	public class CharacterController : Collider {
		// Moves on the ground plane at that speed; a disabled controller does not move.
		public void SimpleMove(Vector3 speed) {
			if (!enabled) return;
			speed.y = 0;
			transform.position = transform.position + speed * Time.deltaTime;
		}
	}

	public struct ContactPoint {
		public Collider otherCollider;
	}

	// What the host hands to OnCollision messages: the other collider and the speed between them.
	public class Collision {
		public Collider collider;
		public ContactPoint[] contacts;
		public Vector3 relativeVelocity;

		public Collision(Collider other, Vector3 relativeVelocity) {
			collider = other;
			contacts = new[] { new ContactPoint { otherCollider = other } };
			this.relativeVelocity = relativeVelocity;
		}

		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class Rigidbody : Component {
		public bool isKinematic;
		public Vector3 velocity;
		public float drag;
		public float angularDrag = 0.05f;
		bool sleeping;

		public void Sleep() { sleeping = true; velocity = Vector3.zero; }
		public bool IsSleeping() { return sleeping; }
	}

	public class AnimationClip : Object {
		public float length = 1;
	}

	// isPlaying stays true for the played clip's length, in scaled time.
	public class Animation : Behaviour {
		public AnimationClip clip;
		double endTime = -1;

		public void Play() { endTime = Time.now + (clip != null ? clip.length : 0); }
		public bool isPlaying { get { return Time.now < endTime; } }
	}

	public class AudioSource : Behaviour {
		public float pitch = 1;
		public int playCount;
		bool playing;

		public void Play() { playing = true; playCount++; }
		public void Stop() { playing = false; }
		public bool isPlaying { get { return playing; } }
	}

	public class AudioLowPassFilter : Behaviour {}

	public class Projector : Behaviour {}

	public class Light : Behaviour {
		public float intensity = 1;
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class Material : Object {}

	public class RenderTexture : Object {}

	public static class Graphics {
		public static void Blit(RenderTexture source, RenderTexture dest, Material mat) {
			Console.WriteLine("Graphics.Blit: " + Name(source) + " -> " + Name(dest) + " through " + Name(mat));
		}

		static string Name(Object o) { return o == null ? "screen" : o.name; }
	}

	public static class Gizmos {
		public static void DrawLine(Vector3 from, Vector3 to) {}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application {
		public static void Quit() { Console.WriteLine("Application.Quit"); }
		public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL: " + url); }
		public static void CaptureScreenshot(string filename) { Console.WriteLine("Application.CaptureScreenshot: " + filename); }
	}

	public enum TouchPhase { Began, Moved, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	// The host sets the touches of each frame.
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
	}

	public static class Screen {
		public static int width = 800;
		public static int height = 480;
	}

	// Kept in a file, key=value a line, that the next run reads back.
	public static class PlayerPrefs {
		public static string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PlayerPrefs.txt");
		internal static Dictionary<string, int> values;

		static Dictionary<string, int> Values {
			get {
				if (values != null) return values;
				values = new Dictionary<string, int>();
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path)) {
						int eq = line.LastIndexOf('=');
						if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
					}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue) {
			int v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = value; }

		public static void Save() {
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> p in Values) lines.Add(p.Key + "=" + p.Value);
			Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path)));
			File.WriteAllLines(path, lines);
		}
	}
}
