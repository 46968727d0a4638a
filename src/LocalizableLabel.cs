/*
 * Fills the sGUILabel on the same object with localized text for a tag from one of five sheets,
 * using the current localization font. It refreshes in Awake and whenever the language changes
 * while the object is enabled.
 */
using UnityEngine;
using LantaRa;

public class LocalizableLabel : MonoBehaviour
{
	private sGUILabel m_oThisLabel;

	[SerializeField] private string m_sLocalizationTag;

	private enum SheetType
	{
		NONE = -1,
		ADV_TUTORIAL = 0,
		TOWERS,
		ENEMIES,
		POWER_UP,
		SOCIAL,
		COUNT,
	}

	/// <summary>
	/// Indexed by SheetType and sized by COUNT, so NONE (-1) has no entry; UpdateLabel checks for
	/// NONE before indexing.
	/// </summary>
	private string[] m_asSheets = new string[(int)SheetType.COUNT];
	[SerializeField] private SheetType m_eSheet = SheetType.NONE;

	void Awake()
	{
		m_oThisLabel = gameObject.GetComponent<sGUILabel>();

		if(m_oThisLabel == null)
		{
			Debug.LogWarning("No sGUI label attached to this gameobject found");
		}

		m_asSheets[(int)SheetType.ADV_TUTORIAL] = GameManager.sk_sTUTADV_SHEET;
		m_asSheets[(int)SheetType.TOWERS] = GameManager.sk_sTOWERS_SHEET;
		m_asSheets[(int)SheetType.ENEMIES] = GameManager.sk_sENEMIES_SHEET;
		m_asSheets[(int)SheetType.POWER_UP] = GameManager.sk_sPU_SHEET;
		m_asSheets[(int)SheetType.SOCIAL] = GameManager.sk_sSOCIAL_SHEET;

		UpdateLabel();
    }

	void OnEnable()
	{
		// Paired with the removal in OnDisable, so only enabled labels react to language changes.
		Language.OnLanguageChanged += UpdateLabel; 
	}

	void OnDisable()
	{
		Language.OnLanguageChanged -= UpdateLabel; 
	}

	void UpdateLabel()
	{
		if(m_oThisLabel == null)
		{
			Debug.LogWarning("label null");
			return;
		}

		// The label is left untouched when no sheet or no tag is set.
		if(m_eSheet != SheetType.NONE && m_sLocalizationTag != string.Empty)
		{
			sGUIFont font = null;
			GameObject gLocalizationFont = Singleton<LocalizationFonts>.Instance.GetCurrentFont();
			if (gLocalizationFont != null) 
			{
				font = gLocalizationFont.GetComponent<sGUIFont>();
			} 
			// The font becomes null when there is no current localization font.
			m_oThisLabel.font = font;
			m_oThisLabel.UpdateLocalizedText(m_sLocalizationTag, m_asSheets[(int)m_eSheet]);
		}
	}
}
