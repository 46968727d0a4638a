// Stand-in of Unity's Renderer, MeshRenderer and ParticleSystem (the engine is not available
// here). Nothing is drawn: a renderer holds its materials (Unity's instancing rules: reading
// `material`/`materials` gives this renderer its own copies of the shared ones; a renderer that has
// none gets a blank default material) and its enabled flag; a particle system keeps its start
// colour.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_aoShared = new Material[0];
		bool m_bInstanced;
		bool m_bEnabled = true;

		public bool enabled
		{
			get { return m_bEnabled; }
			set { m_bEnabled = value; }
		}

		public Material sharedMaterial
		{
			get { return m_aoShared.Length > 0 ? m_aoShared[0] : null; }
			set
			{
				if (m_aoShared.Length == 0)
					m_aoShared = new Material[1];
				m_aoShared[0] = value;
				m_bInstanced = false;
			}
		}

		/// <summary>This renderer's own copy of its first material.</summary>
		public Material material
		{
			get
			{
				Instance();
				return m_aoShared[0];
			}
			set { sharedMaterial = value; }
		}

		/// <summary>This renderer's own copies of its materials (a new array each time).</summary>
		public Material[] materials
		{
			get
			{
				if (m_aoShared.Length > 0)
					Instance();
				return (Material[])m_aoShared.Clone();
			}
			set
			{
				m_aoShared = value == null ? new Material[0] : (Material[])value.Clone();
				m_bInstanced = false;
			}
		}

		void Instance()
		{
			if (m_aoShared.Length == 0)
				m_aoShared = new Material[] { new Material { name = "Default-Material" } };
			if (m_bInstanced)
				return;
			for (int i = 0; i < m_aoShared.Length; i++)
			{
				if (m_aoShared[i] != null)
					m_aoShared[i] = new Material(m_aoShared[i]) { name = m_aoShared[i].name + " (Instance)" };
			}
			m_bInstanced = true;
		}

		internal override void OnAfterClone(Component original)
		{
			// The clone shares the original's materials until it asks for its own copies.
			m_aoShared = (Material[])m_aoShared.Clone();
			m_bInstanced = false;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public sealed class ParticleSystem : Component
	{
		public Color startColor { get; set; } = Color.white;
	}
}
