/*
 * Exercises the achievement flow end to end. Each test defines achievements with AchievementScene
 * and starts the game with them. It then feeds statistics, either through play (the player
 * touching collectibles) or by calling StatisticData directly, and asserts on the Achievement
 * objects, the notification view and the achievements page. AchievementManager.Achievement is
 * reached through the type, so handlers added to it are removed in finally blocks; otherwise they
 * would outlive the test. One test starts a second run on the same save folder and checks that
 * earned state and progress come back without the event firing again.
 */
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;
using Goal = AchievementGoal.TargetType;
using Prep = AchievementGoal.TargetPreposition;
using Act = BaseStatisticVO.Action;
using Item = BaseStatisticVO.Item;

public class AchievementTests : GameTest
{
    /// <summary>
    /// Level numbers stamped on the statistics records: L6 is the scene's level and L7 the next
    /// one, so scoped theory cases can tell the two apart.
    /// </summary>
    const int L6 = AchievementScene.Level, L7 = L6 + 1;

    /// <summary>
    /// The page's rows in child order; the page tests rely on that order being Achievement-000 then
    /// Achievement-001.
    /// </summary>
    static AchievementItemViewController[] Items(UIGrid grid)
    {
        return grid.GetComponentsInChildren<AchievementItemViewController>();
    }

    [Fact]
    public void PickingUpAJellyBeanEarnsTheAchievementOnceAndItsNotificationShowsThenHides()
    {
        // One achievement, earned by a tally of one collected jelly bean.
        AchievementScene.StartGame(AchievementScene.Define("sweet", Goal.TalliedItems, Act.Collect, Item.JellyBean, "1"));
        AchievementNotificationViewController notification = AchievementScene.BuildNotification();
        // Kept so the test can wait until both beans are gone, i.e. both were collected.
        List<GameObject> beans = new List<GameObject>();
        Host.Build(() =>
        {
            // The player starts at y 3, above two beans at y 0 and y -2, so he is expected to pick
            // up both.
            PropScenes.Box(new Vector3(0f, 3f, 0f), "Player").tag = "Player";
            for (int i = 0; i < 2; i++)
            {
                GameObject bean = PropScenes.Block("JellyBean", new Vector3(0f, -2f * i, 0f), Vector3.one, true);
                bean.AddComponent<Collectible>().ItemType = Item.JellyBean;
                beans.Add(bean);
            }
        });
        List<Achievement> earned = new List<Achievement>();
        // Records every achievement the static event reports, so the test can count how many times
        // it fired.
        AchievementManager.AchivementHandler handler = a => earned.Add(a);
        AchievementManager.Achievement += handler;
        try
        {
            // Waits up to 3 s for the first bean to earn the achievement, then checks the
            // notification texts.
            Assert.True(Host.RunUntil(() => earned.Count > 0, 3f));
            Assert.Equal("Sweet Tooth", notification.title.text);
            Assert.Equal("achievement_award_bronze", notification.award.spriteName);
            Assert.Equal("achievement-sweet", notification.icon.spriteName);
            // After both beans are collected the event has still fired once: the second collect is
            // recorded in Statistics (two collects) but does not earn the achievement again.
            Assert.True(Host.RunUntil(() => beans.TrueForAll(b => b == null), 3f));
            Assert.Single(earned);
            Assert.Same(GameData.Instance.AchievementManager.achievements[0], earned[0]);
            Assert.True(earned[0].achieved);
            Assert.Equal(2, GameData.Instance.Statistics.collects.Count);

            // The notification slides to y 300 within 2 s, holds there for at least another 2.5 s,
            // then leaves for y 500 within 3 s.
            Assert.True(Host.RunUntil(() => notification.transform.localPosition.y == 300f, 2f));
            Host.RunSeconds(2.5f);
            Assert.Equal(300f, notification.transform.localPosition.y);
            Assert.True(Host.RunUntil(() => notification.transform.localPosition.y == 500f, 3f));
            Assert.Empty(Host.Exceptions);
        }
        finally
        {
            AchievementManager.Achievement -= handler;
            // Hides the notification so it does not linger after this test.
            notification.gameObject.SetActive(false);
        }
    }

    [Fact]
    public void ThePageListsEveryAchievementWithItsTextsAwardAndProgress()
    {
        AchievementScene.StartGame(
            AchievementScene.Define("sweet", Goal.TalliedItems, Act.Collect, Item.JellyBean, "1"),
            AchievementScene.Define("clumsy", Goal.Count, Act.Death, Item.Any, "3"));
        // One bean completes "sweet" (1 / 1). One death leaves "clumsy" at 1 / 3, so the two rows
        // differ in award alpha and tally.
        GameData.Instance.Statistics.OnCollect(CollectVO.Create(Item.JellyBean, L6, Vector3.zero, 2f));
        GameData.Instance.Statistics.OnDeath(DeathVO.Create(Item.Spider, L6, Vector3.zero, 3f, 0));

        UIGrid grid = AchievementScene.BuildPage();
        // One frame for the page to fill its grid before the rows are read.
        Host.Step(1);

        AchievementItemViewController[] items = Items(grid);
        Assert.Equal(2, items.Length);
        Assert.Equal(new[] { "Achievement-000", "Achievement-001" }, System.Array.ConvertAll(items, i => i.name));
        Assert.Equal(new[] { "Sweet Tooth", "Clumsy" }, System.Array.ConvertAll(items, i => i.title.text));
        Assert.Equal(new[] { "Collect a jelly bean", "Die three times" }, System.Array.ConvertAll(items, i => i.description.text));
        // An earned achievement shows its award fully opaque (alpha 1), an unearned one hides it
        // (alpha 0).
        Assert.Equal(new[] { 1f, 0f }, System.Array.ConvertAll(items, i => i.award.alpha));
        Assert.Equal("achievement_award_bronze", items[0].award.spriteName);
        Assert.Equal(new[] { "1 / 1", "1 / 3" }, System.Array.ConvertAll(items, i => i.tally.text));
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>
    /// Built anew for each run, so what the second run shows can only come from the save.
    /// </summary>
    static Achievement[] SaveDefinitions()
    {
        return new[]
        {
            AchievementScene.Define("finisher", Goal.Count, Act.LevelComplete, Item.Rating, "1"),
            AchievementScene.Define("sweet", Goal.TalliedItems, Act.Collect, Item.JellyBean, "3")
        };
    }

    [Fact]
    public void EarnedAchievementsAndProgressAreRestoredAtTheNextRun()
    {
        AchievementScene.StartGame(SaveDefinitions());
        // Finishing the level earns "finisher". The single bean leaves "sweet" at 1 of 3, progress
        // that must survive the restart.
        GameData.Instance.Statistics.OnCollect(CollectVO.Create(Item.JellyBean, L6, Vector3.zero, 2f));
        GameData.Instance.OnLevelComplete(20f);
        Assert.True(GameData.Instance.AchievementManager.achievements[0].achieved);

        // Resets the host with the same save folder, then starts a second run with fresh
        // definitions.
        Host.Reset(saveFolder);
        AchievementScene.StartGame(SaveDefinitions());
        List<Achievement> earned = new List<Achievement>();
        AchievementManager.AchivementHandler handler = a => earned.Add(a);
        AchievementManager.Achievement += handler;
        try
        {
            UIGrid grid = AchievementScene.BuildPage();
            Host.Step(1);

            Achievement[] achievements = GameData.Instance.AchievementManager.achievements;
            Assert.True(achievements[0].achieved);
            Assert.False(achievements[1].achieved);
            Assert.Equal(new Vector2(1f, 3f), achievements[1].progress);
            // Loading a saved earned achievement must not raise the event again.
            Assert.Empty(earned);
            Assert.Equal(new[] { 1f, 0f }, System.Array.ConvertAll(Items(grid), i => i.award.alpha));
            Assert.Equal(new[] { "1 / 1", "1 / 3" }, System.Array.ConvertAll(Items(grid), i => i.tally.text));
            Assert.Empty(Host.Exceptions);
        }
        finally
        {
            AchievementManager.Achievement -= handler;
        }
    }

    // Statistics: jelly beans 3 in level 6 and 1 in level 7 (then a key in level 8); deaths at 4 s in
    // level 6, 9 s and 2 s in level 7; level completes in 40 s in level 7, then 25 s in level 6. Each goes
    // through StatisticData, so the achievement is evaluated after each and no more once earned.
    [Theory]
    [InlineData(Goal.TalliedItems, Act.Collect, Item.JellyBean, "4", Prep.None, 0, 0, true, 4f, 4f)]
    [InlineData(Goal.TalliedItems, Act.Collect, Item.JellyBean, "2", Prep.None, 0, L7, false, 1f, 2f)]
    [InlineData(Goal.TalliedItems, Act.Collect, Item.JellyBean, "2", Prep.None, 2, 0, false, 1f, 2f)]
    [InlineData(Goal.TalliedItems, Act.Collect, Item.JellyBean, "4", Prep.Under, 2, 0, true, 2f, 2f)]
    [InlineData(Goal.Count, Act.Death, Item.Any, "1", Prep.Over, 0, 0, true, 2f, 1f)]
    [InlineData(Goal.Count, Act.Death, Item.Any, "1", Prep.None, 0, L7, true, 1f, 1f)]
    [InlineData(Goal.Count, Act.Death, Item.Any, "1", Prep.None, 2, 0, true, 2f, 2f)]
    [InlineData(Goal.TimeSinceLevelLoaded, Act.LevelComplete, Item.Rating, "30", Prep.Under, 0, 0, true, 25f, 30f)]
    [InlineData(Goal.TimeSinceLevelLoaded, Act.LevelComplete, Item.Rating, "30", Prep.Under, 0, L7, false, 40f, 30f)]
    [InlineData(Goal.TimeSinceLevelLoaded, Act.LevelComplete, Item.Rating, "40", Prep.None, 0, 0, true, 40f, 40f)]
    [InlineData(Goal.TimeSinceLevelLoaded, Act.Death, Item.Any, "5", Prep.Over, 2, 0, false, 1f, 2f)]
    public void EvaluatorsMeetTheTargetInTheirScope(Goal targetIs, Act action, Item item, string target, Prep preposition,
        int inNumLevels, int forLevel, bool achieved, float x, float y)
    {
        // A forLevel of 0 means no level filter; otherwise the achievement counts only records
        // from that one level.
        Achievement achievement = AchievementScene.Define("goal", targetIs, action, item, target, preposition, inNumLevels,
            forLevel == 0 ? new int[0] : new[] { forLevel });
        AchievementScene.StartGame(achievement);
        StatisticData statistics = GameData.Instance.Statistics;
        // The fixed sequence of records described above the theory. For example, "under 30 s" on
        // level completes sees 40 s first (not met) and then 25 s, which earns it with progress
        // (25, 30). Limited to L7, it sees only the 40 s, giving (40, 30) and not earned.
        for (int i = 0; i < 3; i++) statistics.OnCollect(CollectVO.Create(Item.JellyBean, L6, Vector3.zero, 1f));
        statistics.OnCollect(CollectVO.Create(Item.JellyBean, L7, Vector3.zero, 1f));
        statistics.OnCollect(CollectVO.Create(Item.Key, L7 + 1, Vector3.zero, 1f));
        statistics.OnDeath(DeathVO.Create(Item.Spider, L6, Vector3.zero, 4f, 0));
        statistics.OnDeath(DeathVO.Create(Item.FallDeathTrigger, L7, Vector3.zero, 9f, 0));
        statistics.OnDeath(DeathVO.Create(Item.Bee, L7, Vector3.zero, 2f, 0));
        statistics.OnLevelComplete(LevelCompleteVO.Create(1, L7, 40f, 1));
        statistics.OnLevelComplete(LevelCompleteVO.Create(3, L6, 25f, 1));

        // Progress is (current value, target): once earned it stops changing. So "over 1 death"
        // keeps (2, 1) from the second death even though a third follows.
        Achievement result = GameData.Instance.AchievementManager.achievements[0];
        Assert.Equal(achieved, result.achieved);
        Assert.Equal(new Vector2(x, y), result.progress);
    }
}
