/*
 * Logs the count and names of the loaded GameObjects once per press of D or per four-finger touch;
 * a flag holds off repeats until both the key and the touch are released.
 */
using UnityEngine;
using System.Collections.Generic;

public class MemoryDebugger : MonoBehaviour 
{
	#region Member_Vars
	/// <summary>
	/// Stays true after a print until neither D is held nor four touches remain, so one press logs
	/// only once.
	/// </summary>
	bool m_bPrintingObjects = false;
	#endregion
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!m_bPrintingObjects)
		{
			if(Input.touchCount == 4 || Input.GetKeyDown(KeyCode.D)) //D = Debug
			{
				PrintLoadedObject();
				m_bPrintingObjects = true;
			}	
		}
	    else if(Input.touchCount != 4 && (Input.GetKeyUp(KeyCode.D) || !Input.GetKey(KeyCode.D)))
		{
			m_bPrintingObjects = false;
		}
	}

	#region PrintingMethod
	private void PrintLoadedObject()
	{
		List<GameObject> aoObjects = GetAllObjectsInScene();
		Debug.Log("Total Loaded = " + aoObjects.Count);

		string ssObjects = "";
		foreach (GameObject oObject in aoObjects)
		{
			ssObjects +=  "\n Loaded = " + oObject.name;
		}

		Debug.Log(ssObjects);
	}

	private List<GameObject> GetAllObjectsInScene()
	{
		List<GameObject> objectsInScene = new List<GameObject>();

		// Objects with any bit of HideAndDontSave set are skipped, so only the remaining objects
		// are counted and listed.
		foreach (GameObject oObject in Resources.FindObjectsOfTypeAll(typeof(GameObject)) as GameObject[])
		{
			//Skip non-editable and "not-saved" objects
			if ((oObject.hideFlags & HideFlags.HideAndDontSave) != 0)
				continue;

			objectsInScene.Add(oObject);
		}

		return objectsInScene;
	}
	#endregion
}
