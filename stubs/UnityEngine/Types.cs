// Stand-in for Unity's value types, attributes, camera, animator, renderer, logging and
// application state: only what the game's scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
	}

	public struct Color32
	{
		public byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }

		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }

		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class HideInInspector : Attribute { }

	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip) { }
	}

	public class TextAreaAttribute : Attribute
	{
		public TextAreaAttribute(int minLines, int maxLines) { }
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public class Camera : Behaviour
	{
		public float aspect = 16f / 9f;

		/// <summary>
		/// Returns the first Camera found, with no check of tag or enabled state, unlike Unity,
		/// which returns the first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get { Camera[] cameras = FindObjectsOfType<Camera>(); return cameras.Length > 0 ? cameras[0] : null; }
		}
	}

	public class Animator : Behaviour
	{
		// The states played, oldest first: the host reads what the scripts asked for.
		public readonly List<string> played = new List<string>();

		/// <summary>
		/// Only records the state name; layer and normalizedTime are ignored and nothing is
		/// animated, unlike Unity, which plays the state.
		/// </summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			played.Add(stateName);
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class AudioClip : Object { }

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		// Device state that the host may set.
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static readonly List<string> openedURLs = new List<string>();

		/// <summary>
		/// Logs and records the URL instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url)
		{
			Debug.Log("Open URL: " + url);
			openedURLs.Add(url);
		}
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
	}
}
