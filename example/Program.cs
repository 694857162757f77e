// The start: boots the game as Unity's player would. It registers the scene names in build order, the
// builders of the scenes it visits and the prefabs they load (tests/Support/FlowScenes.cs, shared with
// the tests), loads scene 0 and runs frames with scripted taps, printing what the game logs and what
// its screens show. The save lives in the folder given as the first argument (by default a fixed folder
// under the system's temp folder), so a second run starts from the first run's progress. The
// cross-promotion button in the level select asks the local server that the README starts.
using System;
using System.IO;
using StandIn;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        string saveFolder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "platformer-example-save");
        Host.Reset(saveFolder);
        FlowScenes.Register();
        // The level select also holds the cross-promotion button, set to the local server (README).
        Host.RegisterScene(GameLevel.LevelSelect.ToString(), () => { FlowScenes.LevelSelect(); FlowScenes.MarketingButton("http://localhost:8642/data.g"); });
        Console.WriteLine("Save folder: " + saveFolder);

        Host.LoadScene(0);
        TitleScreenViewController title = FlowScenes.Find<TitleScreenViewController>("Title Screen");
        Host.RunUntil(() => title.title.alpha == 1f, 10f);
        Console.WriteLine("[" + Application.loadedLevelName + "] the title shows; tap");
        FlowScenes.Click(title);

        Host.RunUntil(() => FlowScenes.Arrived(GameLevel.LevelSelect), 10f);
        Host.Step(2);
        for (int i = 0; i < 3; i++)
        {
            LevelSelectButton item = FlowScenes.Find<LevelSelectButton>("LevelItem-00" + i);
            Console.WriteLine("[" + Application.loadedLevelName + "] level " + item.levelId + " (" + item.level + "): "
                + (item.lockedState.isChecked ? "locked" : "unlocked, cogs: finish " + item.completeCog.isChecked + ", tokens " + item.lootCog.isChecked + ", par time " + item.timeCog.isChecked));
        }
        Console.WriteLine("[" + Application.loadedLevelName + "] cross-promotion button " + (FlowScenes.Find<UIButton>("Button Marketing").isEnabled ? "shown" : "off"));
        Console.WriteLine("[" + Application.loadedLevelName + "] tap level 1");
        FlowScenes.Click(GameObject.Find("LevelItem-000"));

        Host.RunUntil(() => FlowScenes.Arrived(GameLevel.GameLevel_G2_intro_controls_basic), 10f);
        Host.RunSeconds(3f);
        // The level's exit (the player's ExitSceneState) completes the level with its time.
        Console.WriteLine("[" + Application.loadedLevelName + "] the player reaches the exit");
        GameData.Instance.OnLevelComplete(Time.timeSinceLevelLoad);
        Host.RunSeconds(1f);

        GameEndMenuController menu = FlowScenes.Find<GameEndMenuController>("GameEndMenu");
        Console.WriteLine("[" + Application.loadedLevelName + "] end menu: " + menu.levelName.text + ", time " + menu.playedTime.text + " (par " + menu.parTime.text + "), tokens "
            + menu.tokensCollected.text + "/" + menu.tokensRequired.text + ", cogs " + menu.GetComponent<StarRating>().ratingStars.FindAll(star => star.isChecked).Count + "; tap next");
        FlowScenes.Click(GameObject.Find("Button Next"));

        Host.RunUntil(() => FlowScenes.Arrived(GameLevel.GameLevel_G2_intro_controls_jump), 10f);
        Console.WriteLine("[" + Application.loadedLevelName + "] playing");
        foreach (Exception e in Host.Exceptions) Console.WriteLine("Exception: " + e);
        return Host.Exceptions.Count == 0 && Application.loadedLevel == (int)GameLevel.GameLevel_G2_intro_controls_jump ? 0 : 1;
    }
}
