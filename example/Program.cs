// The start: boots the game as Unity's player would. It registers the scene names in build order, the
// builders of the scenes it visits and the prefabs they load (tests/Support/FlowScenes.cs, shared with
// the tests), loads scene 0 and runs frames with scripted taps, printing what the game logs and what
// its screens show; in the first level it taps the player's way to the key and then to the exit door.
// The save lives in the folder given as the first argument (by default a fixed folder under the
// system's temp folder), so a second run starts from the first run's progress. The cross-promotion
// button in the level select asks the local server that the README starts.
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
        // The first level holds the player, the key and the exit door; taps alone take him through it.
        Host.RegisterScene(GameLevel.GameLevel_G2_intro_controls_basic.ToString(), () => FlowScenes.FirstLevel());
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
        PlayerController player = UnityEngine.Object.FindObjectOfType<PlayerController>();
        PlayerData playerData = player.GetComponent<PlayerData>();
        Host.RunUntil(() => player.State() == PlayerState.Idle, 5f);
        Console.WriteLine("[" + Application.loadedLevelName + "] the player has run in at x " + player.transform.position.x + "; tap the key");
        PlayerLevel.TapAt(GameObject.Find("Key").transform.position);
        Host.RunUntil(() => playerData.IsKeyCollected && player.State() == PlayerState.Idle, 10f);
        Console.WriteLine("[" + Application.loadedLevelName + "] the player " + (playerData.IsKeyCollected ? "has the key" : "has no key") + " at x " + player.transform.position.x + "; tap the door");
        PlayerLevel.TapAt(FlowScenes.Find<InteractiveSelector>("Selector").collider.bounds.center);
        GameEndMenuController menu = FlowScenes.Find<GameEndMenuController>("GameEndMenu");
        // The player's exit sequence completes the level, and the end menu slides in.
        Host.RunUntil(() => menu.transform.position.y < 1f, 10f);
        Console.WriteLine("[" + Application.loadedLevelName + "] the player went through the door (" + player.State() + ")");

        Console.WriteLine("[" + Application.loadedLevelName + "] end menu: " + menu.levelName.text + ", time " + menu.playedTime.text + " (par " + menu.parTime.text + "), tokens "
            + menu.tokensCollected.text + "/" + menu.tokensRequired.text + ", cogs " + menu.GetComponent<StarRating>().ratingStars.FindAll(star => star.isChecked).Count + "; tap next");
        FlowScenes.Click(GameObject.Find("Button Next"));

        Host.RunUntil(() => FlowScenes.Arrived(GameLevel.GameLevel_G2_intro_controls_jump), 10f);
        Console.WriteLine("[" + Application.loadedLevelName + "] playing");
        foreach (Exception e in Host.Exceptions) Console.WriteLine("Exception: " + e);
        return Host.Exceptions.Count == 0 && Application.loadedLevel == (int)GameLevel.GameLevel_G2_intro_controls_jump ? 0 : 1;
    }
}
