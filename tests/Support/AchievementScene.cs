// Scene pieces for the achievement tests: the definitions, the game started in a level with the
// AchievementManager prefab holding them, the achievement page with its item prefab and the notification pop-up.
using System.Collections.Generic;
using StandIn;
using UnityEngine;

public static class AchievementScene
{
    public const int Level = (int)GameLevel.GameLevel_G2_intro_controls_basic;

    public static Achievement Define(string id, AchievementGoal.TargetType targetIs, BaseStatisticVO.Action action, BaseStatisticVO.Item item,
        string target, AchievementGoal.TargetPreposition preposition = AchievementGoal.TargetPreposition.None, int inNumLevels = 0, params int[] forLevels)
    {
        return new Achievement
        {
            id = id, title = id + " title", description = id + " description",
            requirements = new AchievementRequirements
            {
                goal = new AchievementGoal { targetIs = targetIs, action = action, item = item, target = target, targetPreposition = preposition },
                inNumLevels = inNumLevels, forLevels = new List<int>(forLevels)
            }
        };
    }

    /// <summary>The flow's scenes (FlowScenes), and the AchievementManager prefab with these definitions;
    /// loads the first playable level.</summary>
    public static void StartGame(params Achievement[] definitions)
    {
        FlowScenes.Register();
        FlowScenes.Achievements(definitions);
        Host.LoadScene(Level);
    }

    static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    /// <summary>The achievements page: a clipped draggable panel with the grid, and the item prefab it loads.</summary>
    public static UIGrid BuildPage()
    {
        Host.RegisterPrefab("GUI/Achievements/AchievementItem", () =>
        {
            GameObject go = new GameObject("AchievementItem");
            AchievementItemViewController item = go.AddComponent<AchievementItemViewController>();
            item.title = Child<UILabel>(go, "Title");
            item.description = Child<UILabel>(go, "Description");
            item.tally = Child<UILabel>(go, "Tally");
            item.icon = Child<UISprite>(go, "Icon");
            item.award = Child<UISprite>(go, "Award");
            return go;
        });
        return Host.Build(() =>
        {
            GameObject page = new GameObject("AchievementPage");
            page.AddComponent<UIPanel>().clipRange = new Vector4(0f, 0f, 1024f, 600f);
            page.AddComponent<UIDraggablePanel>();
            AchievementPageViewController controller = page.AddComponent<AchievementPageViewController>();
            controller.achievementGrid = Child<UIGrid>(page, "Grid");
            return controller.achievementGrid;
        });
    }

    /// <summary>The pop-up, out of sight at (0, 500) until its tween brings it to (0, 300).</summary>
    public static AchievementNotificationViewController BuildNotification()
    {
        return Host.Build(() =>
        {
            GameObject go = new GameObject("AchievementNotification");
            go.transform.localPosition = new Vector3(0f, 500f, 0f);
            TweenPosition tween = go.AddComponent<TweenPosition>();
            tween.from = new Vector3(0f, 500f, 0f);
            tween.to = new Vector3(0f, 300f, 0f);
            tween.enabled = false;
            AchievementNotificationViewController notification = go.AddComponent<AchievementNotificationViewController>();
            notification.title = Child<UILabel>(go, "Title");
            notification.icon = Child<UISprite>(go, "Icon");
            notification.award = Child<UISprite>(go, "Award");
            return notification;
        });
    }
}
