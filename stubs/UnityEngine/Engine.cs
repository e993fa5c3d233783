// Stand-in for the rest of the Unity engine that src/ calls: maths, time, screen, input, levels,
// resources, camera rays, colliders, rigidbodies, GUI textures, audio and coroutine waits.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z){ this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b){ return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b){ return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d){ return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t){
			return new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1){ this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height){ this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf {
		public const float Rad2Deg = (float)(180 / Math.PI);
		public static float Atan2(float y, float x){ return (float)Math.Atan2(y, x); }
		public static float Lerp(float a, float b, float t){ return a + (b - a) * Math.Clamp(t, 0, 1); }
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int Range(int min, int max){ return random.Next(min, max); }
	}

	public static class Time {
		public static float time { get; internal set; }
		/// <summary>
		/// Each frame here lasts a fixed 1/60 second and the property can be set, unlike Unity,
		/// where deltaTime is the read-only measured time of the last frame.
		/// </summary>
		public static float deltaTime { get; set; } = 1 / 60f;
	}

	public static class Screen {
		/// <summary>
		/// The screen is a fixed 800 by 600, unlike Unity, which reports the real window size.
		/// </summary>
		public static int width = 800, height = 600;
	}

	public enum KeyCode { Escape }

	// The host sets the pointer and queues presses; a queued press is seen by the next frame only.
	public static class Input {
		public static Vector3 mousePosition;
		static bool downNext, upNext, down, up;
		static KeyCode? keyNext, key;

		public static void SetMouseButton(bool pressed){
			if(pressed) downNext = true; else upNext = true;
		}
		public static void PressKey(KeyCode code){ keyNext = code; }
		internal static void NextFrame(){
			down = downNext; up = upNext; key = keyNext;
			downNext = upNext = false;
			keyNext = null;
		}
		/// <summary>
		/// Only button 0 ever reads as pressed here, unlike Unity, which also reports buttons 1 and
		/// 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button){ return button == 0 && down; }
		public static bool GetMouseButtonUp(int button){ return button == 0 && up; }
		public static bool GetKeyDown(KeyCode code){ return key == code; }
	}

	public static class Application {
		public static void LoadLevel(string name){ Host.pendingLevel = name; }
		public static void Quit(){ Host.quit = true; }
	}

	public static class Resources {
		public static Object Load(string path){
			Host.prefabs.TryGetValue(path, out GameObject prefab);
			return prefab;
		}
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction){ this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit {
		public Transform transform;
	}

	// Orthographic: one world unit per screen pixel from the camera's position, looking along +z.
	public class Camera : Component {
		public Ray ScreenPointToRay(Vector3 point){
			return new Ray(transform.position + new Vector3(point.x, point.y, 0), new Vector3(0, 0, 1));
		}
	}

	public static class Physics {
		// The nearest active collider whose box a +z ray passes within distance.
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance){
			hit = new RaycastHit();
			float best = float.MaxValue;
			foreach(Collider c in Host.Colliders()){
				Vector3 p = c.transform.position - ray.origin;
				float near = Math.Max(0, p.z - c.size.z / 2);
				if(Math.Abs(p.x) * 2 <= c.size.x && Math.Abs(p.y) * 2 <= c.size.y && p.z + c.size.z / 2 >= 0 && near <= distance && near < best){
					best = near;
					hit.transform = c.transform;
				}
			}
			return hit.transform != null;
		}
	}

	// A box around its transform's position.
	public class Collider : Component {
		public Vector3 size = Vector3.one;
		public bool isTrigger;
		internal bool Overlaps(Collider other){
			Vector3 d = transform.position - other.transform.position;
			return Math.Abs(d.x) * 2 < size.x + other.size.x && Math.Abs(d.y) * 2 < size.y + other.size.y && Math.Abs(d.z) * 2 < size.z + other.size.z;
		}
	}

	public class Rigidbody : Component {
		/// <summary>
		/// No gravity or forces act here, since the host only moves the transform by velocity,
		/// unlike Unity's Rigidbody, which applies gravity by default.
		/// </summary>
		public Vector3 velocity, angularVelocity;
	}

	public class GUITexture : Component {
		public Rect pixelInset;
	}

	public class AudioClip : Object {
		public AudioClip(string name){ this.name = name; }
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public void PlayOneShot(AudioClip clip){ Host.onSound(clip.name); }
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds){ this.seconds = seconds; }
	}

	public class WaitForEndOfFrame {
	}

	public class HideInInspector : Attribute {
	}
}
