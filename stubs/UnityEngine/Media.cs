// Stand-in for the Unity engine (a host that is not rebuilt): cameras, renderers, assets, sound and
// immediate-mode GUI, which record what they are asked to show instead of drawing it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public Texture() { }
		public Texture(string name) { this.name = name; }
	}
	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}
	public class GUISkin : Object { }
	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial = new Material();
		internal bool seen;
		public Material material
		{
			get
			{
				if (!own)
				{
					sharedMaterial = new Material { color = sharedMaterial.color };
					own = true;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}
		bool own;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		/// <summary>
		/// The body is empty, so nothing is emitted, while Unity's Emit spawns particles.
		/// </summary>
		public void Emit() { }
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Material material = new Material();
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play()
		{
			isPlaying = clip != null;
			if (clip != null) Host.sounds.Add("music: " + clip.name);
		}
		public void Stop() { isPlaying = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			if (clip != null) Host.sounds.Add("effect: " + clip.name);
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		/// <summary>The first live camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				// Behaviour.enabled is not checked here, so a disabled camera tagged MainCamera
				// can be returned, while Unity's Camera.main skips disabled cameras.
				foreach (Camera c in Object.FindObjectsOfType(typeof(Camera)))
					if (c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		float tanHalf { get { return (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		float aspect { get { return (float)Screen.width / Screen.height; } }
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(0.5f + v.x / (v.z * tanHalf * aspect) / 2, 0.5f + v.y / (v.z * tanHalf) / 2, v.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 v = new Vector3((position.x - 0.5f) * 2 * position.z * tanHalf * aspect, (position.y - 0.5f) * 2 * position.z * tanHalf, position.z);
			return transform.position + transform.rotation * v;
		}
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public sealed class GUILayoutOption { }

	/// <summary>Records what each OnGUI draws (Host.screen); a button is true once for a click the host queued.</summary>
	public static class GUI
	{
		public static GUISkin skin;
		public static Matrix4x4 matrix;
		public static void Label(Rect position, object content, string style = null) { Host.Draw("label", content); }
		public static bool Button(Rect position, object content, string style = null) { return Host.Button(content); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill) { Host.Draw("texture", image); }
		/// <summary>
		/// The scroll position is returned unchanged, so no scrolling ever happens, while Unity
		/// returns the position after the user drags or scrolls.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal = false, bool alwaysShowVertical = false)
		{
			return scrollPosition;
		}
		public static void EndScrollView() { }
	}

	/// <summary>Keeps no layout: controls are recorded as GUI's are, areas and groups do nothing.</summary>
	public static class GUILayout
	{
		public static bool Button(object content, params GUILayoutOption[] options) { return Host.Button(content); }
		public static bool Button(object content, string style, params GUILayoutOption[] options) { return Host.Button(content); }
		public static void Label(object content, params GUILayoutOption[] options) { Host.Draw("label", content); }
		public static void Label(object content, string style, params GUILayoutOption[] options) { Host.Draw("label", content); }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static GUILayoutOption MaxWidth(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption MaxHeight(float height) { return new GUILayoutOption(); }
	}
}
