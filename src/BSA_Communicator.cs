using UnityEngine;

/// <summary>
/// Server communication public accessor. 
/// </summary>
public class BSA_Communicator : BSA_BaseCommunicator
{
	/// <summary>
	/// The concrete component the manager adds. All behaviour comes from the base class.
	/// </summary>
	public BSA_Communicator()
	{
		
	}
}
