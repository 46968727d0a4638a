/*
 * Runs one defensive tower: while it is active and not paused or inhibited, it picks the nearest
 * enemy in range at its shot rate and fires pooled projectiles at it. Awake builds the projectile
 * pool and caches the mesh, timers and base transform. Activate readies the tower for a slot and
 * Deactivate returns it to TowerManager. Upgrades swap crack textures, grow the tower and add to
 * the money spent, and refunds are computed from that money. Inhibition runs as a timed chain:
 * shrink and fade in, hold, pulse, then restore, with m_bInhibited blocking targeting until the
 * chain ends.
 */
using UnityEngine;
using System.Collections.Generic;
using LantaRa;

public class BaseTower : MonoBehaviour 
{
	/// <summary>
	/// Refund is the money spent times this ratio, truncated: 130 spent gives 97.5, returned as 97.
	/// </summary>
	private const float 				mk_fTowerRefundRatio = 0.75f;
	/// <summary>
	/// Shoot takes pool entries in turn, so after 15 shots the index wraps back to the first
	/// projectile.
	/// </summary>
	protected const int					m_ciProjPoolSize = 15;
	/// <summary>
	/// Pi radians, so in UpdatePulseColor a ratio running from 0 to 1 covers one half sine arc.
	/// </summary>
	private const float					m_kfDegreeSinPulse = 180.0f * Mathf.Deg2Rad;
	/// <summary>
	/// Clip played by Destroy; its length also sets how long the destroy timer waits before
	/// FinishDestroyAnim.
	/// </summary>
	private const string				m_ksTowerDestroyed = "Destroyed";
	
	private const string 				m_ksBlood = "CFXM_Blood";
	private const string 				m_ksCircles = "Circles";
	private const string 				m_ksFoam = "Foam";
	
	public TowerXMLManager.eTowerType 	eTowerType;
	
	[SerializeField] 
	private float 						m_fInhibitAnimTime = 0.5f;
	
	[SerializeField] 
	private float 						m_fScalePercInhibition = 0.75f;
	
	[SerializeField] 
	private int 						m_iPulseBeforeInhibitionEnd = 3;
	
	[SerializeField] 
	private float 						m_fTimePercOfPulse = 0.3f;
	
	public string		m_sProjectilePrefab;
	
	[SerializeField] 
	private GameObject					m_oCrackImage = null;

	[SerializeField] 
	private GameObject					m_oCrackImageRear = null;
	
	[SerializeField] 
	private GameObject					m_oInhibitDome = null;
	
	[SerializeField] 
	private GameObject					m_oTowerMesh = null;

	/// <summary>
	/// Supplied by Activate and indexed by upgrade + 1, so entry 0 is the unupgraded tower.
	/// </summary>
	private Texture[]					m_aoCrackTexturesFront = null;
	
	[SerializeField]
	private Texture[]					m_aoW2CrackInhibitTexturesFront = null;
	private Texture[] 					m_aoCrackTexturesRear = null;
	
	[SerializeField] 
	private float[]						m_afUpgradeTowerScale = null;

	private Slot 						m_oMySlot;

	/// <summary>
	/// -1 means no upgrade bought; every per-level array is read at this value plus one.
	/// </summary>
	protected int 						m_iCurrentUpgrade = -1;
	
	protected float						m_fDefenceDistance = 0.0f;
	/// <summary>
	/// Shots per second; ComputeTargetAttack waits 1 / frequency seconds between target searches.
	/// </summary>
	protected float						m_fShootFrequency = 3.0f;
	protected float						m_fProjectileSpeed = 0.0f;
	protected int						m_iCurrentProjectile = 0;

	/// <summary>
	/// Fixed pool filled in Awake; the list below holds only the projectiles in flight, and
	/// ProjectileStopped removes them from it.
	/// </summary>
	protected List<Projectile>			m_aoProjectiles = new List<Projectile>();
	protected List<Projectile>			m_aoActiveProjectiles = new List<Projectile>();
	protected BaseEnemy					m_oCurrentTarget = null;

	protected float						m_fTimeSinceLastShoot = 0.0f;

	protected RandomUtils				m_oTowerShotRndUtils = new RandomUtils();

	/// <summary>
	/// While true, ComputeTargetAttack searches every frame and ignores the shot interval.
	/// </summary>
	protected bool						m_bNoEnemiesInAreaLastFrame = true;//All optimizations

	/// <summary>
	/// Starts at the creation cost and grows with each upgrade; it is the base for GetMoneyRefund.
	/// </summary>
	private float 						m_fMoneySpentOnTower;

	private InMatchStore				m_oInMatchStore = null;
	
	// INHIBIT STUFF
	private bool						m_bInhibited = false;
	private float						m_fInhibitTime = 0.0f;

	private float 						m_fTimeBetweenPulse;
	private int 						m_iNumPulse;

	/// <summary>
	/// Mesh scale taken before the first shrink; StopInhibition restores it.
	/// </summary>
	private Vector3 					m_v3LocalOriginalScale;	

	private TimerUtils					m_oInhibitTimer;
	private GameObject 				    m_oMesh;

	protected bool						m_bIsPaused;
	protected bool						m_bIsActive;
	protected bool						m_bIsPausedForPowerUp;

	private bool 						m_bTemporaryUpgraded;

	protected Vector3 					m_vBaseScale;
	protected Vector3 					m_vMeshBaseScale;

	protected Quaternion				m_qBaseRotation;

	protected AnimationManager			m_oAnimManager;

	[SerializeField] 
	protected string  					m_sShotAnimName = string.Empty;

	//Destroyer Boss
	private TowerNewSelectionGUI 		m_oTowerSelection;
	private TimerUtils					m_oTowerDestroyTimer;
	private int 						m_iSFXDestroyed = -1;

	//Audio
	[SerializeField] 
	private AudioSource 				m_oTowerAudioSource = null;
	/// <summary>A paused source reports it is not playing, so the pause is remembered here.</summary>
	private bool						m_bTowerAudioPaused = false;
	
	[SerializeField] 
	protected AudioClip [] 				ma_sndTowerShot;

	[SerializeField] 
	protected AudioClip 				m_sndTowerUpgrade;

	[SerializeField] 
	protected AudioClip 				m_sndTowerUpgradeSignal;

	[SerializeField] 
	private GameObject 					m_oTowerBase;

	/// <summary>
	/// Fetched from StoreManager on first use and kept afterwards.
	/// </summary>
	private InMatchStore oInMatchStore
	{
		get 
		{ 
			if (m_oInMatchStore == null)
			{
				m_oInMatchStore = StoreManager.Instance.m_oInMatchStore;
			}
			return m_oInMatchStore; 
		}
	}

	public Slot TowerSlot
	{
		get 
		{ 
			return m_oMySlot; 
		}
		set 
		{ 
			m_oMySlot = value; 
		}
	}

	public int CurrentUpgrade
	{
		get 
		{ 
			return m_iCurrentUpgrade; 
		}
	}

	/// <summary>
	/// Uses the serialized source if set, else an existing AudioSource on this object, else adds
	/// one.
	/// </summary>
	protected AudioSource oTowerAudioSource
	{
		get 
		{ 
			if (m_oTowerAudioSource == null)
			{
				m_oTowerAudioSource = gameObject.GetComponent<AudioSource>();
				if (m_oTowerAudioSource == null)
				{ 
					m_oTowerAudioSource = gameObject.AddComponent<AudioSource>(); 
				}
			}
			return m_oTowerAudioSource;
		}
	}
		
	/// <summary>
	/// The tower mesh is the parent of the child AnimationManager, so a prefab without that child
	/// fails here. The base scale and rotation taken here are what Activate restores.
	/// </summary>
	public virtual void Awake()
	{
		FillProjectilesList();
		m_oAnimManager = gameObject.GetComponentInChildren<AnimationManager>();
		m_oMesh = m_oAnimManager.gameObject.transform.parent.gameObject;

		m_oTowerShotRndUtils.SetRandomArray(ma_sndTowerShot.Length);
		m_iCurrentUpgrade = -1;
		
		m_vBaseScale = transform.localScale;
		m_qBaseRotation = transform.rotation;
		m_vMeshBaseScale = m_oMesh.transform.localScale;

		m_oInhibitTimer = gameObject.AddComponent<TimerUtils>();
		m_oTowerDestroyTimer = gameObject.AddComponent<TimerUtils> ();

		// If the game GUI is not found, the selection stays null, and Destroy uses it.
		GameObject oGameGUI = GameObject.Find("SGUI_Game");

		if (oGameGUI != null)
		{
			m_oTowerSelection = oGameGUI.GetComponent<TowerNewSelectionGUI>();
		}
	}

	/// <summary>
	/// Freeze and tactical power-ups pause every tower, while centrifuge pauses only towers on
	/// circle 2. All three unpause when they finish. OnDisable removes the same six handlers.
	/// </summary>
	public void OnEnable()
	{
		Singleton<PowerUpManager>.Instance.RegisterLaunched(PowerUpXMLManager.ePowerUpType.FREEZE_TOWER, PauseForPowerUp);
		Singleton<PowerUpManager>.Instance.RegisterLaunched(PowerUpXMLManager.ePowerUpType.TACTICAL, PauseForPowerUp);
		Singleton<PowerUpManager>.Instance.RegisterLaunched(PowerUpXMLManager.ePowerUpType.CENTRIFUGE, PauseForPowerUpCentrifuge);
		Singleton<PowerUpManager>.Instance.RegisterLaunchFinished(PowerUpXMLManager.ePowerUpType.FREEZE_TOWER, UnpauseForPowerUp);
		Singleton<PowerUpManager>.Instance.RegisterLaunchFinished(PowerUpXMLManager.ePowerUpType.TACTICAL, UnpauseForPowerUp);
		Singleton<PowerUpManager>.Instance.RegisterLaunchFinished(PowerUpXMLManager.ePowerUpType.CENTRIFUGE, UnpauseForPowerUp);
	}
	
	public void OnDisable()
	{
		// The check avoids calling a power-up manager that is not available.
		if (Singleton<PowerUpManager>.IsAvailable)
		{
			Singleton<PowerUpManager>.Instance.DeregisterLaunched(PowerUpXMLManager.ePowerUpType.FREEZE_TOWER, PauseForPowerUp);
			Singleton<PowerUpManager>.Instance.DeregisterLaunched(PowerUpXMLManager.ePowerUpType.CENTRIFUGE, PauseForPowerUpCentrifuge);
			Singleton<PowerUpManager>.Instance.DeregisterLaunched(PowerUpXMLManager.ePowerUpType.TACTICAL, PauseForPowerUp);
			Singleton<PowerUpManager>.Instance.DeregisterLaunchFinished(PowerUpXMLManager.ePowerUpType.FREEZE_TOWER, UnpauseForPowerUp);
			Singleton<PowerUpManager>.Instance.DeregisterLaunchFinished(PowerUpXMLManager.ePowerUpType.CENTRIFUGE, UnpauseForPowerUp);
			Singleton<PowerUpManager>.Instance.DeregisterLaunchFinished(PowerUpXMLManager.ePowerUpType.TACTICAL, UnpauseForPowerUp);
		}

		m_aoCrackTexturesFront = null;
		m_aoCrackTexturesRear = null;
	}

	public void OnDestroy()
	{
		m_aoCrackTexturesFront = null;
		m_aoCrackTexturesRear = null;
	}

	// Update is called once per frame
	public virtual void Update () 
	{
		// Targeting needs the tower active and none of the three pause states or inhibition set.
		if (m_bIsActive && !m_bIsPaused && !m_bIsPausedForPowerUp && !m_bInhibited)
		{
			ComputeTargetAttack();
		}

		if (m_bIsActive)
		{
            // The stored world rotation is written back every active frame, so rotating parents do
            // not turn the tower.
            transform.rotation = m_qBaseRotation;
		}
	}

	/// <summary>
	/// Runs only when the mesh has a legacy Animation component. It closes the selection GUI if
	/// that GUI shows this slot and blocks tower creation and upgrades. It plays the destroy clip,
	/// and FinishDestroyAnim runs once the clip's length has passed.
	/// </summary>
	public void Destroy()
	{
		if (m_oMesh.animation != null)
		{
			if ( m_oTowerSelection.IsActive() && m_oTowerSelection.IsCurrentHitSlot( m_oMySlot ) )
			{
				m_oTowerSelection.DiscardTowerSelection();
			}
			m_iSFXDestroyed = Singleton<SFXManager>.Instance.Play( SFXEnum.DESTROYERBOSS_TOWERDESTROYED, gameObject.transform .position, false );
			TowerManager.Instance.DeactivateCreationAndUpgradeTower();

			m_oMesh.animation.Play(m_ksTowerDestroyed);
			m_oTowerDestroyTimer.Start (m_oMesh.animation.GetClip(m_ksTowerDestroyed).length, FinishDestroyAnim);
		}
	}
	
	/// <summary>
	/// Depth-first search that checks obj itself, then its children in order. It returns the first
	/// object with the name, or null.
	/// </summary>
	private GameObject FindChildCalled(string sChildName, GameObject obj)
	{
		GameObject oReturn = null;

		if (obj.name.Equals(sChildName))
		{
			oReturn = obj;
		}
		else if (obj.transform.childCount > 0)
		{
			int  i = 0;
			while(i < obj.transform.childCount && oReturn == null)
			{
				oReturn = FindChildCalled(sChildName, obj.transform.GetChild( i ).gameObject);

				i++;
			}	
		}

		return oReturn;
	}

	/// <summary>
	/// Undoes the block set in Destroy, frees and shows the slot, then removes the tower.
	/// </summary>
	private void FinishDestroyAnim()
	{
		TowerManager.Instance.ActivateCreationAndUpgradeTower ();
		m_oMySlot.Reset ();
		m_oMySlot.Show ();
		Deactivate ();
	}

	public virtual void Deactivate ()
	{
		Deactivate (true);
	}

	/// <summary>
	/// Clears every state flag and can stop each pooled projectile. It removes the money handler
	/// added in Activate and parks the tower at the origin of TowerManager. Both timers and any
	/// tweens are dropped, so no inhibit or destroy callback fires after the object is switched
	/// off.
	/// </summary>
	public virtual void Deactivate (bool bStopProjectile)
	{
		m_bIsPaused = false;
		m_bIsActive = false;
		m_bIsPausedForPowerUp = false;
		m_bTemporaryUpgraded = false;

		if (bStopProjectile)
		{
			for (int i = 0; i < m_aoProjectiles.Count; i++)
			{
				m_aoProjectiles[i].Stop ();
			}
		}

		oInMatchStore.OnMoneyEarned -= OnMoneyEarned;
		transform.parent = TowerManager.Instance.gameObject.transform;
		transform.localPosition = Vector3.zero;

		m_oInhibitTimer.Discard ();
		m_oTowerDestroyTimer.Discard ();
		iTween.Stop (m_oMesh);

		TowerManager.Instance.TowerDeleted (this);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Called when a projectile ends, so only projectiles still in flight stay in the active list.
	/// </summary>
	public void ProjectileStopped(Projectile oProj)
	{
		if (m_aoActiveProjectiles.Contains(oProj))
		{
			m_aoActiveProjectiles.Remove(oProj);
		}
	}

	/// <summary>
	/// Only projectiles active in the hierarchy are paused, and the animation is paused only for
	/// towers with a shot animation.
	/// </summary>
	public virtual void Pause()
	{
		m_bIsPaused = true;
		for (int i = 0; i < m_aoProjectiles.Count; i++)
		{
			if (m_aoProjectiles[i].gameObject.activeInHierarchy)
			{
				m_aoProjectiles[i].Pause();
			}

		}

		m_oInhibitTimer.Pause();
		m_oTowerDestroyTimer.Pause ();


		if(m_sShotAnimName != string.Empty && m_oAnimManager != null)
		{
			m_oAnimManager.PauseAnim();
		}

		if(oTowerAudioSource.isPlaying)
		{
			oTowerAudioSource.Pause();
			m_bTowerAudioPaused = true;
		}
		
		iTween.Pause(m_oMesh);
	}
	
	public virtual void UnPause()
	{
		m_bIsPaused = false;
		for (int i = 0; i < m_aoProjectiles.Count; i++)
		{
			if (m_aoProjectiles[i].gameObject.activeInHierarchy)
			{
				m_aoProjectiles[i].UnPause();
			}
		}

		m_oInhibitTimer.UnPause();
		m_oTowerDestroyTimer.UnPause ();

		if(m_sShotAnimName != string.Empty && m_oAnimManager != null)
		{
			m_oAnimManager.UnPauseAnim();
		}

		if(m_bTowerAudioPaused)
		{
			m_bTowerAudioPaused = false;
			// The position read before Play is written back after it, so playback goes on from
			// where it was paused.
			float fTime = oTowerAudioSource.time;
			oTowerAudioSource.Play();
			oTowerAudioSource.time = fTime;
		}

		iTween.Resume (m_oMesh);
	}
	
	/// <summary>
	/// Works like Pause, but each projectile gets its circle-rotation variant. Both paths share
	/// m_bIsPaused, so either unpause clears it.
	/// </summary>
	public virtual void PauseForCircleRot()
	{
		m_bIsPaused = true;
		for (int i = 0; i < m_aoProjectiles.Count; i++)
		{
			if (m_aoProjectiles[i].gameObject.activeInHierarchy)
			{
				m_aoProjectiles[i].PauseForCircleRot();
			}
		}
		
		m_oInhibitTimer.Pause();
		m_oTowerDestroyTimer.Pause();
		
		if(m_sShotAnimName != string.Empty && m_oAnimManager != null)
		{
			m_oAnimManager.PauseAnim();
		}
		
		if(oTowerAudioSource.isPlaying)
		{
			oTowerAudioSource.Pause();
			m_bTowerAudioPaused = true;
		}
		
		iTween.Pause(m_oMesh);
	}
	
	public virtual void UnPauseForCircleRot()
	{
		m_bIsPaused = false;
		for (int i = 0; i < m_aoProjectiles.Count; i++)
		{
			if (m_aoProjectiles[i].gameObject.activeInHierarchy)
			{
				m_aoProjectiles[i].UnPauseForCircleRot();
			}
		}
		
		m_oInhibitTimer.UnPause();
		m_oTowerDestroyTimer.UnPause ();
		
		if(m_sShotAnimName != string.Empty && m_oAnimManager != null)
		{
			m_oAnimManager.UnPauseAnim();
		}
		
		if(m_bTowerAudioPaused)
		{
			m_bTowerAudioPaused = false;
			float fTime = oTowerAudioSource.time;
			oTowerAudioSource.Play();
			oTowerAudioSource.time = fTime;
		}
		
		iTween.Resume (m_oMesh);
	}

	public bool IsActive()
	{
		return m_bIsActive;
	}

	/// <summary>
	/// Resets the tower to level -1 with the creation cost as money spent. The rear crack object is
	/// shown only when rear textures exist. Range, shot rate and projectile speed are then loaded
	/// for this tower type.
	/// </summary>
	public virtual void Activate(Texture[] aoCrackTexturesFront, Texture[] aoCrackTexturesRear)
	{
		m_bIsActive = true;
		m_bTemporaryUpgraded = false;
		m_bInhibited = false;
		m_oInhibitDome.SetActive(false);

		m_iCurrentUpgrade = -1;

		m_fMoneySpentOnTower = TowerManager.Instance.GetCreationTowerCost((int)eTowerType);

		m_aoActiveProjectiles.Clear();

		m_aoCrackTexturesFront = aoCrackTexturesFront;
		m_aoCrackTexturesRear = aoCrackTexturesRear;
		
		m_oCrackImageRear.SetActive( m_aoCrackTexturesRear.Length > 0 );

		m_fDefenceDistance = TowerManager.Instance.GetDefenceDistance((int)eTowerType, m_iCurrentUpgrade);
		m_fShootFrequency = TowerManager.Instance.GetShotFrequency((int)eTowerType);
		m_fProjectileSpeed = TowerManager.Instance.GetProjectileSpeed((int)eTowerType);
	
		transform.localScale = m_vBaseScale;
		transform.rotation = m_qBaseRotation;
		
		m_oMesh.transform.localScale = m_vMeshBaseScale;

		// Detached while moving so the shift is in world space. The tower moves by half its z
		// offset from its base: tower z 2 and base z 0 give a new z of 3.
		Transform oParent = transform.parent;
		transform.parent = null;
		Vector3 v3 = transform.position - m_oTowerBase.transform.position;
		Vector3 v3Temp = transform.position;
		v3Temp.z += v3.z / 2.0f;
		transform.position = v3Temp;
		transform.parent = oParent;
		
		InternalMoneyEarned(false);
		oInMatchStore.OnMoneyEarned += OnMoneyEarned;

		if(m_oAnimManager != null)
		{
			// Names the animation by level number, so level -1 uses the shot name followed by 1.
			m_oAnimManager.PlayAnimationOnPoseFrame(m_sShotAnimName + (CurrentUpgrade + 1));
		}
		m_oCrackImage.renderer.material.mainTexture = m_aoCrackTexturesFront[m_iCurrentUpgrade + 1];
	
		if (m_iCurrentUpgrade + 1 < m_aoCrackTexturesRear.Length)
		{
			m_oCrackImageRear.renderer.material.mainTexture = m_aoCrackTexturesRear[m_iCurrentUpgrade + 1];
		}

		// A tower placed during a tactical pause starts paused.
		if (GameManager.Instance.IsInTacticalPause())
		{
			Pause();
		}
	}
	
	/// <summary>
	/// The level is raised before InternalUpgrade, which reads it. OnMoneyEarned then checks
	/// whether the following upgrade is affordable.
	/// </summary>
	public virtual void Upgrade(int iCost)
	{
		m_iCurrentUpgrade ++;
		InternalUpgrade();

		m_fMoneySpentOnTower += iCost;
		OnMoneyEarned();
	}

	/// <summary>
	/// Needs a parent Circle carrying a SlotsManager. The dome texture changes only while the dome
	/// is shown, which is during inhibition.
	/// </summary>
	protected virtual void InternalUpgrade()
	{
		m_fDefenceDistance = TowerManager.Instance.GetDefenceDistance((int)eTowerType, m_iCurrentUpgrade);

		m_oAnimManager.PlayAnimationOnPoseFrame(m_sShotAnimName + (CurrentUpgrade + 1));

		if (m_oInhibitDome.activeInHierarchy)
		{
			m_oInhibitDome.renderer.material.mainTexture = m_aoW2CrackInhibitTexturesFront[m_iCurrentUpgrade + 1];
		}

		m_oCrackImage.renderer.material.mainTexture = m_aoCrackTexturesFront[m_iCurrentUpgrade + 1];
	
		if (m_iCurrentUpgrade + 1 < m_aoCrackTexturesRear.Length)
		{
			m_oCrackImageRear.renderer.material.mainTexture = m_aoCrackTexturesRear[m_iCurrentUpgrade + 1];
		}

		if (m_iCurrentUpgrade > 0 && m_iCurrentUpgrade + 1 < m_afUpgradeTowerScale.Length)
		{
			// Scale grows from the current scale: 1 times 1.1 gives 1.1, then a later 1.2 gives
			// 1.32.
			Vector3 scale = transform.localScale * m_afUpgradeTowerScale[m_iCurrentUpgrade+1];//To increment the current scale
			transform.localScale = scale;
		}
		
		Singleton<SoundManager>.Instance.PlaySoundOneShot(m_sndTowerUpgrade);

		GetParentCircle().gameObject.GetComponent<SlotsManager>().TowerHasUpgraded();
	}

	/// <summary>
	/// Timeline for T = 10, anim 0.5, share 0.3, 3 pulses. Shrink and fade in take 0.5 s, the hold
	/// lasts 10 - 1 - 3 = 6 s, three pulses of 1 s follow, and the restore takes 0.5 s, for 10 s in
	/// all.
	/// </summary>
	public void Inhibit(float fTime)
	{
		m_fInhibitTime = fTime;

		if (m_fInhibitTime - 2.0f * m_fInhibitAnimTime <= 0.0f)
		{
			Debug.LogError("Double of inhibit anim time for fade in/out and scale is greater than inhibit time!!!");
		}

		bool bWasInhibited = m_bInhibited;
		m_bInhibited = true;
		m_oInhibitTimer.Start(m_fInhibitAnimTime, FinishInhibitionAnim, true);

		// The scale is captured before the shrink starts, and StopInhibition restores it. A tower
		// inhibited again keeps the scale from before the first shrink.
		if (!bWasInhibited)
			m_v3LocalOriginalScale = m_oMesh.transform.localScale;

		m_fTimeBetweenPulse = m_fTimePercOfPulse * m_fInhibitTime / m_iPulseBeforeInhibitionEnd;
		m_iNumPulse = 0;

		// Stops a running pulse or restore so it cannot fight the new shrink.
		iTween.Stop(m_oMesh);
		iTween.ScaleTo(m_oMesh, iTween.Hash("scale", m_v3LocalOriginalScale * m_fScalePercInhibition, "time", m_fInhibitAnimTime, "easetype", iTween.EaseType.easeOutBounce));

		m_oInhibitDome.SetActive(true);
		m_oInhibitDome.renderer.material.mainTexture = m_aoW2CrackInhibitTexturesFront[CurrentUpgrade + 1];
		m_oInhibitDome.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		// The tween runs on the mesh but calls UpdateColor on this object, raising the dome alpha
		// from 0 to 1.
		iTween.ValueTo(m_oMesh, iTween.Hash("from", 0.0f, "to", 1.0f, "time", m_fInhibitAnimTime, "onupdate", "UpdateColor", "onupdatetarget", gameObject));
	}

	private void FinishInhibitionAnim()
	{
		// Hold time is the whole inhibit time minus both animation steps and all pulses; with the
		// numbers above that is 6 s.
		m_oInhibitTimer.Start(m_fInhibitTime - 2.0f * m_fInhibitAnimTime - m_fTimeBetweenPulse * m_iPulseBeforeInhibitionEnd, Pulse, true);
	}

	/// <summary>
	/// Each pulse tween calls Pulse again on completion, so the chain runs itself. After
	/// m_iPulseBeforeInhibitionEnd pulses, the count set back to 0 in Inhibit, the restore starts.
	/// </summary>
	private void Pulse()
	{
		if (m_iNumPulse < m_iPulseBeforeInhibitionEnd)
		{
			iTween.Stop(m_oMesh);
			iTween.ValueTo(m_oMesh, iTween.Hash("from", 1.0f, "to", 0.0f, "time", m_fTimeBetweenPulse, "onupdate", "UpdatePulseColor", "onupdatetarget", gameObject, "oncomplete", "Pulse", "oncompletetarget", gameObject));
			m_iNumPulse ++;
		}
		else
		{
			StartOutOfInhibitionAnim();
		}
	}

	private void StartOutOfInhibitionAnim()
	{
		iTween.Stop(m_oMesh);
		iTween.ScaleTo(m_oMesh, iTween.Hash("scale", m_v3LocalOriginalScale, "time", m_fInhibitAnimTime, "easetype", iTween.EaseType.easeOutBounce));
		iTween.ValueTo(m_oMesh, iTween.Hash("from", 1.0f, "to", 0.0f, "time", m_fInhibitAnimTime, "onupdate", "UpdateColor", "onupdatetarget", gameObject));
		m_oInhibitTimer.Start(m_fInhibitAnimTime, StopInhibition, true);
	}
	
	/// <summary>
	/// Snaps the exact scale and hides the dome after the tweens end. Clearing m_bInhibited lets
	/// Update resume targeting.
	/// </summary>
	private void StopInhibition()
	{
		iTween.Stop(m_oMesh);
		m_oMesh.transform.localScale = m_v3LocalOriginalScale;
		m_oInhibitDome.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		m_oInhibitDome.SetActive(false);
		m_bInhibited = false;
	}

	private void UpdateColor(float fAlpha)
	{
		m_oInhibitDome.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, fAlpha);
	}
	
	private void UpdatePulseColor(float fRatio)
	{
		// Alpha is |sin(pi r) - 1|, which is 1 - sin(pi r): r = 1 gives 1, r = 0.5 gives 0, r = 0
		// gives 1. The dome fades out and back once per pulse.
		float fAlpha = Mathf.Abs(Mathf.Sin(m_kfDegreeSinPulse * fRatio) - 1.0f);
		m_oInhibitDome.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, fAlpha);
	}

	/// <summary>
	/// Walks up the ancestors to the nearest Circle, logging an error and returning null when there
	/// is none.
	/// </summary>
	public Circle GetParentCircle()
	{
		Transform oParent = transform.parent;

		while(oParent != null)
		{
			Circle oCircle = oParent.gameObject.GetComponent<Circle>();

			if (oCircle != null)
			{
				return oCircle;
			}

			oParent = oParent.transform.parent;
		}

		Debug.LogError("No parent circle found");

		return null;
	}

	/// <summary>
	/// Sets the level directly and applies one InternalUpgrade step. Money spent is rebuilt from
	/// upgrade costs 0 through the level, without the creation cost: level 1 with costs 50 and 80
	/// gives 130.
	/// </summary>
	public void ForceUpgrade(int iUpgrade)
	{
		m_iCurrentUpgrade = iUpgrade;
		
		InternalUpgrade();

		m_fMoneySpentOnTower = 0;
		for (int i = 0; i < m_iCurrentUpgrade+1; i++)
		{
			m_fMoneySpentOnTower += TowerManager.Instance.GetUpgradeCost((int)eTowerType, i);
		}
		OnMoneyEarned();
	}

	public void TemporaryUpgrade(bool bValue)
	{
		m_bTemporaryUpgraded = bValue;
	}

	public bool IsTemporaryUpgraded()
	{
		return m_bTemporaryUpgraded;
	}

	/// <summary>
	/// Acts only if a next upgrade exists. With 3 upgrades and level 2, 3 &lt; 3 fails and nothing
	/// happens. The signal plays only when asked for and the store can afford the next cost.
	/// </summary>
	private void InternalMoneyEarned(bool bPlaySignalSound)
	{
		if(m_iCurrentUpgrade + 1 < TowerManager.Instance.GetUpgradeCount((int)eTowerType))
		{
			int iCost = TowerManager.Instance.GetUpgradeCost((int)eTowerType, m_iCurrentUpgrade + 1);

			if (bPlaySignalSound && oInMatchStore.CanBuyUpgrade(iCost))
			{
				TowerManager.Instance.PlayUpgradeAudio(m_sndTowerUpgradeSignal);
			}
		}		
	}

	public void OnMoneyEarned()
	{
		InternalMoneyEarned(true);
	}

	public int GetMoneyRefund()
	{
		return (int)(m_fMoneySpentOnTower * mk_fTowerRefundRatio);
	}

	public List<Projectile> GetActiveProjectiles()
	{
		return m_aoActiveProjectiles;
	}

	public float GetDefenseDistance()
	{
		return m_fDefenceDistance;
	}
	
	/// <summary>
	/// Zapper, laser and radiant towers keep an empty pool. The others load the prefab from Towers/
	/// and get 15 inactive copies parented to the tower.
	/// </summary>
	private void FillProjectilesList()
	{
		if (eTowerType == TowerXMLManager.eTowerType.ZAPPER || eTowerType == TowerXMLManager.eTowerType.LASER || eTowerType == TowerXMLManager.eTowerType.RADIANT)
        {
			return;
        }

		GameObject oProjectilePrefab = (GameObject)Resources.Load("Towers/" + m_sProjectilePrefab);
		for (int i = 0; i < m_ciProjPoolSize; i++)
		{
			GameObject oProj = (GameObject)Instantiate(oProjectilePrefab);
			oProj.transform.parent = transform;
			m_aoProjectiles.Add(oProj.GetComponent<Projectile>());
			m_aoProjectiles[i].gameObject.SetActive(false);
		}
	}

	protected virtual void ComputeTargetAttack()
	{
		m_fTimeSinceLastShoot += Time.deltaTime;

		// A 2 shots per second rate searches every 0.5 s. After a search that found nothing,
		// searching goes on every frame, so a new enemy is shot at once.
		if (m_fTimeSinceLastShoot >=  1.0f / m_fShootFrequency || m_bNoEnemiesInAreaLastFrame)//To optimize and avoid costy raycast if no enemy into the area
		{
			List<BaseEnemy> aoEnemiesInArea = EnemyManager.Instance.GetAllEnemyInRay(transform.position, m_fDefenceDistance);

			m_oCurrentTarget = null;
			float fMinDistance = 1000.0f;
			if (aoEnemiesInArea.Count > 0)
			{
				m_bNoEnemiesInAreaLastFrame = false;
				//Get closer enemy
				m_oCurrentTarget = aoEnemiesInArea[0];
				bool bIsOnGround = true;
				// The four flying types measure distance with false, the rest with true. The enemy
				// with the smallest distance from center becomes the target.
				if(aoEnemiesInArea[0].m_eEnemyType == EnemyManager.eEnemyType.TINYWINGS || aoEnemiesInArea[0].m_eEnemyType == EnemyManager.eEnemyType.ANGRYBIRD 
				   || aoEnemiesInArea[0].m_eEnemyType == EnemyManager.eEnemyType.MOSQUITO  || aoEnemiesInArea[0].m_eEnemyType == EnemyManager.eEnemyType.TIGERMOSQUITO)
				{
					bIsOnGround = false;
				}

				fMinDistance = aoEnemiesInArea[0].EnemyMovement.GetDistanceFromCenter(bIsOnGround, eTowerType);
				for (int i = 1; i < aoEnemiesInArea.Count; i++)
				{
					bIsOnGround = true;
					if(aoEnemiesInArea[i].m_eEnemyType == EnemyManager.eEnemyType.TINYWINGS || aoEnemiesInArea[i].m_eEnemyType == EnemyManager.eEnemyType.ANGRYBIRD 
				   || aoEnemiesInArea[i].m_eEnemyType == EnemyManager.eEnemyType.MOSQUITO || aoEnemiesInArea[i].m_eEnemyType == EnemyManager.eEnemyType.TIGERMOSQUITO)
					{
						bIsOnGround = false;
					}

					if (fMinDistance > aoEnemiesInArea[i].EnemyMovement.GetDistanceFromCenter(bIsOnGround, eTowerType))
					{
						fMinDistance = aoEnemiesInArea[i].EnemyMovement.GetDistanceFromCenter(bIsOnGround, eTowerType);
						m_oCurrentTarget = aoEnemiesInArea[i];
					}
				}
			}
			else
			{
				m_bNoEnemiesInAreaLastFrame = true;
			}

			if (m_oCurrentTarget != null)
			{
				Shoot();
			}
			
			// Reset after every search, even one with no enemy.
			m_fTimeSinceLastShoot = 0.0f;
		}
	}

	protected virtual void Shoot()
	{
		// The chosen projectile joins the active list, then is launched from the tower position
		// before the index moves on.
		m_aoActiveProjectiles.Add(m_aoProjectiles[m_iCurrentProjectile]);
		m_aoProjectiles[m_iCurrentProjectile].gameObject.SetActive(true);
		m_aoProjectiles[m_iCurrentProjectile].ReachTarget(this, m_oCurrentTarget, transform.position, m_fProjectileSpeed);
		m_iCurrentProjectile = (m_iCurrentProjectile + 1) % m_aoProjectiles.Count;

		if (ma_sndTowerShot.Length > 0)
		{
			// A zapper plays its shot sound only when TowerManager allows it. Other towers play
			// one whenever they have clips.
			if (eTowerType != TowerXMLManager.eTowerType.ZAPPER || TowerManager.Instance.CanPlayShootSound())
			{
				// RandomUtils was sized to the clip count in Awake, so the index falls within the
				// clip array.
				int iRnd = m_oTowerShotRndUtils.GetNextRandom();
				Singleton<SoundManager>.Instance.PlaySound(oTowerAudioSource, ma_sndTowerShot[iRnd]);
			}
		}

		if(m_sShotAnimName != string.Empty && m_oAnimManager != null)
		{
			m_oAnimManager.PlayAnimation(m_sShotAnimName + (CurrentUpgrade + 1), true);
		}
	}

	protected void PauseForPowerUp()
	{
		m_bIsPausedForPowerUp = true;
	}
	
	protected void UnpauseForPowerUp()
	{
		m_bIsPausedForPowerUp = false;
	}
	
	/// <summary>
	/// Centrifuge pauses only towers on circle index 2, and any power-up finishing clears the
	/// pause.
	/// </summary>
	protected void PauseForPowerUpCentrifuge()
	{
		Circle oParent = GetParentCircle();
		if (oParent != null && oParent.m_iCircleIndex == 2)
		{
			m_bIsPausedForPowerUp = true;
		}
	}

}
