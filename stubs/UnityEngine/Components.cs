// Stand-in for the Unity engine's built-in components. Nothing is drawn or heard: each keeps the plain state
// the scripts set and read (sorting order, animator parameters, playing or paused, text, pixels...).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public void SetInteger(string name, int value) { ints[name] = value; }
		public int GetInteger(string name) { int v; return ints.TryGetValue(name, out v) ? v : 0; }
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		// Play on awake, as the engine's default: a source with a clip plays when its object wakes.
		void Awake() { if (clip != null) Play(); }
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			GameObject one = new GameObject("One shot audio");
			one.transform.position = position;
			AudioSource source = one.AddComponent<AudioSource>();
			source.clip = clip;
			source.Play();
			Object.Destroy(one, clip.length);
		}
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		/// <summary>The texture sits at its transform's position in viewport units, plus the pixel inset.</summary>
		public bool HitTest(Vector3 screenPosition)
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height).Contains(screenPosition);
		}
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public static Camera main { get { return Engine.Live(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }
		float Scale { get { return 2f * orthographicSize / Screen.height; } }
		/// <summary>Orthographic: the ray starts at the camera's plane and runs along +z.</summary>
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Ray(new Vector3(c.x + (p.x - Screen.width / 2f) * Scale, c.y + (p.y - Screen.height / 2f) * Scale, c.z), Vector3.forward);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / Scale + Screen.width / 2f, (p.y - c.y) / Scale + Screen.height / 2f, p.z - c.z);
		}
	}

	/// <summary>No navigation mesh: the agent walks straight to its destination at its speed.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public Vector3 destination;
		bool moving;
		public bool SetDestination(Vector3 target) { destination = target; moving = true; return true; }
		void Update()
		{
			if (moving) transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
		}
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Object
	{
		public int width, height;
		Color[] pixels;
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		/// <summary>Nothing is rendered, so the screen reads black.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					if (destX + x < width && destY + y < height) pixels[(destY + y) * width + destX + x] = Color.black;
		}
		public void Apply() { }
		/// <summary>No image encoder here: the raw RGBA bytes of the pixels.</summary>
		public byte[] EncodeToPNG() { return pixels.SelectMany(c => new[] { c.r, c.g, c.b, c.a }).Select(v => (byte)(v * 255)).ToArray(); }
	}

	public class WWWForm
	{
		public readonly Dictionary<string, object> fields = new Dictionary<string, object>();
		public void AddField(string fieldName, string value) { fields[fieldName] = value; }
		public void AddBinaryData(string fieldName, byte[] contents) { fields[fieldName] = contents; }
	}
}

namespace UnityEngine.UI
{
	public class InputField : MonoBehaviour
	{
		public string text = "";
		public bool isFocused { get; private set; }
		public void Select()
		{
			foreach (InputField other in FindObjectsOfType<InputField>()) other.isFocused = false;
			isFocused = true;
		}
	}
}
