/*
 * Holds game-wide state in one persistent singleton: sound and music switches stored in
 * PlayerPrefs, the current level's attributes and play counters, and lazily created save,
 * achievement, statistics and scene-transition objects. Setters raise static events so other
 * components can react without holding a reference. OnLevelComplete scores the loaded level into
 * three cogs, records statistics, saves, and then raises LevelComplete. Update handles the Android
 * back button according to the loaded scene.
 */
using UnityEngine;

/// <summary>
/// Game specific data
/// </summary>
public class GameData:MonoBehaviour
{
    // DELEGATES
    public delegate void MusicStateChangeHandler(bool state);
    public delegate void SoundEffectsStateChangeHandler(bool state);
    public delegate void CurrentLevelAttributesChangeHandler(LevelAttributes levelAttributes);
    public delegate void LevelCompleteHandler(LevelAttributes levelAttributes, float timeComplete);

    // EVENTS
    public static event MusicStateChangeHandler MusicStateChange;
    public static event SoundEffectsStateChangeHandler SoundEffectsStateChange;
    public static event CurrentLevelAttributesChangeHandler CurrentLevelAttributesChange;
    public static event LevelCompleteHandler LevelComplete;

    // Properties
    public int startingLevelId = (int)GameLevel.GameLevel_G2_intro_controls_basic;
    
    private static GameData instance = null;
    private bool isSoundOn;
    private bool isMusicOn;
    private LevelAttributes currentlevelAttributes;

    private SaveGame saveGame;
    private AchievementManager achievementManager;
    private StatisticData statistics;

    private bool androidSingleBinary = false;
    private bool androidObbFilesLoaded = false;
    private bool androidDidDownloadObb = false;
    
    private int currentMusicTrack;
    /// <summary>
    /// Play counters start at 1 and are reset or advanced by the CurrentGameLevel setter.
    /// </summary>
    private int currentPlayThroughCount = 1;
    private int currentDeathCount = 1;
    private int currentGameLevel = 1;
    private string currentGameLevelName = string.Empty;

    private string marketingImage = "marketing-texture.png";
    private string gameId = "02";
    private string versionId = "1.1";

    private bool debugLevelMode;
    private SceneTransitionController sceneTransition;

    private LanguageData languageList;

    #region Properties
    public bool AndroidSingleBinary
    {
        get { return androidSingleBinary; }
        set { androidSingleBinary = value; }
    }

    public bool AndroidObbFilesLoaded
    {
        get { return androidObbFilesLoaded; }
        set { androidObbFilesLoaded = value; }
    }

    public bool AndroidDidDownloadObb
    {
        get { return androidDidDownloadObb; }
        set { androidDidDownloadObb = value; }
    }
    
    public int CurrentPlayThroughCount
    {
        get
        {
            return currentPlayThroughCount;

        }
        set
        {
            currentPlayThroughCount = value;
        }

    }


    public int CurrentDeathCount
    {
        get
        {
            return currentDeathCount;

        }
        set
        {
            currentDeathCount = value;
        }

    }

    public int CurrentGameLevel
    {
        get
        {
            return currentGameLevel;

        }
        set
        {
            // Setting the same level again counts a replay: with level 3 current, setting 3 moves
            // the count from 2 to 3, while setting 4 resets it to 1 and deaths to 0.
            if (currentGameLevel == value)
			{
				
				CurrentPlayThroughCount++;
			}
			else {
				CurrentPlayThroughCount = 1;
                CurrentDeathCount = 0;
			}
            currentGameLevel = value;
        }

    }

    public string CurrentGameLevelName
    {
        get
        {
			
            return currentGameLevelName;

        }
        set
        {
			
            currentGameLevelName = value;
        }

    }

	public int CurrentMusicTrack
    {
        get { return currentMusicTrack; }
        set { currentMusicTrack = value;  }
    }


    public string MarketingImage
    {
        get { return marketingImage; }
    }

    public string GameId
    {
        get { return gameId; }
    }

    public string VersionId
    {
        get { return versionId; }
    }

    public bool DebugLevelMode
    {
        get { return debugLevelMode; }
        set { debugLevelMode = value; }
    }

	public SceneTransitionController SceneTransition {
		get {
			// Unity's bool test treats a destroyed component as missing, so a lost reference is
			// looked up again or recreated from the GUI/SceneTransitionNew prefab and kept across
			// scene loads.
			if (!sceneTransition) {
				sceneTransition = FindObjectOfType(typeof(SceneTransitionController)) as SceneTransitionController;
				
				if (!sceneTransition) {
					GameObject transitionObject				= Instantiate(Resources.Load("GUI/SceneTransitionNew")) as GameObject;
					sceneTransition			    = transitionObject.GetComponent<SceneTransitionController>();
					DontDestroyOnLoad(transitionObject);

				}
			}
			
			return sceneTransition;
		}
	}

    #endregion

    #region Instances
    public static GameData Instance
    {
        get
        {
            // Finds an existing GameData first and creates a new persistent GameObject only when
            // none exists, so every caller shares one instance.
            if (!instance)
            {
                instance = FindObjectOfType(typeof(GameData)) as GameData;

                if (!instance)
                {
                    GameObject obj = new GameObject("GameData");
                    instance = obj.AddComponent<GameData>();
                    DontDestroyOnLoad(obj);
                }
            }

            return instance;
        }
    }

    public bool IsSoundOn
    {
        get {
            // The first read seeds a default of true through the setter, which also saves it and
            // raises SoundEffectsStateChange; later reads come from PlayerPrefs each time.
            if (!PlayerPrefs.HasKey("IsSoundOn"))
                IsSoundOn = true;

            isSoundOn = PlayerPrefsX.GetBool("IsSoundOn");
            return isSoundOn; 
        }
        set
        {
            isSoundOn = value;
            PlayerPrefsX.SetBool("IsSoundOn", isSoundOn);
            if(SoundEffectsStateChange != null)
                SoundEffectsStateChange(isSoundOn);
        }
    }

    public bool IsMusicOn
    {
        get {
            // Uses the same first-read default as IsSoundOn, but raises MusicStateChange.
            if (!PlayerPrefs.HasKey("IsMusicOn"))
                IsMusicOn = true;

            isMusicOn = PlayerPrefsX.GetBool("IsMusicOn");
            return isMusicOn; 
        }
        set
        {
            isMusicOn = value;
            PlayerPrefsX.SetBool("IsMusicOn", isMusicOn);
            if (MusicStateChange != null)
                MusicStateChange(isMusicOn);
        }
    }


    public LevelAttributes CurrentLevelAttributes
    {
        get { return currentlevelAttributes; }
        set 
        { 
            currentlevelAttributes = value;
            if (CurrentLevelAttributesChange != null)
                CurrentLevelAttributesChange(value);
        }
    }

    public SaveGame SaveGame
    {
        get {
            // Created on demand as a component on this object, so AchievementManager and
            // Statistics also create it when they read SaveGame.Data.
            if (saveGame == null)
            {
                saveGame                = this.gameObject.AddComponent<SaveGame>();
                saveGame.startingLevelId = this.startingLevelId;
            }
            return saveGame;
        }
    }

    public AchievementManager AchievementManager
    {
        get {
            if (achievementManager == null)
            {
                // Loads the AchievementManager prefab from Resources, keeps it across scene loads,
                // and hands it the saved achievements.
                GameObject go = Instantiate(Resources.Load("AchievementManager")) as GameObject;
                go.name = "AchievementManager";
                DontDestroyOnLoad(go);
                achievementManager = go.GetComponent<AchievementManager>();
                achievementManager.Init(this.SaveGame.Data.achievements);
            }
            return achievementManager; 
        }
    }

    public StatisticData Statistics
    {
        get {
            if (statistics == null)
            {
                // Cached after the first read; it is the statistics object held inside the save
                // data.
                statistics = this.SaveGame.Data.staticsticData;
            }

            return statistics; }
    }

    public LanguageData LanguageList
    {
        get {
            if (languageList == null)
            {
                languageList = new LanguageData();
            }


            return languageList; 
        }
    }
    #endregion

    #region Methods
    public void Save()
    {
        this.SaveGame.Save();
    }

    public void OnLevelComplete(float time)
    {

        if (this.SaveGame != null)
        {
			
            // Level data is looked up by the loaded scene index; a scene with no entry skips
            // scoring and saving but still raises LevelComplete.
            LevelVO levelVO = this.SaveGame.Data.levelData.GetDataForId(Application.loadedLevel);
            if (levelVO != null)
            {
                
                LevelRatingVO levelRating = levelVO.rating;
				
				// Finishing always earns the first cog, which is added both to the saved rating
				// and to this run's cogsCollected.
				levelRating.GetCog(CogVO.Type.didFinish).achieved = true;
                currentlevelAttributes.cogsCollected.Add(CogVO.Type.didFinish);
				
                if (currentlevelAttributes.tokensCollected >= currentlevelAttributes.tokensRequired)
				{
                    levelRating.GetCog(CogVO.Type.didCollect).achieved = true;
                    currentlevelAttributes.cogsCollected.Add(CogVO.Type.didCollect);
                    
				}
                // Par compares whole seconds with some leeway. A time of 30.9 against a parTime of
                // 30.2 gives 30 <= 31 and earns the cog, while 32.0 gives 32 <= 31 and does not.
                if (Mathf.FloorToInt(time) <= Mathf.CeilToInt(currentlevelAttributes.parTime))
				{
                    levelRating.GetCog(CogVO.Type.didParTime).achieved = true;
                    currentlevelAttributes.cogsCollected.Add(CogVO.Type.didParTime);
				}
                // CalculateCogCount reads the stored flags, and this code only ever sets them to
                // true, so a cog earned on an earlier run still counts.
                Statistics.OnLevelComplete(LevelCompleteVO.Create(CalculateCogCount(levelRating), Application.loadedLevel, time, CurrentPlayThroughCount));
                SaveGame.Save();
            }
        }
		if (LevelComplete != null) {
            LevelComplete(currentlevelAttributes, time);
        }

        // Reset to 0, so setting CurrentGameLevel to the same level again starts the next run's
        // count at 1.
        CurrentPlayThroughCount = 0;

	}

    /// <summary>
    /// Applies the same three tests as OnLevelComplete to the current run without writing anything,
    /// and returns 0 to 3; a level with no saved data scores 0.
    /// </summary>
    public int CalculateCogRatingForCurrentLevel(float time)
    {
        int count = 0;
        if (this.SaveGame != null)
        {

            LevelVO levelVO = this.SaveGame.Data.levelData.GetDataForId(Application.loadedLevel);
            if (levelVO != null)
            {

                count++;

                if (currentlevelAttributes.tokensCollected >= currentlevelAttributes.tokensRequired)
                    count++;

                if (Mathf.FloorToInt(time) <= Mathf.CeilToInt(currentlevelAttributes.parTime))
                    count++;


            }
        }
        return count;
    }

    /// <summary>
    /// Counts the achieved flags in the stored rating, giving 0 to 3.
    /// </summary>
    private int CalculateCogCount(LevelRatingVO levelRating)
    {
        int count = 0;
        if (levelRating.GetCog(CogVO.Type.didFinish).achieved)
            count++;
        if (levelRating.GetCog(CogVO.Type.didCollect).achieved)
            count++;

        if (levelRating.GetCog(CogVO.Type.didParTime).achieved)
            count++;
        return count;
    }

    public void Update()
    {
        // On Android, the back key arrives as Escape.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            // The scene index is cast to GameLevel, and its enum name decides the action. In a
            // game level, the pause menu tween and the pause state toggle together, which needs
            // objects named Button Pause and PauseMenu in the scene.
            if(((GameLevel)Application.loadedLevel).ToString().Contains("GameLevel"))
            {
                GameObject pauseButton = GameObject.Find("Button Pause");
                GameObject pauseMenu = GameObject.Find("PauseMenu");
                PauseGameViewController controller = pauseButton.GetComponent<PauseGameViewController>();
                if (controller.IsPaused)
                {
                    pauseMenu.GetComponent<TweenPosition>().Play(false);
                    pauseButton.GetComponent<PauseGameViewController>().UnPauseGame();
                }
                else
                {
                    pauseMenu.GetComponent<TweenPosition>().Play(true);
                    pauseButton.GetComponent<PauseGameViewController>().PauseGame();
                }
            }

            else if (((GameLevel)Application.loadedLevel).ToString().Contains("LevelSelect"))
            {
                // Back from level select quits the app.
                Application.Quit();
            }
            else
            {
                // From any other scene, back returns to level select through the transition.
                GameData.Instance.SceneTransition.LoadScene((int)GameLevel.LevelSelect, "loading");
            }
        }
    }
    #endregion
}
