// Stand-in for the Unity engine (UnityEngine), not the engine itself: time, input, screen, physics,
// rendering, sound, saved settings and the device, with only the members that the game calls.
// Nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Time {
		internal static int frames;

		public static float deltaTime => Engine.FrameTime;
		public static float unscaledDeltaTime => Engine.FrameTime;
		public static float time => (float)(frames / 60.0);
		public static float unscaledTime => time;
	}

	public enum KeyCode {
		E = 101,
	}

	public static class Input {
		/// <summary>Set by the host: whether the button is held in the frames to come.</summary>
		public static bool button;
		public static Vector3 mousePosition;

		static bool held, down, up;
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();

		/// <summary>Set by the host: the key goes down in the next frame.</summary>
		public static void PressKey(KeyCode key) => pressed.Add(key);

		internal static void NextFrame()
		{
			down = button && !held;
			up = !button && held;
			held = button;
			keysDown.Clear();
			keysDown.UnionWith(pressed);
			pressed.Clear();
		}

		internal static void Reset()
		{
			button = held = down = up = false;
			mousePosition = new Vector3(540f, Screen.height / 2, 0f);
			pressed.Clear();
			keysDown.Clear();
		}

		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
	}

	public static class Screen {
		public static int height => 1920;
	}

	public static class Debug {
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine(message);
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForSecondsRealtime {
		internal readonly float seconds;
		public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) { }
	}

	#region Physics

	// A collider touches others as a sphere: its radius round its centre.
	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		public float radius = 0.5f;

		internal Vector3 WorldCenter => transform.position + transform.rotation * center;
	}

	public class CapsuleCollider : Collider {
		public float height = 2f;
	}

	public class Collision {
		public Collider collider { get; }
		internal Collision(Collider collider) { this.collider = collider; }
	}

	public enum ForceMode {
		Impulse = 1,
	}

	public class Rigidbody : Component {
		public float mass = 1f;
		public Vector3 velocity;

		// The push falls off with distance to nothing at the radius; the modifier lifts its direction.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 away = transform.position - explosionPosition;
			float falloff = 1f - away.magnitude / explosionRadius;
			away.y += upwardsModifier;
			if (falloff <= 0f || away.magnitude == 0f) return;
			velocity = velocity + away * (explosionForce * falloff / (mass * away.magnitude));
		}
	}

	public static class Physics {
		public static Collider[] OverlapSphere(Vector3 position, float radius) => Engine.OverlapSphere(position, radius);
	}

	#endregion

	#region Rendering and sound

	public class Material {
		public Color color = Color.white;
	}

	public class Renderer : Component {
		public bool enabled = true;
		Material ownMaterial;

		// Each renderer gets its own material when it is first asked for.
		public Material material { get => ownMaterial ??= new Material(); set => ownMaterial = value; }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer { }

	public class TextMesh : Component {
		public string text = "";
		public Color color = Color.white;
	}

	public class Camera : Component {
		public static Camera main => Object.FindObjectOfType<Camera>();
	}

	public class Animation : Component {
		public string playing;

		public void Play(string animation) => playing = animation;
		public void Stop() => playing = null;
	}

	public class AudioClip : Object { }

	public class AudioSource : Component {
		public float pitch = 1f;

		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	#endregion

	#region Device

	// Kept in memory only.
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object value) ? (int)value : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object value) ? (string)value : defaultValue;
		public static void SetString(string key, string value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
	}

	public static class Handheld {
		/// <summary>How often the device has vibrated.</summary>
		public static int vibrations;

		public static void Vibrate() => vibrations++;
	}

	#endregion
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
	}

	public class Image : Component {
		public Color color = Color.white;
	}
}
