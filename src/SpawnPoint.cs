using System;
using UnityEngine;

/// <summary>
/// It contains the information about the spawning point, like the associated path, the animation and its visual elements.
/// It is supposed to have the spawning animation, which will start when a wave is created.
/// </summary>
public class SpawnPoint : MonoBehaviour
{	
	private const int m_kiFrequencySFX = 6;
	private const string m_ksNameSFXToChangeColor = "FX_Enemies_Anticipation_Arrow";
	private const string m_ksEnemiesSFXAnim_E_1 = "EnemiesSFXAnim_E_1";
	private const string m_ksEnemiesSFXAnim_E_2 = "EnemiesSFXAnim_E_2";
	private const string m_ksEnemiesSFXAnim_E_3 = "EnemiesSFXAnim_E_3";
	private const string m_ksEnemiesSFXAnim_NE_1 = "EnemiesSFXAnim_NE_1";
	private const string m_ksEnemiesSFXAnim_NE_2 = "EnemiesSFXAnim_NE_2";
	private const string m_ksEnemiesSFXAnim_NE_3 = "EnemiesSFXAnim_NE_3";
	private const string m_ksEnemiesSFXAnim_NNE_1 = "EnemiesSFXAnim_NNE_1";
	private const string m_ksEnemiesSFXAnim_NNE_2 = "EnemiesSFXAnim_NNE_2";
	private const string m_ksEnemiesSFXAnim_NNE_3 = "EnemiesSFXAnim_NNE_3";
	private const string m_ksEnemiesSFXAnim_SE_1 = "EnemiesSFXAnim_SE_1";
	private const string m_ksEnemiesSFXAnim_SE_2 = "EnemiesSFXAnim_SE_2";
	private const string m_ksEnemiesSFXAnim_SE_3 = "EnemiesSFXAnim_SE_3";
	private const string m_ksEnemiesSFXAnim_SSE_1 = "EnemiesSFXAnim_SSE_1";
	private const string m_ksEnemiesSFXAnim_SSE_2 = "EnemiesSFXAnim_SSE_2";
	private const string m_ksEnemiesSFXAnim_SSE_3 = "EnemiesSFXAnim_SSE_3";
	private const string m_ksEnemiesSFXAnim_W_1 = "EnemiesSFXAnim_W_1";
	private const string m_ksEnemiesSFXAnim_W_2 = "EnemiesSFXAnim_W_2";
	private const string m_ksEnemiesSFXAnim_W_3 = "EnemiesSFXAnim_W_3";
	private const string m_ksEnemiesSFXAnim_NW_1 = "EnemiesSFXAnim_NW_1";
	private const string m_ksEnemiesSFXAnim_NW_2 = "EnemiesSFXAnim_NW_2";
	private const string m_ksEnemiesSFXAnim_NW_3 = "EnemiesSFXAnim_NW_3";
	private const string m_ksEnemiesSFXAnim_NNW_1 = "EnemiesSFXAnim_NNW_1";
	private const string m_ksEnemiesSFXAnim_NNW_2 = "EnemiesSFXAnim_NNW_2";
	private const string m_ksEnemiesSFXAnim_NNW_3 = "EnemiesSFXAnim_NNW_3";
	private const string m_ksEnemiesSFXAnim_SW_1 = "EnemiesSFXAnim_SW_1";
	private const string m_ksEnemiesSFXAnim_SW_2 = "EnemiesSFXAnim_SW_2";
	private const string m_ksEnemiesSFXAnim_SW_3 = "EnemiesSFXAnim_SW_3";
	private const string m_ksEnemiesSFXAnim_SSW_1 = "EnemiesSFXAnim_SSW_1";
	private const string m_ksEnemiesSFXAnim_SSW_2 = "EnemiesSFXAnim_SSW_2";
	private const string m_ksEnemiesSFXAnim_SSW_3 = "EnemiesSFXAnim_SSW_3";
	
	//Public atributes.
	public GameObject[] m_aoPath = null; /**< Paths to follow.*/
	
	//Private and protected atributes.
	[SerializeField]
	private int m_iID;/**< It identifies the spawn.*/
	
	[SerializeField]
	private SFXEnum m_eSFX = SFXEnum.NONE; /**< Sound effect to be played.*/
	
	[SerializeField]
	private GameObject m_oAnticipationArrow = null;/**< Anticipation Arrow.*/
	
	private AnticipationArrowPulse m_oAnticipationArrowPulse = null;/**< Anticipation Arrow.*/
	
	private bool m_bAnimationUsed = false; /**< Indicates if the animation is running or not.*/
	
	private string[] m_asEnemiesSFXAnim = new string[3]; /**< Names of the animation clips of the FX.*/
	
	private int m_iActualIndex;
	
	private float m_fBetweenSFX;
	
	//Timers.
	private TimerUtils m_oArrowTimer = null; ///< Timer to control the time that the arrow should florece in its position.
	
	private TimerUtils m_oTimerBetweenFX = null;
	
	//Info of the sound particles.
	private bool m_bActiveFX = false;
	private GameObject m_oSFX = null;
	
	//Methods and functions.
	/**
 	 * Use this for initialization
 	 * */
	private void Start()
	{
		InitializeEffect();
		// Splits the whole warning time into six equal gaps between effect replays; e.g. a 3
		// second warning gives a new effect every 0.5 seconds. SpawnManager must exist before this
		// Start runs.
		m_fBetweenSFX = SpawnManager.Instance.fTimeWarningAnimation / m_kiFrequencySFX;
		//We create the timer object to the spawnpoint.
		m_oArrowTimer = gameObject.AddComponent<TimerUtils>();
		// Two separate timers are needed because the arrow lifetime and the effect cycle are
		// paused, resumed and discarded independently.
		m_oTimerBetweenFX = gameObject.AddComponent<TimerUtils>();
		
		// Registration happens after the timers exist, so the manager can start the animation as
		// soon as it knows this spawn point.
		SpawnManager.Instance.RegisterSpawnPoint(this, m_iID);
		
		if(m_oAnticipationArrow)
		{
			m_oAnticipationArrowPulse = m_oAnticipationArrow.GetComponent<AnticipationArrowPulse>();
		}
	}
	
	/// <summary>
	/// Starts the animation and sets the time to play it.
	/// </summary>
	public void StartSpawnAnimation(float fTimeWarningAnim, bool bResetTimer, bool bWaveWithLeader, bool bMissStep)
	{
		// With a reset, any running warning is torn down first so the check below lets a fresh one
		// start; without it a second call while running is ignored.
		if(bResetTimer)
		{
			StopImmediately();
		}
		if(!m_bAnimationUsed)
		{
			// When this timer ends, StopAnimation ends the warning, discards the effect timer and
			// stops the sounds.
			m_oArrowTimer.Start(fTimeWarningAnim, StopAnimation);
			m_bAnimationUsed = true;
			SpawnManager.Instance.PlayWaveSound(bWaveWithLeader);
			
			if(m_eSFX != SFXEnum.NONE)
			{
				// The cycle starts on a random clip of the three so that spawn points sharing a
				// direction do not play in step.
				m_iActualIndex = UnityEngine.Random.Range(0, m_asEnemiesSFXAnim.Length);
				m_bActiveFX = true;
				PlayEffect(bMissStep);
			}
			
			if(m_oAnticipationArrow)
			{
				m_oAnticipationArrow.SetActive(true);
				m_oAnticipationArrowPulse.Show(bMissStep);				
			}
		}
	}
	
	private void InitializeEffect()
	{
		// Any SFXEnum value not listed here leaves the clip names null, and PlayEffect, PauseSFX
		// and UnpauseSFX would then look up clips by null names.
		switch(m_eSFX)
		{
		case SFXEnum.ENEMIES_ANTICIPATION_NW:
			m_asEnemiesSFXAnim[0] = m_ksEnemiesSFXAnim_NW_1;
			m_asEnemiesSFXAnim[1] = m_ksEnemiesSFXAnim_NW_2;
			m_asEnemiesSFXAnim[2] = m_ksEnemiesSFXAnim_NW_3;
			break;
		case SFXEnum.ENEMIES_ANTICIPATION_NNW:
			m_asEnemiesSFXAnim[0] = m_ksEnemiesSFXAnim_NNW_1;
			m_asEnemiesSFXAnim[1] = m_ksEnemiesSFXAnim_NNW_2;
			m_asEnemiesSFXAnim[2] = m_ksEnemiesSFXAnim_NNW_3;
			break;
		case SFXEnum.ENEMIES_ANTICIPATION_NE:
			m_asEnemiesSFXAnim[0] = m_ksEnemiesSFXAnim_NE_1;
			m_asEnemiesSFXAnim[1] = m_ksEnemiesSFXAnim_NE_2;
			m_asEnemiesSFXAnim[2] = m_ksEnemiesSFXAnim_NE_3;
			break;
		case SFXEnum.ENEMIES_ANTICIPATION_NNE:
			m_asEnemiesSFXAnim[0] = m_ksEnemiesSFXAnim_NNE_1;
			m_asEnemiesSFXAnim[1] = m_ksEnemiesSFXAnim_NNE_2;
			m_asEnemiesSFXAnim[2] = m_ksEnemiesSFXAnim_NNE_3;
			break;
		case SFXEnum.ENEMIES_ANTICIPATION_SW:
			m_asEnemiesSFXAnim[0] = m_ksEnemiesSFXAnim_SW_1;
			m_asEnemiesSFXAnim[1] = m_ksEnemiesSFXAnim_SW_2;
			m_asEnemiesSFXAnim[2] = m_ksEnemiesSFXAnim_SW_3;
			break;
		case SFXEnum.ENEMIES_ANTICIPATION_SSW:
			m_asEnemiesSFXAnim[0] = m_ksEnemiesSFXAnim_SSW_1;
			m_asEnemiesSFXAnim[1] = m_ksEnemiesSFXAnim_SSW_2;
			m_asEnemiesSFXAnim[2] = m_ksEnemiesSFXAnim_SSW_3;
			break;
		case SFXEnum.ENEMIES_ANTICIPATION_SE:
			m_asEnemiesSFXAnim[0] = m_ksEnemiesSFXAnim_SE_1;
			m_asEnemiesSFXAnim[1] = m_ksEnemiesSFXAnim_SE_2;
			m_asEnemiesSFXAnim[2] = m_ksEnemiesSFXAnim_SE_3;
			break;
		case SFXEnum.ENEMIES_ANTICIPATION_SSE:
			m_asEnemiesSFXAnim[0] = m_ksEnemiesSFXAnim_SSE_1;
			m_asEnemiesSFXAnim[1] = m_ksEnemiesSFXAnim_SSE_2;
			m_asEnemiesSFXAnim[2] = m_ksEnemiesSFXAnim_SSE_3;
			break;
		case SFXEnum.ENEMIES_ANTICIPATION_E:
			m_asEnemiesSFXAnim[0] = m_ksEnemiesSFXAnim_E_1;
			m_asEnemiesSFXAnim[1] = m_ksEnemiesSFXAnim_E_2;
			m_asEnemiesSFXAnim[2] = m_ksEnemiesSFXAnim_E_3;
			break;
		case SFXEnum.ENEMIES_ANTICIPATION_W:
			m_asEnemiesSFXAnim[0] = m_ksEnemiesSFXAnim_W_1;
			m_asEnemiesSFXAnim[1] = m_ksEnemiesSFXAnim_W_2;
			m_asEnemiesSFXAnim[2] = m_ksEnemiesSFXAnim_W_3;
			break;
		}
	}
	
	private void PlayEffect(bool bMissStep)
	{
		// Each replay asks the manager for an instance of the sound effect and then recolours and
		// reanimates that instance.
		int iIndex = SFXManager.Instance.Play(m_eSFX, false);
		m_oSFX = SFXManager.Instance.GetSFX(m_eSFX, iIndex);
		
		Color oColor = Color.black;
		if(bMissStep)
		{
			// Purple tint with alpha 126/255, about half transparent, marks the miss-step warning.
			oColor = new Color(117f / 255f, 2f / 255f, 167f / 255f, 126f / 255f); //7502A7
		}
		else
		{
			// Yellow tint with the same alpha is used for a normal warning.
			oColor = new Color(1f, 248f / 255f, 0f, 126f / 255f); //FFF800
		}
		
		for(int i = 0; i < m_oSFX.transform.childCount; i++)
		{
			GameObject oChild = m_oSFX.transform.GetChild(i).gameObject;

			// Only the child with this exact name is recoloured; the other children keep the
			// colours they have.
			if(oChild.name.Equals(m_ksNameSFXToChangeColor))
			{
				ParticleSystem particleSystem = oChild.particleSystem;
				particleSystem.startColor = oColor;
			}
		}
		
		// Picks the clip for this replay and advances the index, wrapping after the last clip, so
		// the clips play in order 0, 1, 2, 0 and so on.
		m_oSFX.animation.clip = m_oSFX.animation.GetClip(m_asEnemiesSFXAnim[m_iActualIndex]);
        m_iActualIndex++;
		
        if (m_iActualIndex == m_asEnemiesSFXAnim.Length)
		{
            m_iActualIndex = 0;
        }
        
        // The effect reschedules itself only while the warning is running; StopAnimation and
        // StopForPause clear this flag, which ends the chain.
        if (m_bAnimationUsed)
		{
			if(bMissStep)
			{
				// Timer callbacks take no arguments, so the miss-step flag is carried by choosing
				// one of two wrapper methods.
				m_oTimerBetweenFX.Start(m_fBetweenSFX, PlayEffectTrueMissStep);				
			}
			else
			{
				m_oTimerBetweenFX.Start(m_fBetweenSFX, PlayEffectFalseMissStep);
			}
        }
	}
	
	private void PlayEffectFalseMissStep()
	{
		PlayEffect(false);
	}
	
	private void PlayEffectTrueMissStep()
	{
		PlayEffect(true);
	}
	
	/// <summary>
	/// Tells if the animation is running or not.
	/// </summary>
	public bool IsAnimationUsed ()
	{
		return(m_bAnimationUsed);
	}
	
	/// <summary>
	/// When the game is paused, the arrows stop.
	/// </summary>
	public void PauseAnimation()
	{
		m_oArrowTimer.Pause();
	}
	
	/// <summary>
	/// Restore if it was played or not.
	/// </summary>
	public void RestoreAnimation()
	{
		m_oArrowTimer.UnPause();
	}
	
	private void StopAnimation()
	{
		StopAnimation(true);
	}
	
	/// <summary>
	/// Stops the animation (the time is out).
	/// </summary>
	/// <param name="bStopSFX">This is to know if the sounds of the arrows are stopped or not.</param>
	private void StopAnimation(bool bStopSFX)
	{
		// Both timers are discarded here so that neither callback can fire after the warning has
		// stopped.
		if(m_oArrowTimer.IsRunning)
		{
			m_oArrowTimer.Discard();
		}
		
		if(m_oTimerBetweenFX.IsRunning)
		{
			m_oTimerBetweenFX.Discard();
		}
		
		m_bAnimationUsed = false;
		m_bActiveFX = false;
		
		// False is passed from StopImmediately, which has already stopped the sounds at once
		// instead of letting them finish.
		if(bStopSFX)
		{
			StopAllSFX(false);
		}
		
		if(m_oAnticipationArrow)
		{
			m_oAnticipationArrow.SetActive(false);
		}
	}
	
	//Para los spawn point hay varios sonidos asociados (objetos SFX), para cada punto de spawning utilizamos los objetos que le pertocan.
	private void StopAllSFX(bool bNow)
	{
		if(m_eSFX == SFXEnum.NONE) //Por algún error de configuración no había sonido en este spawn point.
		{
			return;
		}
		
		// Sounds are unpaused before being stopped, so that instances left paused by PauseSFX are
		// also stopped.
		SFXManager.Instance.UnpauseAll(m_eSFX, bNow);
		SFXManager.Instance.StopAll(m_eSFX, bNow);
	}
	
	public void StopImmediately()
	{
		StopAllSFX(true);
		// Stops the sounds first with bNow true, then clears timers and flags without stopping the
		// sounds a second time.
		StopAnimation(false);
		
		if(m_oAnticipationArrow)
		{
			m_oAnticipationArrow.SetActive(false);
		}
	}
	
	public void PauseSFX(bool bNow)
	{
		if(m_bActiveFX)
		{
			if(m_eSFX == SFXEnum.NONE) //Por algún error de configuración no había sonido en este spawn point.
			{
				return;
			}
			
			SFXManager.Instance.PauseAll(m_eSFX, bNow);
			
			GameObject[] aoAll = SFXManager.Instance.GetAllSFX(m_eSFX);
			
			for(int i = 0; i < aoAll.Length; i++)
			{
				// Setting clip speed to zero freezes the effect animation at its current frame,
				// while the sound pause alone does not halt it.
				aoAll[i].animation[m_asEnemiesSFXAnim[0]].speed = 0f;
				aoAll[i].animation[m_asEnemiesSFXAnim[1]].speed = 0f;
				aoAll[i].animation[m_asEnemiesSFXAnim[2]].speed = 0f;
			}
			
			if(m_oAnticipationArrow)
			{
				m_oAnticipationArrow.SetActive(false);
			}
		}
	}
	
	public void UnpauseSFX(bool bNow)
	{
		if(m_bActiveFX)
		{//Para los spawn point hay varios sonidos asociados (objetos SFX), para cada punto de spawning utilizamos los objetos que le pertocan.
			if(m_eSFX == SFXEnum.NONE) //Por algún error de configuración no había sonido en este spawn point.
			{
				return;
			}
			
			SFXManager.Instance.UnpauseAll(m_eSFX, bNow);
			
			GameObject[] aoAll = SFXManager.Instance.GetAllSFX(m_eSFX);
			
			for(int i = 0; i < aoAll.Length; i++)
			{
				aoAll[i].animation[m_asEnemiesSFXAnim[0]].speed = 1f;
				aoAll[i].animation[m_asEnemiesSFXAnim[1]].speed = 1f;
				aoAll[i].animation[m_asEnemiesSFXAnim[2]].speed = 1f;
			}
			
			if(m_oAnticipationArrow)
			{
				m_oAnticipationArrow.SetActive(true);
				// The pulse is shown again without the miss-step flag here.
				m_oAnticipationArrowPulse.Show();
			}
		}
	}
	
	/// <summary>
	/// Does nothing unless an effect is running. Clearing m_bAnimationUsed keeps a replay started
	/// during the pause from scheduling the next one, and makes IsAnimationUsed report false until
	/// ResumeAfterPause.
	/// </summary>
	public void StopForPause()
	{
		//To avoid update some variables
		if(m_bActiveFX)
		{
			PauseSFX(true);
			m_oArrowTimer.Pause();
			m_oTimerBetweenFX.Pause();
			m_bAnimationUsed = false;
		}
	}
	
	public void ResumeAfterPause()
	{
		if(m_bActiveFX)
		{
			UnpauseSFX(true);
			//Reactivamos la variable que habíamos desactivado al pausar los sonidos.
			m_bAnimationUsed = true;
			// The flag is restored before the timers resume, so the next PlayEffect keeps
			// rescheduling itself.
			m_oTimerBetweenFX.UnPause();
			m_oArrowTimer.UnPause();
		}
	}
	
	/// <summary>
	/// Gets the path.
	/// </summary>
	public GameObject[] GetPath()
	{
		return m_aoPath;
	}
}
