using UnityEngine;
using LantaRa;

/// <summary>
/// This class is to manage all functions related to EveryPlay, to record the best memorable moments
/// of the current match
/// <remarks>
/// This class is build to work in a Singleton way since it should be unique for all the game, although
/// if the game is being destroyed and create again, this will be handled
/// This is also quite automatic, listening to all the possible game events to start, pause, stop, resume,
/// and reset the record, this last options will happens in case that the player restart the current match or
/// go back to the level menu, this will stop the current recording
/// </remarks>
/// </summary>
public class EveryPlayManager : Singleton<EveryPlayManager>
{
    //	The name of the object
    new protected static string m_sName = "Everyplay";
    private bool m_ThumbPathAvailable = false; //< Indicates if the current thumbnail path is available
    private string m_ThumbPath; //< Holds the thumbnail path
    private sGUIButton m_kReplayButton; //< (Optional) The GUI button to load the thumbnail

	#region Init
    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        if (IsEveryPlayAvailable)
        {
            //	Depending in the platform and device this quality will be used
            if (Everyplay.IsSingleCoreDevice() || Quality.UseHighQuality() == false)
            {
                // Single-core devices, or devices not using high quality, are told to record in
                // low-memory mode.
                Everyplay.SetLowMemoryDevice(true);
            }
            // A low capture rate keeps the recording cost down during play.
            Everyplay.SetTargetFPS(20); //< 20 FPS is more than enough
        }
        else
        {
            Debug.Log("EveryPlayManager - EveryPlay Not Available");
        }
    }
    #endregion

	#region Action Functions
    /// <summary>
    /// Raises the enable event.
    /// </summary>
    void OnEnable()
    {
        //	Subscribe for all possible events from the GameManager and Menu Manager
        if (GameManager.IsAvailable)
        {
            // The restart and back-to-menu events reset the recording, while start, finish, pause
            // and unpause map to the matching recording call; these six lines must stay in step
            // with the removals in OnDisable.
            GameManager.Instance.OnRestartMatch += ResetRecording;
            // MenuManager is reached through the GameManager availability check only, so it is
            // expected to exist whenever GameManager does.
            MenuManager.Instance.OnBackToLevelMenuFromPause += ResetRecording;
            GameManager.Instance.OnMatchStarted += StartRecording;
            GameManager.Instance.OnMatchFinished += StopRecording;
            GameManager.Instance.OnPause += PauseRecording;
            GameManager.Instance.OnUnpause += ResumeRecording;
        }

        //	EveryPlay events and action methods
        Everyplay.ThumbnailReadyAtFilePath += ThumbnailReady;
        // These service events are subscribed even when GameManager is absent, so a thumbnail path
        // can still be recorded.
        Everyplay.ReadyForRecording += ReadyForRecording;
    }

    /// <summary>
    /// Raises the disable event.
    /// </summary>
    protected override void OnDisable()
    {
        //	Unsubscribe from all possible events from the GameManager and Menu Manager
        if (GameManager.IsAvailable)
        {   
            // Removes exactly the handlers added in OnEnable so a destroyed and recreated manager
            // does not leave stale handlers that fire twice.
            GameManager.Instance.OnRestartMatch -= ResetRecording;
            MenuManager.Instance.OnBackToLevelMenuFromPause -= ResetRecording;
            GameManager.Instance.OnMatchStarted -= StartRecording;
            GameManager.Instance.OnMatchFinished -= StopRecording;
            GameManager.Instance.OnPause -= PauseRecording;
            GameManager.Instance.OnUnpause -= ResumeRecording;
        }

        //	EveryPlay events and action methods
        Everyplay.ThumbnailReadyAtFilePath -= ThumbnailReady;
        Everyplay.ReadyForRecording -= ReadyForRecording;
        // Base cleanup runs last, after every handler has been removed.
        base.OnDisable();
    }

    /// <summary>
    /// Resets the recording.
    /// This function will be called when the player restart the match or go back to level menu
    /// </summary>
    public void ResetRecording()
    {
        if (IsEveryPlayAvailable)
        {
            if (Everyplay.IsPaused())
            {
                // Only a paused recording is stopped here; a recording that is running or already
                // stopped is left as it is, so restarting from an active match does not end it
                // through this path.
                Everyplay.StopRecording(); //< This will reset a paused record
            }
        }
    }

    /// <summary>
    /// Raises the Ready for recording event.
    /// </summary>
    /// <param name="bEnabled">If set to <c>true</c> b enabled.</param>
    void ReadyForRecording(bool bEnabled)
    {
        // Re-runs the same device setup as Start once the service reports it can record, so the
        // low-memory flag and target FPS are applied even if Start ran before recording was
        // supported; the bEnabled value is not checked.
        Start();
    }

    /// <summary>
    /// To show the EveryPlayLoader UI that will handle all the information from this recording
    /// </summary>
    public void ShowEveryPlay()
    {
        if (IsEveryPlayAvailable)
        {
            Everyplay.Show();
        }
    }
    
    /// <summary>
    /// To show the last video just recorded
    /// </summary>
	public void PlayLastVideo()
	{
		if (IsEveryPlayAvailable)
		{
			Everyplay.PlayLastRecording();
		}
	}

    /// <summary>
    /// Attempt to get the thumbnail and show into the GUI button
    /// </summary>
    /// <param name="btn">The button where the thumbnail will be shown</param>
    public void ShowThumbnail(sGUIButton btn)
    {
        if (IsEveryPlayAvailable)
        {
            //	Get the path of the thumbnail and try to cache it
            m_kReplayButton = btn;
            if ((m_ThumbPathAvailable == true) &&
                (string.IsNullOrEmpty(m_ThumbPath) == false))
            {
                // The button is stored before the asynchronous load because ThumbnailSuccess
                // writes to m_kReplayButton later; a second call before the load returns makes the
                // first texture go to the newer button.
                Everyplay.LoadThumbnailFromFilePath(m_ThumbPath, ThumbnailSuccess, ThumbnailError);
            }
            else
            {
                Debug.LogWarning("EveryPlay Manager - Thumbnail not ready yet.");
            }
        }
    }
    #endregion

	#region EveryPlay Actions
    /// <summary>
    /// Starts the recording.
    /// This function is called when the current match has started 
    /// </summary>
    void StartRecording()
    {
        // Unlike the public actions, these handlers do not check IsEveryPlayAvailable; they run
        // whenever GameManager raises the event.
        Everyplay.StartRecording();

        //	Add important information to the current recording session, like the level number
        Everyplay.SetMetadata("level", LevelsManager.Instance.GetCurrentLevel());

        //	Clear the information from the last recording
        m_ThumbPathAvailable = false;
        // Cleared together with the flag so ShowThumbnail refuses a thumbnail from the previous
        // match until ThumbnailReady supplies the new path.
        m_ThumbPath = string.Empty;
    }

    /// <summary>
    /// Stops the recording.
    /// This function is to stop the recording of the current match 
    /// </summary>
    void StopRecording()
    {
        Everyplay.StopRecording();
    }

    /// <summary>
    /// Pauses the recording.
    /// </summary>
    void PauseRecording()
    {
        Everyplay.PauseRecording();
    }

    /// <summary>
    /// Resumes the recording
    /// </summary>
	void ResumeRecording()
    {
        Everyplay.ResumeRecording();
    }
    #endregion
    
	#region EveryPlay Events and Actions
    /// <summary>
    /// Thumbnails the ready. This function for the event of the same name, is to know when the thumbnail
    /// is ready to be loaded
    /// </summary>
    /// <param name="sPath">The path of the thumbnail</param>
    void ThumbnailReady(string sPath)
    {
        m_ThumbPathAvailable = true;
        // Stores the path only; the texture is loaded later on request through ShowThumbnail.
        m_ThumbPath = sPath;
    }

    /// <summary>
    /// This function updates the background texture of the GUI button with the thumbnail
    /// </summary>
    /// <param name="texture">The thumbnail retrieved from the EveryPlay Thumbnail path</param>
    void ThumbnailSuccess(Texture2D texture)
    {
        m_kReplayButton.BaseTexture = texture;
    }

    /// <summary>
    /// Thumbnails the error. This is to know when the action to get the thumbnail has failed
    /// </summary>
    /// <param name="error">Error.</param>
    void ThumbnailError(string error)
    {
        Debug.Log("Thumbnail loading failed: " + error);
    }
    #endregion
    
	#region Setter and Getters
	//	Determine if EveryPlay is available
	public bool IsEveryPlayAvailable
	{
		get
        {
            // Both the service and recording must be supported; every public action is skipped
            // otherwise.
            return (Everyplay.IsSupported() && Everyplay.IsRecordingSupported());
        }
	}
    #endregion
}
