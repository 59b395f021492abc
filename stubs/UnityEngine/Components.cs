// Stand-in for Unity's built-in components and assets: they keep their values and draw or play nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material mat;
		public bool enabled = true;
		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
	}
	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;
	}
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}
	public class GUIElement : Behaviour { }
	public class GUIText : GUIElement { public string text = ""; }
	public class GUITexture : GUIElement
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
		public Texture texture;
	}
	public class Light : Behaviour { public float intensity = 1; }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public static Camera main { get { return Engine.Active<Camera>().Find(c => c.tag == "MainCamera"); } }
		// A point on the screen maps to a point off the world that only the pointer rule of Physics hits.
		public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3(p.x, p.y, Physics.PointerZ); }
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), Vector3.forward); }
	}

	public class AudioClip : Object { public float length = 1; }
	public class AudioSource : Behaviour
	{
		bool playing;
		float playedAt;
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public int priority = 128;
		public bool isPlaying { get { return playing && (Time.realtimeSinceStartup < playedAt + (clip ? clip.length : 0)); } }
		public void Play() { playing = true; playedAt = Time.realtimeSinceStartup; }
		public void PlayDelayed(float delay) { playing = true; playedAt = Time.realtimeSinceStartup + delay; }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1); }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
	}

	public class ParticleSystem : Component
	{
		public float emissionRate, startSpeed = 5, startSize = 1;
	}

	public class Sprite : Object { }
	public class Texture : Object { public int width, height; }
	public enum TextureFormat { RGB24, ARGB32, RGBA32 }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
	}

	public static class RenderSettings
	{
		public static Color ambientLight = Color.grey, fogColor = Color.grey;
		public static float fogDensity;
	}
}
