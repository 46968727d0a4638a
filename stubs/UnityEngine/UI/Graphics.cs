// Stand-in of Unity's uGUI (UnityEngine.UI) Graphic, MaskableGraphic, Text, Image, Selectable and
// Button (the engine is not available here). Nothing is drawn: the components hold what the
// scripts set and read (colour, text, sprites, interactable); the host can print a Text's text.
using UnityEngine;

namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public virtual Color color { get; set; } = Color.white;

		/// <summary>Unity's graphics require a RectTransform: one is swapped in if the object has none yet.</summary>
		public RectTransform rectTransform
		{
			get
			{
				RectTransform oRect = transform as RectTransform;
				return oRect != null ? oRect : gameObject.AddComponent<RectTransform>();
			}
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		string m_sText = "";

		/// <summary>Never null (null is stored as "", as in Unity).</summary>
		public virtual string text
		{
			get { return m_sText; }
			set { m_sText = value ?? ""; }
		}
	}

	public class Image : MaskableGraphic
	{
		Sprite m_oOverrideSprite;

		public Sprite sprite { get; set; }

		/// <summary>The sprite shown: the override if set, else sprite.</summary>
		public Sprite overrideSprite
		{
			get { return m_oOverrideSprite != null ? m_oOverrideSprite : sprite; }
			set { m_oOverrideSprite = value; }
		}
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
	}
}
