// Stand-in for UnityEngine's rendering, animation, audio and particle types. They store what they are given
// and draw or play nothing; animation states and audio sources keep real clocks (clip lengths from the scene builder).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public bool orthographic = true;
		public float fieldOfView = 60f;
		public static Camera main
		{
			get
			{
				// Falls back to the first active, enabled camera of any tag when none is tagged
				// MainCamera; Unity's Camera.main gives null then.
				Camera any = null;
				foreach (GameObject go in Engine.Objects())
				{
					if (!go.active || go._prefab) continue;
					Camera c = go.GetComponent<Camera>();
					if (c == null || !c.enabled) continue;
					if (go.tag == "MainCamera") return c;
					if (any == null) any = c;
				}
				return any;
			}
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time;
		public float speed = 1f;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip.length; } }
		public static implicit operator bool(AnimationState s) { return s != null; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> _states = new List<AnimationState>();
		public AnimationClip clip;
		public WrapMode wrapMode;

		// the scene builder gives each clip with its length
		public void AddClip(string name, float length, WrapMode mode)
		{
			AddClip(new AnimationClip { name = name, length = length, wrapMode = mode }, name);
		}
		public void AddClip(AnimationClip c, string name)
		{
			_states.RemoveAll(s => s.name == name);
			_states.Add(new AnimationState { name = name, clip = c, wrapMode = c.wrapMode });
			if (clip == null) clip = c;
		}
		public AnimationState this[string name]
		{
			get { foreach (AnimationState s in _states) if (s.name == name) return s; return null; }
		}
		public bool isPlaying { get { return _states.Exists(s => s.enabled); } }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState o in _states) if (o != s && o.enabled) { o.enabled = false; o.time = 0; }
			s.enabled = true;
			return true;
		}
		/// <summary>
		/// Both overloads switch at once through Play, and any fade length is ignored; Unity blends
		/// the two clips over the fade time.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void Stop() { foreach (AnimationState s in _states) { s.enabled = false; s.time = 0; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }
		public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0; }
		public IEnumerator GetEnumerator() { return _states.GetEnumerator(); }

		internal void Advance(float dt)
		{
			if (!enabled) return;
			foreach (AnimationState s in _states)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if ((mode == WrapMode.Default || mode == WrapMode.Once) && (s.speed >= 0 ? s.time >= s.length : s.time <= 0))
				{
					s.enabled = false;
					s.time = 0;
				}
			}
		}
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public static class AudioListener
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float maxDistance = 500f;
		public bool loop, playOnAwake = true;
		public AudioRolloffMode rolloffMode;
		float _left;
		bool _playing;
		public float time;
		public bool isPlaying { get { return _playing; } }
		public void Play() { if (clip == null) return; _playing = true; time = 0; _left = clip.length; }
		public void Stop() { _playing = false; time = 0; }
		public void Pause() { _playing = false; }
		internal void Advance(float dt)
		{
			if (!_playing) return;
			time += dt;
			_left -= dt;
			if (_left <= 0)
			{
				if (loop && clip != null) _left += clip.length;
				else { _playing = false; time = 0; }
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material _shared;
		bool _own;
		public Material sharedMaterial { get { return _shared; } set { _shared = value; _own = false; } }
		// Unity gives each renderer its own copy on first access
		public Material material
		{
			get
			{
				if (_shared != null && !_own) { _shared = new Material(_shared); _own = true; }
				return _shared;
			}
			set { _shared = value; _own = false; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public class MeshFilter : Component
	{
		Mesh _mesh;
		bool _own;
		public Mesh sharedMesh { get { return _mesh; } set { _mesh = value; _own = false; } }
		public Mesh mesh
		{
			get
			{
				if (_mesh == null) { _mesh = new Mesh(); _own = true; }
				else if (!_own) { _mesh = _mesh.Copy(); _own = true; }
				return _mesh;
			}
			set { _mesh = value; _own = true; }
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
		// nothing is drawn, so no bounds are kept
		public void RecalculateBounds() { }
		internal Mesh Copy()
		{
			return new Mesh { name = name, vertices = (Vector3[])vertices.Clone(), uv = (Vector2[])uv.Clone(), colors = (Color[])colors.Clone(), triangles = (int[])triangles.Clone() };
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name yields a new shader, so a misspelt name goes unnoticed; Unity returns null for
		/// a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public int width = 1, height = 1;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = Vector2.one;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			_colors = new Dictionary<string, Color>(source._colors);
			_textures = new Dictionary<string, Texture>(source._textures);
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetColor(string name, Color c) { _colors[name] = c; }
		public Color GetColor(string name) { Color c; return _colors.TryGetValue(name, out c) ? c : Color.white; }
		public void SetTexture(string name, Texture t) { _textures[name] = t; }
		public Texture GetTexture(string name) { Texture t; return _textures.TryGetValue(name, out t) ? t : null; }
		public bool SetPass(int pass) { return true; }
	}

	public class TextAsset : Object
	{
		public string text = "";
		public TextAsset() { }
		// the player reads the level files into these
		public TextAsset(string text) { this.text = text; }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public bool enabled = true;
		public float minSize, maxSize, minEnergy;
		public Vector3 rndVelocity;
		int _count;
		public int particleCount { get { return _count; } }
		/// <summary>
		/// The count only rises until ClearParticles, since particles here never expire; in Unity
		/// each dies when its energy runs out.
		/// </summary>
		public void Emit() { _count++; }
		public void Emit(int count) { _count += count; }
		public void ClearParticles() { _count = 0; }
	}

	public class ParticleSystem : Component
	{
		bool _playing;
		int _count;
		public bool isPlaying { get { return _playing; } }
		public int particleCount { get { return _count; } }
		public void Play() { _playing = true; }
		public void Stop() { _playing = false; }
		public void Pause() { _playing = false; }
		public void Clear() { _count = 0; }
		public void Emit(int count) { _count += count; }
	}

	// immediate-mode drawing: nothing is drawn; counts what was given
	public static class GL
	{
		public const int QUADS = 7;
		public static int vertexCount;
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Vertex3(float x, float y, float z) { vertexCount++; }
		public static void TexCoord(Vector3 v) { }
		public static void Color(Color c) { }
	}
}
