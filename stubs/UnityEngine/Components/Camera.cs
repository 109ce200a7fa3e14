// Stand-in for UnityEngine.Camera (engine not rebuilt; nothing is rendered, the projections are real).
namespace UnityEngine
{
	/// <summary>
	/// Nothing is rendered: depth, clearFlags, cullingMask, backgroundColor and the replacement
	/// shader and tag are only stored, unlike Unity, which draws with them.
	/// </summary>
	public sealed class Camera : Behaviour
	{
		float m_aspect = -1f;

		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public RenderTexture targetTexture { get; set; }
		internal Shader m_replacement_shader;
		internal string m_replacement_tag;

		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }

		// The first enabled camera tagged "MainCamera" on an active object.
		public static Camera main
		{
			get
			{
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					Camera cam = o as Camera;
					if (cam && cam.enabled && cam.gameObject.activeInHierarchy && cam.CompareTag("MainCamera"))
						return cam;
				}
				return null;
			}
		}

		// Width over height of the pixel rect unless set.
		public float aspect
		{
			get { return m_aspect > 0f ? m_aspect : pixelHeight > 0f ? pixelWidth / pixelHeight : 1f; }
			// A value of 0 or less gives back the pixel-rect ratio. The stub has no ResetAspect,
			// which Unity uses for that.
			set { m_aspect = value; }
		}

		// The viewport rect in pixels of the screen, or of the target texture.
		public Rect pixelRect
		{
			get
			{
				float w = targetTexture ? targetTexture.width : Screen.width;
				float h = targetTexture ? targetTexture.height : Screen.height;
				float x0 = Mathf.Clamp01(rect.x), y0 = Mathf.Clamp01(rect.y);
				float x1 = Mathf.Clamp01(rect.x + rect.width), y1 = Mathf.Clamp01(rect.y + rect.height);
				return new Rect(x0 * w, y0 * h, (x1 - x0) * w, (y1 - y0) * h);
			}
		}

		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }

		// World to camera space; camera space looks down -z, as in the engine.
		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
				m.m20 = -m.m20;
				m.m21 = -m.m21;
				m.m22 = -m.m22;
				m.m23 = -m.m23;
				return m;
			}
		}

		float TanHalfFov()
		{
			return (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		public Matrix4x4 cameraToWorldMatrix { get { return worldToCameraMatrix.inverse; } }

		public Matrix4x4 projectionMatrix
		{
			get
			{
				Matrix4x4 p = new Matrix4x4();
				float n = nearClipPlane, f = farClipPlane;
				if (orthographic)
				{
					p.m00 = 1f / (orthographicSize * aspect);
					p.m11 = 1f / orthographicSize;
					p.m22 = -2f / (f - n);
					p.m23 = -(f + n) / (f - n);
					p.m33 = 1f;
				}
				else
				{
					float cot = 1f / TanHalfFov();
					p.m00 = cot / aspect;
					p.m11 = cot;
					p.m22 = -(f + n) / (f - n);
					p.m23 = -2f * f * n / (f - n);
					p.m32 = -1f;
				}
				return p;
			}
		}

		// Settings, the transform's place and the layer, as the engine copies them.
		public void CopyFrom(Camera other)
		{
			fieldOfView = other.fieldOfView;
			nearClipPlane = other.nearClipPlane;
			farClipPlane = other.farClipPlane;
			depth = other.depth;
			cullingMask = other.cullingMask;
			clearFlags = other.clearFlags;
			backgroundColor = other.backgroundColor;
			rect = other.rect;
			orthographic = other.orthographic;
			orthographicSize = other.orthographicSize;
			targetTexture = other.targetTexture;
			m_aspect = other.m_aspect;
			transform.position = other.transform.position;
			transform.rotation = other.transform.rotation;
			gameObject.layer = other.gameObject.layer;
		}

		public void SetReplacementShader(Shader shader, string replacementTag)
		{
			m_replacement_shader = shader;
			m_replacement_tag = replacementTag;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = worldToCameraMatrix.MultiplyPoint(position);
			Matrix4x4 p = projectionMatrix;
			float x = p.m00 * c.x + p.m01 * c.y + p.m02 * c.z + p.m03;
			float y = p.m10 * c.x + p.m11 * c.y + p.m12 * c.z + p.m13;
			float w = p.m30 * c.x + p.m31 * c.y + p.m32 * c.z + p.m33;
			if (w == 0f)
				w = 1e-7f;
			return new Vector3((x / w + 1f) * 0.5f, (y / w + 1f) * 0.5f, -c.z);
		}

		// z is the distance in front of the camera.
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float x = position.x * 2f - 1f, y = position.y * 2f - 1f, d = position.z;
			Vector3 c;
			if (orthographic)
				c = new Vector3(x * orthographicSize * aspect, y * orthographicSize, -d);
			else
			{
				float tan = TanHalfFov();
				c = new Vector3(x * d * tan * aspect, y * d * tan, -d);
			}
			return cameraToWorldMatrix.MultiplyPoint(c);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		// From the near plane away from the camera (straight ahead when orthographic).
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 dir = orthographic ? transform.rotation * Vector3.forward : near - transform.position;
			return new Ray(near, dir);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}
	}
}
