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
		public float nearClipPlane = 0.3f, farClipPlane = 1000f;
		public float depth;
		public Color backgroundColor = Color.black;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public static Camera main
		{
			get
			{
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
		public float weight = 1f;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
		public static implicit operator bool(AnimationState s) { return s != null; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> _states = new List<AnimationState>();
		public AnimationClip clip;
		public WrapMode wrapMode;
		public bool playAutomatically = true;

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
		public int GetClipCount() { return _states.Count; }
		public AnimationState this[string name]
		{
			get { foreach (AnimationState s in _states) if (s.name == name) return s; return null; }
		}
		public bool isPlaying { get { return _states.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState o in _states) if (o != s && o.enabled) { o.enabled = false; o.time = 0; }
			s.enabled = true;
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void Stop() { foreach (AnimationState s in _states) { s.enabled = false; s.time = 0; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }
		public void Rewind() { foreach (AnimationState s in _states) s.time = 0; }
		public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0; }
		public void Sample() { }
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
		public float volume = 1f, pitch = 1f, minDistance = 1f, maxDistance = 500f, panLevel = 1f, dopplerLevel = 1f;
		public bool loop, mute, playOnAwake = true;
		public AudioRolloffMode rolloffMode;
		float _left;
		bool _playing;
		public float time;
		public bool isPlaying { get { return _playing; } }
		public void Play() { if (clip == null) return; _playing = true; time = 0; _left = clip.length; }
		public void Play(ulong delay) { Play(); }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
		public void PlayOneShot(AudioClip c, float volumeScale) { if (c == null) return; _playing = true; _left = Math.Max(_left, c.length); }
		public void Stop() { _playing = false; time = 0; }
		public void Pause() { _playing = false; }
		internal void Advance(float dt)
		{
			if (!_playing) return;
			time += dt * pitch;
			_left -= dt * pitch;
			if (_left <= 0)
			{
				if (loop && clip != null) _left += clip.length;
				else { _playing = false; time = 0; }
			}
		}
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public bool castShadows, receiveShadows;
		public bool isVisible { get { return enabled && gameObject.active; } }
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
		public Material[] sharedMaterials { get { return _shared == null ? new Material[0] : new Material[] { _shared }; } set { sharedMaterial = value.Length > 0 ? value[0] : null; } }
		public Material[] materials { get { return _shared == null ? new Material[0] : new Material[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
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
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Vector2[] uv2 = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public Bounds bounds;
		public int vertexCount { get { return vertices.Length; } }
		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; uv2 = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Vector3 min = vertices[0], max = vertices[0];
			foreach (Vector3 v in vertices)
			{
				min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
				max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
			}
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}
		public void RecalculateNormals() { normals = new Vector3[vertices.Length]; for (int i = 0; i < normals.Length; i++) normals[i] = Vector3.back; }
		internal Mesh Copy()
		{
			return new Mesh { name = name, vertices = (Vector3[])vertices.Clone(), normals = (Vector3[])normals.Clone(), uv = (Vector2[])uv.Clone(),
				uv2 = (Vector2[])uv2.Clone(), colors = (Color[])colors.Clone(), triangles = (int[])triangles.Clone(), bounds = bounds };
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public int width = 1, height = 1;
		public int anisoLevel;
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
		Dictionary<string, float> _floats = new Dictionary<string, float>();
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = Vector2.one;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			_colors = new Dictionary<string, Color>(source._colors);
			_textures = new Dictionary<string, Texture>(source._textures);
			_floats = new Dictionary<string, float>(source._floats);
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetColor(string name, Color c) { _colors[name] = c; }
		public Color GetColor(string name) { Color c; return _colors.TryGetValue(name, out c) ? c : Color.white; }
		public void SetTexture(string name, Texture t) { _textures[name] = t; }
		public Texture GetTexture(string name) { Texture t; return _textures.TryGetValue(name, out t) ? t : null; }
		public void SetFloat(string name, float v) { _floats[name] = v; }
		public float GetFloat(string name) { float v; return _floats.TryGetValue(name, out v) ? v : 0f; }
		public void SetTextureOffset(string name, Vector2 offset) { if (name == "_MainTex") mainTextureOffset = offset; }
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
		public float minSize, maxSize, minEnergy, maxEnergy, minEmission, maxEmission;
		public Vector3 worldVelocity, localVelocity, rndVelocity;
		int _count;
		public int particleCount { get { return _count; } }
		public void Emit() { _count++; }
		public void Emit(int count) { _count += count; }
		public void ClearParticles() { _count = 0; }
	}

	public class ParticleSystem : Component
	{
		bool _playing;
		int _count;
		public bool isPlaying { get { return _playing; } }
		public bool isPaused;
		public int particleCount { get { return _count; } }
		public void Play() { _playing = true; isPaused = false; }
		public void Stop() { _playing = false; isPaused = false; }
		public void Pause() { _playing = false; isPaused = true; }
		public void Clear() { _count = 0; }
		public void Emit(int count) { _count += count; }
	}

	// immediate-mode drawing: nothing is drawn; counts what was given
	public static class GL
	{
		public const int TRIANGLES = 4, TRIANGLE_STRIP = 5, QUADS = 7, LINES = 1;
		public static int vertexCount;
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Vertex(Vector3 v) { vertexCount++; }
		public static void Vertex3(float x, float y, float z) { vertexCount++; }
		public static void TexCoord(Vector3 v) { }
		public static void TexCoord2(float x, float y) { }
		public static void Color(Color c) { }
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
		public static void MultMatrix(Matrix4x4 m) { }
	}
}
