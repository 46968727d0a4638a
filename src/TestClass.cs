/*
 * Sets m_iResult to 3, 5 or 0 by comparing the argument with it; Start passes 3 against an initial
 * 0, which gives 3.
 */
using UnityEngine;

public class TestClass : MonoBehaviour 
{
	int m_iResult;
	public int f;
	
	void Start () 
	{
		Execute(3);
	}
	
	void Update () 
	{
	
	}
	
	public void Execute(int f)
	{
		if (f > m_iResult) 
		{
			m_iResult = 3;	
		} 
		else if (f == m_iResult) 
		{
			m_iResult = 5;
		} 
		else 
		{
			m_iResult = 0;	
		}
		
		Debug.Log("a = " + m_iResult + " f = " + f);
	}
}
