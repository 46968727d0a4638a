// Stand-in of Unity's asset types Texture, Texture2D, Sprite, Material, Shader, Font, AudioClip,
// AnimationClip and TextAsset (the engine is not available here). Assets carry no pixels,
// samples or curves: they are named placeholders with the few values the scripts read (sizes,
// lengths, colours, text). Each has a public parameterless constructor so that the scene filling
// and Resources can make blank placeholders; a clip's length is settable for the same reason.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Sprite : Object
	{
	}

	public class Font : Object
	{
	}

	public class Material : Object
	{
		const string m_ksColor = "_Color";
		const string m_ksMainTex = "_MainTex";

		Dictionary<string, Color> m_dicColors = new Dictionary<string, Color>();
		Dictionary<string, float> m_dicFloats = new Dictionary<string, float>();
		Dictionary<string, Texture> m_dicTextures = new Dictionary<string, Texture>();
		Vector2 m_v2MainTextureScale = new Vector2(1f, 1f);
		Vector2 m_v2MainTextureOffset;

		public Material() { }

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			CopyFrom(source);
			name = source.name;
		}

		public Shader shader { get; set; }

		void CopyFrom(Material source)
		{
			m_dicColors = new Dictionary<string, Color>(source.m_dicColors);
			m_dicFloats = new Dictionary<string, float>(source.m_dicFloats);
			m_dicTextures = new Dictionary<string, Texture>(source.m_dicTextures);
			m_v2MainTextureScale = source.m_v2MainTextureScale;
			m_v2MainTextureOffset = source.m_v2MainTextureOffset;
			shader = source.shader;
		}

		internal override Object CloneAsset()
		{
			Material oCopy = (Material)base.CloneAsset();
			oCopy.CopyFrom(this);
			return oCopy;
		}

		public Color color
		{
			get { return GetColor(m_ksColor); }
			set { SetColor(m_ksColor, value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture(m_ksMainTex); }
			set { SetTexture(m_ksMainTex, value); }
		}

		public Vector2 mainTextureScale
		{
			get { return m_v2MainTextureScale; }
			set { m_v2MainTextureScale = value; }
		}

		public Vector2 mainTextureOffset
		{
			get { return m_v2MainTextureOffset; }
			set { m_v2MainTextureOffset = value; }
		}

		// A new material is white, as Unity's default shader colour.
		Color GetColor(string propertyName) => m_dicColors.TryGetValue(propertyName, out Color c) ? c : (propertyName == m_ksColor ? Color.white : new Color(0f, 0f, 0f, 0f));
		void SetColor(string propertyName, Color color) => m_dicColors[propertyName] = color;
		public void SetFloat(string propertyName, float value) => m_dicFloats[propertyName] = value;
		Texture GetTexture(string propertyName) => m_dicTextures.TryGetValue(propertyName, out Texture t) ? t : null;
		void SetTexture(string propertyName, Texture texture) => m_dicTextures[propertyName] = texture;
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_dicShaders = new Dictionary<string, Shader>();

		/// <summary>Nothing is rendered, so every shader name exists: one Shader object per name.</summary>
		public static Shader Find(string name)
		{
			if (name == null)
				return null;
			if (!s_dicShaders.TryGetValue(name, out Shader oShader) || oShader == null)
			{
				oShader = new Shader { name = name };
				s_dicShaders[name] = oShader;
			}
			return oShader;
		}
	}

	public class AudioClip : Object
	{
		/// <summary>Length in seconds (a placeholder clip is 0 s long unless its maker says otherwise).</summary>
		public float length { get; set; }
	}

	public class AnimationClip : Object
	{
		internal readonly System.Collections.Generic.List<AnimationEvent> m_lEvents = new System.Collections.Generic.List<AnimationEvent>();

		/// <summary>Length in seconds; settable here so a host can make clips of a given length.</summary>
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }

		/// <summary>An event: a message to the animated object when the clip passes its time.</summary>
		public void AddEvent(AnimationEvent evt) => m_lEvents.Add(evt);
	}

	public sealed class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
	}

	public class TextAsset : Object
	{
		byte[] m_abBytes = new byte[0];

		public TextAsset() { }

		internal TextAsset(string sName, byte[] abBytes)
		{
			name = sName;
			m_abBytes = abBytes ?? new byte[0];
		}

		public byte[] bytes => (byte[])m_abBytes.Clone();

		public string text
		{
			get
			{
				// Unity drops a UTF-8 byte order mark.
				int iStart = m_abBytes.Length >= 3 && m_abBytes[0] == 0xEF && m_abBytes[1] == 0xBB && m_abBytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_abBytes, iStart, m_abBytes.Length - iStart);
			}
		}

		public override string ToString() => text;
	}
}
