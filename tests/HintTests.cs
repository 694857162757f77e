/*
 * Builds small hint scenes with Host.Build and moves a player between the origin and a point away
 * from it to check when each kind of hint controller shows or clears its label text. Scene stores
 * the label and player in fields that the tests and Move use afterwards, and it sets each hint's
 * duration to 2 seconds, so waits of 2.1 seconds check that text expires. A second class,
 * CutSceneTests, plays cut scenes through to their next scene and turns a built paged book with
 * clicks and swipes.
 */
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;
using static SoundScene;

public class HintTests : GameTest
{
    /// <summary>
    /// The player starts here, and moving back here counts as leaving the hint.
    /// </summary>
    static readonly Vector3 Away = new Vector3(10f, 0f, 0f);
    UILabel label;
    PlayerData player;

    /// <summary>
    /// The label and player fields are filled before the hint factory runs, so a factory can link
    /// its hint to player.
    /// </summary>
    T Scene<T>(Func<T> hint) where T : HintControllerBase
    {
        return Host.Build(() =>
        {
            label = HintLabel();
            player = Player(Away);
            T h = hint();
            h.hintDuration = 2f;
            return h;
        });
    }

    /// <summary>
    /// Two frames after the move let the enter or exit register and the label update.
    /// </summary>
    void Move(Vector3 position) { player.transform.position = position; Host.Step(2); }

    [Fact]
    public void TriggerHintShowsTheTranslatedTextUntilThePlayerLeaves()
    {
        // The hint is a translation key, and the translated English text is what appears.
        Scene(() => { HintController h = Trigger<HintController>("Hint"); h.hint = "hint_walk"; return h; });
        Host.Step(1);
        Move(Vector3.zero);
        Assert.Equal("Tap the floor to walk", label.text);
        Move(Away);
        Assert.Equal("", label.text);
        // Entering again and waiting past the 2 second duration leaves the label empty.
        Move(Vector3.zero);
        Host.RunSeconds(2.1f);
        Assert.Equal("", label.text);
    }

    [Fact]
    public void ShownObjectsFollowTheirHintController()
    {
        GameObject arrow = null, other = null;
        Scene(() =>
        {
            HintController h = Trigger<HintController>("Hint");
            h.hint = "hint_jump";
            arrow = new GameObject("Arrow");
            arrow.AddComponent<MeshRenderer>();
            arrow.AddComponent<Animation>().clip = new AnimationClip { name = "bob" };
            other = new GameObject("Other");
            other.AddComponent<MeshRenderer>();
            other.AddComponent<Animation>();
            // While the hint shows, the listed objects render and play their bob clip and the hide
            // list stops rendering; leaving hides them again.
            ShowHideObjects_02 show = new GameObject("Arrows").AddComponent<ShowHideObjects_02>();
            show.gameObjects = new[] { arrow };
            show.gameObjectsToHide = new[] { other };
            show.hintController = h;
            return h;
        });
        Move(Vector3.zero);
        Assert.True(arrow.renderer.enabled && arrow.animation.IsPlaying("bob"));
        Assert.False(other.renderer.enabled);
        Move(Away);
        Assert.False(arrow.renderer.enabled);
    }

    [Fact]
    public void DelayedHintShowsItsTextAfterTheDelay()
    {
        // This text is plain rather than a key; it appears only after the 1 second delay and
        // clears once the 2 second duration has passed.
        Scene(() => { HintControllerDelay h = Trigger<HintControllerDelay>("Hint"); h.hint = "Look up"; h.delay = 1f; return h; });
        Move(Vector3.zero);
        Assert.Equal("", label.text);
        Host.RunSeconds(1f);
        Assert.Equal("Look up", label.text);
        Host.RunSeconds(2.1f);
        Assert.Equal("", label.text);
    }

    [Fact]
    public void StateHintShowsWhileThePlayerIsInTheTargetState()
    {
        Scene(() =>
        {
            HintControllerOnEnterState h = new GameObject("Hint").AddComponent<HintControllerOnEnterState>();
            h.hint = "hint_jump";
            // No trigger is used, so only the player's state decides; State holds an int, so the
            // enum is cast when it is set.
            h.target = PlayerState.Crouch;
            h.playerData = player;
            return h;
        });
        Host.Step(2);
        Assert.Equal("", label.text);
        player.State = (int)PlayerState.Crouch;
        Host.Step(2);
        Assert.Equal("Swipe up to jump", label.text);
        player.State = (int)PlayerState.Idle;
        Host.Step(2);
        Assert.Equal("", label.text);
    }

    [Fact]
    public void InStateHintNeedsThePlayerInsideAndInTheStateAndComesBack()
    {
        Scene(() =>
        {
            HintControllerOnEnterInState h = Trigger<HintControllerOnEnterInState>("Hint");
            h.hint = "hint_jump";
            h.target = PlayerState.PushPull;
            h.playerData = player;
            return h;
        });
        // Being in the PushPull state outside the trigger shows nothing; the text needs both
        // conditions, and it shows again on each re-entry.
        player.State = (int)PlayerState.PushPull;
        Host.Step(2);
        Assert.Equal("", label.text);
        Move(Vector3.zero);
        Assert.Equal("Swipe up to jump", label.text);
        Move(Away);
        Assert.Equal("", label.text);
        Move(Vector3.zero);
        Assert.Equal("Swipe up to jump", label.text);
    }

    [Fact]
    public void TeleportHintShowsFromCollectingUntilUse()
    {
        TeleportRemoteData remote = null;
        Scene(() =>
        {
            remote = player.gameObject.AddComponent<TeleportRemoteData>();
            remote.visuals = new GameObject("Remote");
            HintControllerOnTeleportableCollected h = new GameObject("Hint").AddComponent<HintControllerOnTeleportableCollected>();
            h.hint = "Tap to send it";
            h.remoteData = remote;
            return h;
        });
        Host.Step(2);
        // Collecting the remote shows the hint, and using it clears the hint.
        remote.ItemCollected(null);
        Host.Step(2);
        Assert.Equal("Tap to send it", label.text);
        remote.ItemUsed(null);
        Host.Step(2);
        Assert.Equal("", label.text);
    }

    [Fact]
    public void GameHintFollowsThePlayerAndPopsInAndOut()
    {
        GameHint hint = null;
        Host.Build(() =>
        {
            player = Player(Vector3.zero);
            hint = new GameObject("GameHint").AddComponent<GameHint>();
            hint.message = hint.gameObject.AddComponent<tk2dAnimatedSprite>();
            // The hint keeps its two-unit offset above the player while following, so moving the
            // player to (4, 1, 0) puts the hint at (4, 3, 0).
            hint.transform.position = new Vector3(0f, 2f, 0f);
            hint.FollowObject = player.transform;
        });
        Host.Step(1);
        // The hint starts hidden at zero scale and pops to full scale within 0.4 seconds of Show.
        Assert.Equal(Vector3.zero, hint.transform.localScale);
        player.transform.position = new Vector3(4f, 1f, 0f);
        hint.Show(GameHint.Type.NeedKey);
        Host.RunSeconds(0.4f);
        Assert.Equal(new Vector3(4f, 3f, 0f), hint.transform.position);
        Assert.Equal(Vector3.one, hint.transform.localScale);
        Assert.Equal("NeedKey", hint.message.CurrentClip.name);
        // Hide(false) hides after a delay: a Show inside half a second keeps the hint, and without
        // one the scale is zero 1.4 seconds later.
        hint.Hide(false);
        Host.RunSeconds(0.5f);
        hint.Show(GameHint.Type.NeedKey);   // shown again before the delayed hide: it stays
        Host.RunSeconds(1f);
        Assert.Equal(Vector3.one, hint.transform.localScale);
        hint.Hide(false);
        Host.RunSeconds(1.4f);
        Assert.Equal(Vector3.zero, hint.transform.localScale);
    }
}

public class CutSceneTests : FlowTest
{
    [Theory]
    [InlineData(GameLevel.CutScene_monkey, GameLevel.GameLevel_G2_intro_enemy_monkey)]
    [InlineData(GameLevel.CutScene_outro, GameLevel.LevelSelect)]
    public void CutScenePlaysItsMovieThenLoadsTheNextScene(GameLevel cutScene, GameLevel next)
    {
        // The registered scene adds a LevelIntroduction, which must play GameIntroduction.mp4 full
        // screen and then load the next scene: the enemy level after the monkey cut scene, or
        // LevelSelect after the outro.
        Host.RegisterScene(cutScene.ToString(), () => new GameObject("Intro").AddComponent<LevelIntroduction>());
        Host.LoadScene((int)cutScene);
        Assert.True(Host.RunUntil(() => Application.loadedLevel == (int)next, 3f));
        Assert.Contains("PlayFullScreenMovie GameIntroduction.mp4", Host.Log);
    }

    [Fact]
    public void BookPagesTurnWithTheArrowsAndSwipes()
    {
        // Three 1x1 textures give three distinct pages, compared by reference.
        Texture[] art = { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
        PagedBookViewController book = null;
        PagedViewControllerPageButton next = null, previous = null;
        Host.Build(() =>
        {
            FlowScenes.AddUICamera();
            book = new GameObject("Book").AddComponent<PagedBookViewController>();
            book.pages = new List<Texture>(art);
            book.pageTurn = new GameObject("PageTurn").AddComponent<tk2dAnimatedSprite>();
            book.page = new GameObject("Page").AddComponent<UITexture>();
            next = Button<PagedViewControllerPageButton>("Next", new Vector3(300f, 0f, 0f));
            next.gameObject.AddComponent<UIButton>();
            next.pageDirection = PagedViewControllerPageButton.PageDirection.Next;
            previous = Button<PagedViewControllerPageButton>("Previous", new Vector3(-300f, 0f, 0f));
            previous.gameObject.AddComponent<UIButton>();
            previous.pageDirection = PagedViewControllerPageButton.PageDirection.Previous;
            book.nextPage = next;
            book.previousPage = previous;
        });
        Host.Step(1);

        // Next swaps in the second texture at alpha 0, fades it to 1 within 1.5 seconds, and
        // enables Previous.
        FlowScenes.Click(next);
        Assert.Same(art[1], book.page.mainTexture);
        Assert.Equal(0f, book.page.alpha);
        Assert.True(Host.RunUntil(() => book.page.alpha == 1f, 1.5f));
        Assert.True(previous.button.isEnabled);

        // On the last page, Next is disabled.
        FlowScenes.Click(next);
        Host.RunSeconds(1.1f);
        Assert.Same(art[2], book.page.mainTexture);
        Assert.False(next.button.isEnabled);

        // A 300 unit rightward swipe turns back one page and re-enables Next.
        Host.Drag(new Vector2(300f, 300f), new Vector2(600f, 300f), 6);
        Host.RunSeconds(1.1f);
        Assert.Same(art[1], book.page.mainTexture);
        Assert.True(next.button.isEnabled);

        Host.Drag(new Vector2(300f, 300f), new Vector2(600f, 300f), 15);   // a slow swipe: its first moves are short
        Host.RunSeconds(1.1f);
        Assert.Same(art[0], book.page.mainTexture);
    }
}
