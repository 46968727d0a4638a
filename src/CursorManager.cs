/*
 * Scene-wide singleton holding three inspector-assigned textures for the default, over and drag
 * states, each paired with a Vector2 offset.
 */
using UnityEngine;
using LantaRa;

public class CursorManager : Singleton<CursorManager> {

    #region Variables

	[SerializeField]
    private Texture2D m_txtDefault;
    [SerializeField]
    private Vector2 m_vDefaultOffset;

    [SerializeField]
    private Texture2D m_txtOver;
    [SerializeField]
    private Vector2 m_vOverOffset;

	[SerializeField]
    private Texture2D m_txtDrag;
    [SerializeField]
    private Vector2 m_vDragOffset;

    #endregion
}
