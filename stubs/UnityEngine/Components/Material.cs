// Stand-in for UnityEngine.Material, Shader and MaterialPropertyBlock (engine not rebuilt; properties are kept by name, nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		// Colours and vectors share one store, as in the engine ("_Color" is the same value as color).
		readonly Dictionary<string, Vector4> m_vectors = new Dictionary<string, Vector4>();
		readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
		// Texture scale in x/y and offset in z/w.
		readonly Dictionary<string, Vector4> m_texture_st = new Dictionary<string, Vector4>();
		readonly Dictionary<string, Matrix4x4> m_matrices = new Dictionary<string, Matrix4x4>();

		public Shader shader { get; set; }

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader ? shader.name : "";
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			m_vectors = new Dictionary<string, Vector4>(source.m_vectors);
			m_floats = new Dictionary<string, float>(source.m_floats);
			m_textures = new Dictionary<string, Texture>(source.m_textures);
			m_texture_st = new Dictionary<string, Vector4>(source.m_texture_st);
			m_matrices = new Dictionary<string, Matrix4x4>(source.m_matrices);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public Vector2 mainTextureScale
		{
			get { Vector4 st = GetST("_MainTex"); return new Vector2(st.x, st.y); }
			set { Vector4 st = GetST("_MainTex"); m_texture_st["_MainTex"] = new Vector4(value.x, value.y, st.z, st.w); }
		}

		public Vector2 mainTextureOffset
		{
			get { Vector4 st = GetST("_MainTex"); return new Vector2(st.z, st.w); }
			set { Vector4 st = GetST("_MainTex"); m_texture_st["_MainTex"] = new Vector4(st.x, st.y, value.x, value.y); }
		}

		Vector4 GetST(string propertyName)
		{
			Vector4 st;
			return m_texture_st.TryGetValue(propertyName, out st) ? st : new Vector4(1, 1, 0, 0);
		}

		// Without the shader's source the material has the properties that were given a value.
		public bool HasProperty(string propertyName)
		{
			return m_vectors.ContainsKey(propertyName) || m_floats.ContainsKey(propertyName) || m_textures.ContainsKey(propertyName)
				|| m_texture_st.ContainsKey(propertyName) || m_matrices.ContainsKey(propertyName);
		}

		public void SetColor(string propertyName, Color color)
		{
			m_vectors[propertyName] = new Vector4(color.r, color.g, color.b, color.a);
		}

		public Color GetColor(string propertyName)
		{
			Vector4 v;
			return m_vectors.TryGetValue(propertyName, out v) ? new Color(v.x, v.y, v.z, v.w) : new Color(0, 0, 0, 0);
		}

		public void SetVector(string propertyName, Vector4 vector)
		{
			m_vectors[propertyName] = vector;
		}

		public Vector4 GetVector(string propertyName)
		{
			Vector4 v;
			return m_vectors.TryGetValue(propertyName, out v) ? v : new Vector4(0, 0, 0, 0);
		}

		public void SetFloat(string propertyName, float value)
		{
			m_floats[propertyName] = value;
		}

		public float GetFloat(string propertyName)
		{
			float f;
			return m_floats.TryGetValue(propertyName, out f) ? f : 0f;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			m_textures[propertyName] = texture;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return m_textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public Matrix4x4 GetMatrix(string propertyName)
		{
			Matrix4x4 m;
			return m_matrices.TryGetValue(propertyName, out m) ? m : Matrix4x4.identity;
		}
	}

	public class MaterialPropertyBlock
	{
		internal readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
		internal readonly Dictionary<string, Vector4> m_vectors = new Dictionary<string, Vector4>();

		public void AddFloat(string name, float value)
		{
			m_floats[name] = value;
		}

		public void AddVector(string name, Vector4 value)
		{
			m_vectors[name] = value;
		}

		public void Clear()
		{
			m_floats.Clear();
			m_vectors.Clear();
		}

		internal void CopyTo(MaterialPropertyBlock dest)
		{
			dest.Clear();
			foreach (KeyValuePair<string, float> p in m_floats)
				dest.m_floats[p.Key] = p.Value;
			foreach (KeyValuePair<string, Vector4> p in m_vectors)
				dest.m_vectors[p.Key] = p.Value;
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
		static readonly HashSet<string> s_keywords = new HashSet<string>();
		static readonly Dictionary<string, object> s_globals = new Dictionary<string, object>();

		Shader()
		{
		}

		// Every shader is taken as supported: nothing is drawn.
		public bool isSupported { get { return true; } }

		// The same name gives the same shader while it lives.
		public static Shader Find(string name)
		{
			// An unknown name still yields a new shader here, unlike Unity, whose Shader.Find
			// returns null when no shader of that name exists.
			Shader shader;
			if (!s_shaders.TryGetValue(name, out shader) || !shader)
			{
				shader = new Shader();
				shader.name = name;
				s_shaders[name] = shader;
			}
			return shader;
		}

		internal static void ResetState()
		{
			s_shaders.Clear();
			s_keywords.Clear();
			s_globals.Clear();
		}

		public static void EnableKeyword(string keyword)
		{
			s_keywords.Add(keyword);
		}

		public static void DisableKeyword(string keyword)
		{
			s_keywords.Remove(keyword);
		}

		public static void SetGlobalFloat(string propertyName, float value)
		{
			s_globals[propertyName] = value;
		}

		public static void SetGlobalVector(string propertyName, Vector4 vec)
		{
			s_globals[propertyName] = vec;
		}

		public static void SetGlobalMatrix(string propertyName, Matrix4x4 mat)
		{
			s_globals[propertyName] = mat;
		}

		public static void SetGlobalTexture(string propertyName, Texture tex)
		{
			s_globals[propertyName] = tex;
		}
	}
}
