using StandIn;
using UnityEngine;
using Xunit;

public class FlowTests : FlowTest
{
    [Fact]
    public void TitleFadesItsSlidesThenAClickGoesOnToTheNextScene()
    {
        Host.LoadScene(0);
        TitleScreenViewController title = FlowScenes.Find<TitleScreenViewController>("Title Screen");
        // One second is enough for the Android OBB loading step to finish and remove its loader
        // object, while the first slide is still fully shown.
        Host.RunSeconds(1f);
        Assert.True(GameData.Instance.AndroidObbFilesLoaded);
        Assert.Null(GameObject.Find("AndroidObbLoader"));
        Assert.Equal("TitleScreen_G2", Application.loadedLevelName);
        Assert.Equal(1f, title.screens[0].alpha);
        Assert.Equal(0f, title.screens[1].alpha);
        // Another 3.5 seconds, 4.5 in all, completes the fade from the first slide to the second
        // and brings the title to full alpha.
        Host.RunSeconds(3.5f);
        Assert.Equal(0f, title.screens[0].alpha);
        Assert.Equal(1f, title.screens[1].alpha);
        Assert.Equal(1f, title.title.alpha);

        // A click creates a SceneTransitionController at once, and the introduction scene must
        // then load within three simulated seconds.
        FlowScenes.Click(title);
        Assert.NotNull(Object.FindObjectOfType<SceneTransitionController>());
        Assert.True(Host.RunUntil(() => Application.loadedLevelName == "GameIntroduction", 3f));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TransitionCoversTheScreenPassesThroughBlankLoadingAndUncovers()
    {
        // The value -1 stands for a BlankLoading scene that was never reached; the callback
        // overwrites it with the overlay alpha when that scene loads, so a later value of 1 shows
        // the screen was fully covered during the blank scene.
        float overlayAtBlank = -1f;
        Host.RegisterScene("BlankLoading", () => overlayAtBlank = Object.FindObjectOfType<SceneTransitionController>().background.alpha);
        Host.LoadScene((int)GameLevel.Achievements);
        SceneTransitionController transition = GameData.Instance.SceneTransition;
        transition.LoadScene((int)GameLevel.GameHelp, "loading");
        // A quarter second in, the cover is mid-fade, so its alpha is checked against a wide range
        // rather than an exact value, and the "loading" message selects the icon_loading sprite.
        Host.RunSeconds(0.25f);
        Assert.InRange(transition.background.alpha, 0.3f, 0.7f);
        Assert.Equal("icon_loading", transition.messageSprite.spriteName);

        Assert.True(Host.RunUntil(() => Application.loadedLevel == (int)GameLevel.GameHelp, 2f));
        Assert.Equal(1f, overlayAtBlank);
        Assert.Equal(1f, transition.background.alpha);
        // Once the target has loaded the overlay is still opaque; it then fades out until the
        // transition object deactivates, leaving alpha at 0.
        Assert.True(Host.RunUntil(() => !transition.gameObject.activeSelf, 3f));
        Assert.Equal(0f, transition.background.alpha);
    }

    /// <summary>
    /// Level items are named with a zero-padded three-digit index, so 1 gives LevelItem-001 and 41
    /// gives LevelItem-041.
    /// </summary>
    static LevelSelectButton Item(int index) { return FlowScenes.Find<LevelSelectButton>("LevelItem-" + index.ToString("000")); }

    [Fact]
    public void LevelSelectShowsLocksAndCogsFromTheSaveAndAClickLoadsAnUnlockedLevel()
    {
        // The save is edited before the scene loads, so the grid must be built from this data: the
        // second level unlocked, and the first with its finish and par-time cogs.
        LevelDataVO levels = GameData.Instance.SaveGame.Data.levelData;
        levels.GetDataForId((int)GameLevel.GameLevel_G2_intro_controls_jump).locked = false;
        levels.GetDataForId((int)GameLevel.GameLevel_G2_intro_controls_basic).rating.GetCog(CogVO.Type.didFinish).achieved = true;
        levels.GetDataForId((int)GameLevel.GameLevel_G2_intro_controls_basic).rating.GetCog(CogVO.Type.didParTime).achieved = true;
        Host.LoadScene((int)GameLevel.LevelSelect);
        Host.Step(2);

        // With 42 levels, seven children of LevelSelect means pages of six; item 41, the last
        // level, must still exist.
        Assert.Equal(7, GameObject.Find("LevelSelect").transform.childCount);
        Assert.NotNull(Item(41));
        // Item 0 reads unlocked, with the finish cog on, the par-time cog on and the loot cog off,
        // matching the save edits above.
        Assert.Equal(new[] { false, true, true, false }, new[] { Item(0).lockedState.isChecked, Item(0).completeCog.isChecked, Item(0).timeCog.isChecked, Item(0).lootCog.isChecked });
        Assert.Equal(new[] { false, false }, new[] { Item(1).lockedState.isChecked, Item(1).completeCog.isChecked });
        Assert.True(Item(2).lockedState.isChecked);

        FlowScenes.Click(Item(1));
        Assert.True(Host.RunUntil(() => FlowScenes.Arrived(GameLevel.GameLevel_G2_intro_controls_jump), 4f));
    }

    [Fact]
    public void LevelSelectGivesTheLastLevelAPageWhenItIsAloneOnIt()
    {
        Host.LoadScene((int)GameLevel.LevelSelect);
        // The page size is changed after loading but before stepping, so the page build uses it,
        // and the last level, alone on its page, must still get one.
        FlowScenes.Find<LevelSelectViewController>("LevelSelect Panel").itemsPerPage = 1;   // 42 levels: 42 pages
        Host.Step(2);
        Assert.Equal(42, GameObject.Find("LevelSelect").transform.childCount);
        Assert.NotNull(Item(41));
    }

    [Theory]
    [InlineData(2, 0f)]   // a locked level
    [InlineData(0, 30f)]  // an unlocked level, but the touch moved
    public void LevelSelectIgnoresALockedLevelOrADraggedTouch(int item, float drag)
    {
        Host.LoadScene((int)GameLevel.LevelSelect);
        Host.Step(2);
        // Its received list must end up holding exactly one OnClick, which shows that the touch
        // reached this item.
        MessageLog log = Item(item).gameObject.AddComponent<MessageLog>();
        Vector2 at = FlowScenes.ScreenPoint(Item(item).gameObject);
        Host.Drag(at, at + new Vector2(drag, 0f), 3);
        Host.RunSeconds(1f);
        Assert.Equal(new[] { "OnClick" }, log.received);
        Assert.Equal((int)GameLevel.LevelSelect, Application.loadedLevel);
        Assert.Null(Object.FindObjectOfType<SceneTransitionController>());
    }

    [Fact]
    public void LevelSelectArrowsTurnPagesAndADragSettlesOnTheNearestPage()
    {
        Host.LoadScene((int)GameLevel.LevelSelect);
        Host.Step(2);
        Transform panel = GameObject.Find("LevelSelect Panel").transform;
        UIButton next = FlowScenes.Find<UIButton>("Next"), previous = FlowScenes.Find<UIButton>("Previous");
        // On the first page only Next is enabled; after one turn both are enabled.
        Assert.Equal(new[] { true, false }, new[] { next.isEnabled, previous.isEnabled });

        FlowScenes.Click(next);
        // Next slides the panel to x = -950, the second page; the wait allows half a unit of
        // error.
        Assert.True(Host.RunUntil(() => Mathf.Abs(panel.localPosition.x + 950f) < 0.5f, 1f));
        Assert.Equal(new[] { true, true }, new[] { next.isEnabled, previous.isEnabled });

        // A 400 unit leftward drag from item 8, over ten moves, must settle the panel at x = -1600
        // rather than leave it where it was released.
        Vector2 at = FlowScenes.ScreenPoint(Item(8).gameObject);
        Host.Drag(at, at - new Vector2(400f, 0f), 10);
        Assert.True(Host.RunUntil(() => Mathf.Abs(panel.localPosition.x + 1600f) < 0.5f, 1f));

        // Previous takes the panel back from -1600 to -950.
        FlowScenes.Click(previous);
        Assert.True(Host.RunUntil(() => Mathf.Abs(panel.localPosition.x + 950f) < 0.5f, 1f));
    }

    static LevelVO Saved(GameLevel level) { return GameData.Instance.SaveGame.Data.levelData.GetDataForId((int)level); }

    /// <summary>
    /// Two frames after loading give the level's objects time to set up before its end menu is
    /// looked up by name.
    /// </summary>
    static GameEndMenuController StartLevel(GameLevel level)
    {
        Host.LoadScene((int)level);
        Host.Step(2);
        return FlowScenes.Find<GameEndMenuController>("GameEndMenu");
    }

    [Fact]
    public void ProgressIsSavedAndReadBackByTheNextRun()
    {
        StartLevel(GameLevel.GameLevel_G2_intro_controls_basic);
        // A time of 5 seconds against the 0:10 par earns the finish and par-time cogs but not the
        // loot cog, since no tokens were collected.
        GameData.Instance.OnLevelComplete(5f);
        // After Restart the level select must still show the unlock and the cogs, and the
        // statistics must still hold the completion.
        Restart();

        Host.LoadScene((int)GameLevel.LevelSelect);
        Host.Step(2);
        Assert.False(Item(1).lockedState.isChecked);
        Assert.True(Item(2).lockedState.isChecked);
        Assert.Equal(new[] { true, true, false }, new[] { Item(0).completeCog.isChecked, Item(0).timeCog.isChecked, Item(0).lootCog.isChecked });
        BaseStatisticVO completed = Assert.Single(GameData.Instance.Statistics.levelCompletes);
        Assert.Equal((int)GameLevel.GameLevel_G2_intro_controls_basic, completed.levelId);
        Assert.Equal(2f, completed.count);
    }

    [Fact]
    public void LevelCompleteShowsTheEndMenuWithItsCogsUnlocksTheNextLevelAndLogsIt()
    {
        GameEndMenuController menu = StartLevel(GameLevel.GameLevel_G2_intro_controls_basic);
        // Three tokens against three required, and 8.5 seconds against a 0:10 par, earn all three
        // cogs, so every star is checked and the analytics rating is 3.
        GameData.Instance.CurrentLevelAttributes.tokensCollected = 3;
        GameData.Instance.OnLevelComplete(8.5f);
        // 0.6 seconds lets the end menu reach y = 0, and the time scale is 0 by then, so play
        // stays frozen behind it.
        Host.RunSeconds(0.6f);

        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, menu.transform.position.y, 1);
        Assert.True(menu.GetComponent<StarRating>().ratingStars.TrueForAll(star => star.isChecked));
        // Times are shown as minutes and whole seconds, so 8.5 seconds shows as 0:08.
        Assert.Equal(new[] { "LEVEL1", "0:10", "0:08", "3", "3" }, new[] { menu.levelName.text, menu.parTime.text, menu.playedTime.text, menu.tokensRequired.text, menu.tokensCollected.text });
        Assert.True(menu.Modal.collider.enabled);
        Assert.False(Saved(GameLevel.GameLevel_G2_intro_controls_jump).locked);
        Assert.Contains(Host.Log, line => line.StartsWith("Analytics event Game/02/LevelComplete/") && line.Contains("WT.z_LevelRating=3"));
    }

    [Theory]
    [InlineData(3, 10.9f, 3)]  // tokens, and par time in whole seconds
    [InlineData(2, 5f, 2)]     // too few tokens
    [InlineData(3, 11f, 2)]    // over par time
    public void ACogIsEarnedForFinishingForTheTokensAndForParTime(int tokens, float time, int cogs)
    {
        StartLevel(GameLevel.GameLevel_G2_intro_controls_basic);
        LevelAttributes level = GameData.Instance.CurrentLevelAttributes;
        level.tokensCollected = tokens;
        Assert.Equal(cogs, GameData.Instance.CalculateCogRatingForCurrentLevel(time));

        GameData.Instance.OnLevelComplete(time);
        Assert.Equal(cogs, level.cogsCollected.Count);
        LevelRatingVO rating = Saved(GameLevel.GameLevel_G2_intro_controls_basic).rating;
        // The expected flags come from the inputs: finish is always earned, collect only at 3
        // tokens, and par time only under 11 seconds.
        Assert.Equal(new[] { true, tokens == 3, time < 11f }, new[] { rating.GetCog(CogVO.Type.didFinish).achieved, rating.GetCog(CogVO.Type.didCollect).achieved, rating.GetCog(CogVO.Type.didParTime).achieved });
    }

    [Fact]
    public void CompletingTheLevelBeforeACutSceneUnlocksTheLevelAfterIt()
    {
        // Completing the pressure plate level must unlock the enemy level that follows the monkey
        // cut scene, while the cut scene itself stays locked.
        StartLevel(GameLevel.GameLevel_G2_intro_controls_pressure_plate);
        GameData.Instance.OnLevelComplete(5f);
        Assert.True(Saved(GameLevel.CutScene_monkey).locked);
        Assert.False(Saved(GameLevel.GameLevel_G2_intro_enemy_monkey).locked);
    }

    [Theory]
    [InlineData("Button Next", GameLevel.GameLevel_G2_intro_controls_jump)]
    [InlineData("Button Replay", GameLevel.GameLevel_G2_intro_controls_basic)]
    [InlineData("Button Menu", GameLevel.LevelSelect)]
    public void EndMenuButtonsLoadTheirScenes(string button, GameLevel scene)
    {
        GameEndMenuController menu = StartLevel(GameLevel.GameLevel_G2_intro_controls_basic);
        GameData.Instance.OnLevelComplete(5f);
        Host.RunSeconds(0.6f);
        FlowScenes.Click(GameObject.Find(button));
        // !menu becomes true once the menu object is destroyed, because a destroyed
        // UnityEngine.Object compares equal to null; time scale must then be back at 1.
        Assert.True(Host.RunUntil(() => !menu && FlowScenes.Arrived(scene), 4f));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PauseButtonAndBackKeyStopAndResumeTimeButNotOnceTheLevelIsComplete()
    {
        // On Android, Escape is read as the back key.
        Host.Platform = RuntimePlatform.Android;
        StartLevel(GameLevel.GameLevel_G2_intro_controls_basic);
        PauseGameViewController pause = FlowScenes.Find<PauseGameViewController>("Button Pause");
        Transform pauseMenu = GameObject.Find("PauseMenu").transform;

        FlowScenes.Click(pause);
        // 1.1 seconds lets the pause menu slide to y = 0.
        Host.RunSeconds(1.1f);
        Assert.True(pause.IsPaused);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(pause.ModalCollider.enabled);
        Assert.Equal(0f, pauseMenu.position.y, 1);

        Host.PressKey(KeyCode.Escape);
        Host.RunSeconds(1.1f);
        Assert.False(pause.IsPaused);
        Assert.Equal(1f, Time.timeScale);
        // Resuming moves the menu back to y = 800.
        Assert.Equal(800f, pauseMenu.position.y, 1);

        // Once the level is complete, the back key must not pause; one frame is enough to see that
        // it was ignored.
        GameData.Instance.OnLevelComplete(5f);
        Host.PressKey(KeyCode.Escape);
        Host.Step(1);
        Assert.False(pause.IsPaused);
    }

    [Theory]
    [InlineData(GameLevel.LevelSelect)]
    [InlineData(GameLevel.Achievements)]
    public void BackKeyQuitsFromTheLevelSelectAndGoesBackToItFromOtherMenus(GameLevel scene)
    {
        Host.Platform = RuntimePlatform.Android;
        Host.LoadScene((int)scene);
        Assert.NotNull(GameData.Instance);
        Host.Step(2);
        Host.PressKey(KeyCode.Escape);
        Host.Step(1);
        // On LevelSelect the back key requests a quit; from any other menu it must return to
        // LevelSelect instead.
        bool quits = scene == GameLevel.LevelSelect;
        Assert.Equal(quits, Host.QuitRequested);
        if (!quits) Assert.True(Host.RunUntil(() => FlowScenes.Arrived(GameLevel.LevelSelect), 4f));
    }
}
