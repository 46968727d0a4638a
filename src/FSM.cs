/*
 * Runs a string-keyed finite state machine as a MonoBehaviour: subclasses register states with
 * AddState, link them with AddTransition, then pick a start with SetEntryState. Each frame, Update
 * runs the current state's update callback. GoToState moves only along a registered transition,
 * calling the old state's exit, then the transition callback, then the new state's enter, in that
 * order. Bad names and duplicates are logged and ignored rather than thrown.
 */
using UnityEngine;
using System.Collections.Generic;

public class FSM : MonoBehaviour 
{
	public delegate void FSMStateEvent();	
	
	public delegate void FSMTransitionEvent();
	
	/// <summary>
	/// Null until SetEntryState succeeds; GoToState reads it without a null check, so SetEntryState
	/// must be called first.
	/// </summary>
	private FSM_State m_oCurrentState = null;
	
	public class FSM_Transition
	{
		public event FSMTransitionEvent OnTransition;
		
		public FSM_State m_oNextState = null;
		
		public void ExecuteTransition()
		{
			if(OnTransition != null)
				OnTransition();
		}
	}
	
	public class FSM_State
	{
		public event FSMStateEvent OnStateEnter;
		public event FSMStateEvent OnStateUpdate;
		public event FSMStateEvent OnStateExit;
		
		/// <summary>
		/// Keyed by destination state name, so a state holds at most one transition per
		/// destination; the dictionary is created in AddState.
		/// </summary>
		public Dictionary<string, FSM_Transition> m_aoTransition;
		
		public string m_sStateName;
		
		public void AddTransition(string sToState, FSM_State oToState, FSMTransitionEvent oOnTransition)
		{
			if(m_aoTransition.ContainsKey(sToState) == true)
			{
				Debug.LogError("FSM AddTransition Error - Duplicated transition " + sToState);
				return;
			}
	
			FSM_Transition oFSMTransition 	= new FSM_Transition();
			oFSMTransition.m_oNextState 	= oToState;
			// A null oOnTransition leaves the event empty, so ExecuteTransition then does nothing.
			oFSMTransition.OnTransition += oOnTransition;
			
			m_aoTransition.Add(sToState, oFSMTransition);
		}
		
		public void Enter()
		{
			if(OnStateEnter != null)
				OnStateEnter();
		}
	
		public void Exit()
		{
			if(OnStateExit != null)
				OnStateExit();
		}
				
		public void Update()
		{
			if(OnStateUpdate != null)
				OnStateUpdate();
		}
		
	}
	
	private Dictionary<string, FSM_State> m_oaFSMStates 	= new Dictionary<string, FSM_State>();

	protected virtual void Start()
	{
		
	}

	protected virtual void Update () 
	{
		if(m_oCurrentState != null)
			m_oCurrentState.Update();
	}
	
	protected void SetEntryState(string sEntryState)
	{
		if(m_oaFSMStates.ContainsKey(sEntryState) == false)
		{
			Debug.LogError("FSM SetEntryState Error - Missing state " + sEntryState);
			return;
		}
		// Enter runs here without calling Exit on any previous state, so calling this again skips
		// that state's exit callback.
		m_oCurrentState = m_oaFSMStates[sEntryState];
		m_oCurrentState.Enter();
	}
	
	protected void GoToState(string sNextState)
	{
		if(m_oaFSMStates.ContainsKey(sNextState) == false)
		{
			Debug.LogError("FSM GoToState Error - Missing state " + sNextState);
			return;
		}
		
		if(m_oCurrentState.m_aoTransition.ContainsKey(sNextState) == false)
		{
			Debug.LogError(	"FSM GoToState Error - Missing transition from state " +
							m_oCurrentState.m_sStateName +
							" to state " + sNextState);
			return;
		}
		
		// Exit runs before the transition callback and the switch happens only afterwards, so the
		// transition callback still sees the old state as current.
		m_oCurrentState.Exit();
		m_oCurrentState.m_aoTransition[sNextState].ExecuteTransition();
		m_oCurrentState = m_oaFSMStates[sNextState];
		m_oCurrentState.Enter();
	}
	
	protected void AddState(string sStateName, 
							FSMStateEvent oOnEnter = null, 
							FSMStateEvent oOnUpdate = null, 
							FSMStateEvent oOnExit = null)
	{
		if(m_oaFSMStates.ContainsKey(sStateName) == true)
		{
			Debug.LogError("FSM AddState Error - Duplicated state " + sStateName + " added to the same class");
			return;
		}

		FSM_State oNewState = new FSM_State();
		oNewState.OnStateEnter	+= oOnEnter;
		oNewState.OnStateUpdate	+= oOnUpdate;
		oNewState.OnStateExit 	+= oOnExit;
		oNewState.m_aoTransition = new Dictionary<string, FSM_Transition>();
		oNewState.m_sStateName = sStateName;
		m_oaFSMStates.Add(sStateName, oNewState);
	}
	
	protected void AddTransition(string sFromState, 
								string sToState, 
								FSMTransitionEvent oOnTransition = null)
	{
		// Both ends must already exist, so every AddState call must come before the AddTransition
		// calls that use it.
		if(m_oaFSMStates.ContainsKey(sFromState) == false || m_oaFSMStates.ContainsKey(sToState) == false)
		{
			Debug.LogError("FSM AddTransition Error - FromState or ToState doesn't exist");
			return;
		}
		
		m_oaFSMStates[sFromState].AddTransition(sToState, m_oaFSMStates[sToState], oOnTransition); 
	}
	
	protected bool IsInState(string sStateName)
	{
		// An unknown name returns false instead of logging an error.
		if(m_oaFSMStates.ContainsKey(sStateName) 
		&& m_oaFSMStates[sStateName] == m_oCurrentState)
			return true;
		return false;
	}
}
