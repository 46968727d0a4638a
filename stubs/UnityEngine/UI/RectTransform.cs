// Stand-in of Unity's RectTransform, Canvas and RenderMode (the engine is not available here).
// A RectTransform is the Transform of a uGUI object (AddComponent<RectTransform>() swaps it in).
// Its localPosition stays the one truth: anchoredPosition is the pivot's offset from the anchor
// reference point in the parent's rect, and rect follows from the parent's rect, the anchors and
// sizeDelta, as in Unity. A root canvas that is not in world space is the size of the screen
// (divided by its scaleFactor). Nothing is drawn.
namespace UnityEngine
{
	public enum RenderMode
	{
		ScreenSpaceOverlay = 0,
		ScreenSpaceCamera = 1,
		WorldSpace = 2,
	}

	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		public float scaleFactor { get; set; } = 1f;

		/// <summary>True when no canvas above it.</summary>
		public bool isRootCanvas
		{
			get
			{
				for (Transform t = transform.parent; t != null; t = t.parent)
				{
					if (t.GetComponent<Canvas>() != null)
						return false;
				}
				return true;
			}
		}
	}

	public sealed class RectTransform : Transform
	{
		// Unity's defaults for a new RectTransform; nothing here changes them.
		readonly Vector2 m_v2AnchorMin = new Vector2(0.5f, 0.5f);
		readonly Vector2 m_v2AnchorMax = new Vector2(0.5f, 0.5f);
		readonly Vector2 m_v2Pivot = new Vector2(0.5f, 0.5f);
		readonly Vector2 m_v2SizeDelta = new Vector2(100f, 100f);

		public Rect rect
		{
			get
			{
				Vector2 v2Size;
				Canvas oCanvas = GetComponent<Canvas>();
				if (oCanvas != null && oCanvas.renderMode != RenderMode.WorldSpace && oCanvas.isRootCanvas)
				{
					float fScale = oCanvas.scaleFactor > 0f ? oCanvas.scaleFactor : 1f;
					v2Size = new Vector2(Screen.width / fScale, Screen.height / fScale);
				}
				else
				{
					Rect oParent = ParentRect;
					v2Size = new Vector2(oParent.width * (m_v2AnchorMax.x - m_v2AnchorMin.x) + m_v2SizeDelta.x,
						oParent.height * (m_v2AnchorMax.y - m_v2AnchorMin.y) + m_v2SizeDelta.y);
				}
				return new Rect(-m_v2Pivot.x * v2Size.x, -m_v2Pivot.y * v2Size.y, v2Size.x, v2Size.y);
			}
		}

		Rect ParentRect => parent is RectTransform oParent ? oParent.rect : new Rect(0f, 0f, 0f, 0f);

		/// <summary>Where the anchors put the pivot, in the parent's local space.</summary>
		Vector2 AnchorReference
		{
			get
			{
				Rect oParent = ParentRect;
				return new Vector2(oParent.x + oParent.width * Mathf.Lerp(m_v2AnchorMin.x, m_v2AnchorMax.x, m_v2Pivot.x),
					oParent.y + oParent.height * Mathf.Lerp(m_v2AnchorMin.y, m_v2AnchorMax.y, m_v2Pivot.y));
			}
		}

		public Vector2 anchoredPosition
		{
			get
			{
				Vector2 v2Ref = AnchorReference;
				Vector3 v3Local = localPosition;
				return new Vector2(v3Local.x - v2Ref.x, v3Local.y - v2Ref.y);
			}
			set
			{
				Vector2 v2Ref = AnchorReference;
				localPosition = new Vector3(v2Ref.x + value.x, v2Ref.y + value.y, localPosition.z);
			}
		}

		public Vector3 anchoredPosition3D
		{
			get
			{
				Vector2 v2Pos = anchoredPosition;
				return new Vector3(v2Pos.x, v2Pos.y, localPosition.z);
			}
			set
			{
				Vector2 v2Ref = AnchorReference;
				localPosition = new Vector3(v2Ref.x + value.x, v2Ref.y + value.y, value.z);
			}
		}
	}
}
