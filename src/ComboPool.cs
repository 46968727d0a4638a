/*
 * A Pool of ComboGUI labels that passes setup, pause, unpause and hide on to its elements.
 */
using UnityEngine;

public class ComboPool : Pool 
{
	public ComboPool(GameObject oToClone, int iSize) : base(oToClone, iSize){}
	/// <summary>
	/// Every element gets the same z limit, which Setup uses when it places the label.
	/// </summary>
	public ComboPool(GameObject oToClone, int iSize, bool bSetActive, float zOrig) : base(oToClone, iSize, bSetActive)
	{
		GameObject[] apoElements = Elements;
		for (uint i = 0; i < apoElements.Length; ++i)
			apoElements[i].GetComponent<ComboGUI>().SetZOrig(zOrig);
	}

	public void SetupNextElement(GameObject oEnemy, int iComboCounter)
	{
		// The element is activated before Setup, so its Awake, if not yet run, happens first and
		// the tweens Setup starts run on an active object.
		ComboGUI aux = GetNextElement().GetComponent<ComboGUI>();
	    aux.gameObject.SetActive(true);
        aux.Setup(oEnemy, iComboCounter);
	}

	public void PauseElements()
	{
		GameObject[] apoElements = Elements;
		for (uint i = 0; i < apoElements.Length; ++i)
			apoElements[i].GetComponent<ComboGUI>().PauseMatch();
	}

	public void UnpauseElements()
	{
		GameObject[] apoElements = Elements;
		for (uint i = 0; i < apoElements.Length; ++i)
			apoElements[i].GetComponent<ComboGUI>().UnpauseMatch();
	}

	/// <summary>
	/// ExternalHide runs HideMe on every element, shown or not, which stops its tweens and resets
	/// scale and alpha.
	/// </summary>
	public void HidePool()
	{
		GameObject[] apoElements = Elements;
		for (uint i = 0; i < apoElements.Length; ++i)
			apoElements[i].GetComponent<ComboGUI>().ExternalHide();
	}
}
