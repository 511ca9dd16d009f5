// Stand-in for the Unity engine's renderer, animation and audio: materials keep the properties set
// on them, a camera passes a render texture through its image effects (no shader runs), animation
// states advance while they play, and an audio source plays a clip of samples whose spectrum can be read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu (string menu) { }
	}

	public class ExecuteInEditMode : Attribute { }

	public class RequireComponent : Attribute
	{
		public RequireComponent (Type type) { }
	}

	public class Shader : Object
	{
		public bool isSupported = true;
	}

	public class Texture : Object { }

	/// <summary>Holds, in order, the materials that the image was passed through.</summary>
	public class RenderTexture : Texture
	{
		public List<Material> passes = new List<Material> ();
	}

	public class Material : Object
	{
		public Shader shader;
		public Dictionary<string, object> properties = new Dictionary<string, object> ();

		public Material (Shader shader) { this.shader = shader; }

		public Color color { get { return GetColor ("_Color"); } set { SetColor ("_Color", value); } }

		public Color GetColor (string name) { return properties.TryGetValue (name, out object c) ? (Color)c : new Color (); }
		public void SetColor (string name, Color value) { properties [name] = value; }
		public void SetTexture (string name, Texture value) { properties [name] = value; }
		public void SetFloat (string name, float value) { properties [name] = value; }
		public void SetVector (string name, Vector2 value) { properties [name] = value; }
		public void SetTextureOffset (string name, Vector2 value) { properties [name + "_Offset"] = value; }
	}

	public static class SystemInfo
	{
		public static bool supportsImageEffects = true;
	}

	public static class Graphics
	{
		public static void Blit (RenderTexture source, RenderTexture destination, Material material)
		{
			destination.passes = new List<Material> (source.passes) { material };
		}
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class Mesh : Object
	{
		public Vector2[] uv;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh ();
	}

	public class TextMesh : Component
	{
		public string text;
		public Color color = Color.white;
	}

	public class LineRenderer : Component { }

	public class ParticleSystem : Component
	{
		public float emissionRate, time;

		public void Simulate (float t, bool withChildren, bool restart) { time = restart ? t : time + t; }
	}

	public class Camera : Behaviour
	{
		/// <summary>What the last frame's image was passed through.</summary>
		public RenderTexture rendered;

		public static Camera main {
			get { return Engine.objects.Where (o => o.tag == "MainCamera" && o.activeInHierarchy).Select (o => o.GetComponent<Camera> ()).FirstOrDefault (); }
		}

		/// <summary>Orthographic, one unit a pixel, with pixel (0, 0) at the camera.</summary>
		public Ray ScreenPointToRay (Vector3 p)
		{
			return new Ray { origin = transform.position + transform.right * p.x + transform.up * p.y, direction = transform.forward };
		}

		internal void render ()
		{
			RenderTexture image = new RenderTexture ();
			foreach (MonoBehaviour m in gameObject.components.OfType<MonoBehaviour> ().Where (m => m.enabled).ToList ()) {
				RenderTexture next = new RenderTexture ();
				if (m.send ("OnRenderImage", image, next))
					image = next;
			}
			rendered = image;
		}
	}

	public class AnimationState
	{
		public float time, speed = 1, length = 1;
		internal bool playing;

		public float normalizedTime { get { return time / length; } set { time = value * length; } }
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState> ();

		public AnimationState this [string name] {
			get {
				if (!states.TryGetValue (name, out AnimationState s))
					states [name] = s = new AnimationState ();
				return s;
			}
		}

		public bool isPlaying { get { return states.Values.Any (s => s.playing); } }

		public void Play () { Play (states.Keys.FirstOrDefault () ?? "default"); }

		public void Play (string name) { this [name].playing = true; }

		/// <summary>A state that runs off either end stops and rewinds.</summary>
		void Update ()
		{
			foreach (AnimationState s in states.Values.Where (s => s.playing)) {
				s.time += s.speed * Time.deltaTime;
				if (s.time < 0 || s.time > s.length) {
					s.time = 0;
					s.playing = false;
				}
			}
		}
	}

	public class Animator : Component
	{
		Dictionary<string, int> parameters = new Dictionary<string, int> ();

		public void SetInteger (string name, int value) { parameters [name] = value; }
	}

	public enum FFTWindow { BlackmanHarris }

	public class AudioClip : Object
	{
		public float[] samples;
		public int frequency;

		public AudioClip (float[] samples, int frequency) { this.samples = samples; this.frequency = frequency; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float time;
		public bool isPlaying;

		public void Play () { isPlaying = true; }

		public void Stop () { isPlaying = false; }

		void Update ()
		{
			if (isPlaying)
				time = (time + Time.unscaledDeltaTime) % ((float)clip.samples.Length / clip.frequency);
		}

		/// <summary>The magnitudes of a plain DFT over the 2n samples from the playing point,
		/// weighted by the window (Blackman-Harris, the one there is); all zero while nothing plays.</summary>
		public void GetSpectrumData (float[] spectrum, int channel, FFTWindow window)
		{
			int n = spectrum.Length * 2, start = (int)(time * clip.frequency);
			for (int k = 0; k < spectrum.Length; k++) {
				double re = 0, im = 0;
				for (int j = 0; isPlaying && j < n; j++) {
					double a = 2 * Math.PI * j / (n - 1);
					double w = 0.35875 - 0.48829 * Math.Cos (a) + 0.14128 * Math.Cos (2 * a) - 0.01168 * Math.Cos (3 * a);
					double x = clip.samples [(start + j) % clip.samples.Length] * w;
					re += x * Math.Cos (2 * Math.PI * k * j / n);
					im -= x * Math.Sin (2 * Math.PI * k * j / n);
				}
				spectrum [k] = (float)(Math.Sqrt (re * re + im * im) * 2 / n);
			}
		}
	}
}
