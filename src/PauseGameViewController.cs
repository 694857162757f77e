/*
 * Pauses and resumes play by setting Time.timeScale to zero and back, enables ModalCollider while
 * paused, and announces each change through the static GamePauseStateChange event. It listens for
 * GameData.LevelComplete, and once the level is done it ignores later pause and resume calls.
 */
using UnityEngine;

public class PauseGameViewController : MonoBehaviour
{
    // DELEGATES
    public delegate void GamePauseStateChangeHandler(bool gamePauseState);

    // EVENTS
    public static event GamePauseStateChangeHandler GamePauseStateChange;

    // PROPERTIES
    public Collider ModalCollider;

    private bool levelComplete = false;
    private bool isPaused;
    /// <summary>
    /// Holds the time scale restored on resume; Start forces it to 1 and captures it here.
    /// </summary>
    private float currentTimeScale = 1;

    public bool IsPaused
    {
        get { return isPaused; }
    }

    /// <summary>
    /// This subscribes to a static event, so OnDisable must remove the handler, or the event keeps
    /// calling this component after it is gone.
    /// </summary>
    public void OnEnable()
    {
        GameData.LevelComplete += HandleGameDataLevelComplete;
    }

    void HandleGameDataLevelComplete(LevelAttributes levelAttributes, float timeComplete)
    {
        levelComplete = true;
    }

    public void OnDisable()
    {
        GameData.LevelComplete -= HandleGameDataLevelComplete;
    }

	// Use this for initialization
	void Start () {
	    Time.timeScale = 1;  
        currentTimeScale = Time.timeScale;
	}

    /// <summary>
    /// Sets ModalCollider to match the current pause state.
    /// </summary>
    void PauseMenuComplete()
    {
        if (isPaused)
        {
            ModalCollider.enabled = true;
        }
        else
        {
            ModalCollider.enabled = false;
        }
        
    }

    public void TogglePauseGame()
    {
        if (isPaused)
        {
            UnPauseGame();
            ModalCollider.enabled = false;
        }
        else
        {
            PauseGame();
            ModalCollider.enabled = true;
        }
    }

    public void PauseGame()
    {
        if (levelComplete)
            return;
        Time.timeScale = 0;
        this.isPaused = true;
        ModalCollider.enabled = true;
        DespatchEvent();
    }

    public void UnPauseGame()
    {
        if (levelComplete)
            return;
        
        Time.timeScale = currentTimeScale;
        this.isPaused = false;
        ModalCollider.enabled = false;
        DespatchEvent();
    }

    private void DespatchEvent()
    {
        if (GamePauseStateChange != null)
            GamePauseStateChange(isPaused);
    }

}
