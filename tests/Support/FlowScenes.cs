// The host's side of the game's flow, shared by the tests and the start (example/): the scene names in
// GameLevel order, the prefabs the menus load (AchievementManager, GUI/SceneTransitionNew,
// GUI/LevelSelect/LevelSelectItem-1/-2) and the scenes the start visits, each holding just the objects
// and components that the game's code looks up (the first level the start plays also holds the player,
// the key and the exit door, built by PlayerLevel). The UI camera shows one world unit per screen pixel,
// with the world's origin at the middle of the screen.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;

/// <summary>
/// Builds the menus and levels of the game's flow on demand. Register gives the host the scene
/// names in GameLevel order, prefab factories and one builder lambda per scene, so each scene's
/// objects are made when the game loads that scene. The builders share a few small helpers that
/// parent objects, give tappable objects a BoxCollider sized in screen pixels, and preset alpha or
/// checked state. Tests drive the result by tapping: Click turns a collider's centre into a screen
/// point through the UICamera, and Arrived tells when a transition has finished.
/// </summary>
public static class FlowScenes
{
    public static void Register()
    {
        // Registers the names in enum declaration order, so with default enum numbering a scene's
        // build index equals its GameLevel value, which Arrived relies on when it compares
        // Application.loadedLevel with (int)level.
        Host.RegisterScenes(Enum.GetNames(typeof(GameLevel)));
        // Registers the AchievementManager prefab with no definitions; a test that calls
        // Achievements again with its own definitions registers the prefab once more under the
        // same name.
        Achievements();
        Host.RegisterPrefab("GUI/SceneTransitionNew", SceneTransition);
        // Both item variants use one builder, so the tests cannot tell the two layouts apart.
        Host.RegisterPrefab("GUI/LevelSelect/LevelSelectItem-1", LevelSelectItem);
        Host.RegisterPrefab("GUI/LevelSelect/LevelSelectItem-2", LevelSelectItem);

        Host.RegisterScene(GameLevel.TitleScreen_G2.ToString(), () => Title());
        Host.RegisterScene(GameLevel.GameIntroduction.ToString(), () => new GameObject("Movie").AddComponent<LevelIntroduction>());
        Host.RegisterScene(GameLevel.LevelSelect.ToString(), () => LevelSelect());
        // Every enum name containing "GameLevel" gets the generic Level builder, which holds only
        // the menus; FirstLevel, with the player, is not registered here.
        foreach (string name in Enum.GetNames(typeof(GameLevel)))
            if (name.Contains("GameLevel")) Host.RegisterScene(name, () => Level());
        Host.RegisterScene(GameLevel.Marketing.ToString(), () => Marketing());
    }

    // ---- input ----
    public static Vector2 ScreenPoint(GameObject go)
    {
        // Component.camera returns the Camera on the UICamera's object. With AddUICamera's setup a
        // collider centred at world (0, -200) maps to screen (Screen.width / 2, Screen.height / 2
        // - 200). This throws if the scene has no UICamera or the object has no collider.
        return UnityEngine.Object.FindObjectOfType<UICamera>().camera.WorldToScreenPoint(go.collider.bounds.center);
    }
    public static void Click(GameObject go) { Host.Tap(ScreenPoint(go)); }
    public static void Click(Component c) { Click(c.gameObject); }
    /// <summary>
    /// GameObject.Find returns null for a missing or inactive object, and the GetComponent call
    /// then throws.
    /// </summary>
    public static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

    // The scene transition has finished once its overlay is gone.
    public static bool Arrived(GameLevel level)
    {
        // Both checks are needed, because the scene index already matches while the transition
        // overlay still covers the new scene.
        SceneTransitionController t = UnityEngine.Object.FindObjectOfType<SceneTransitionController>();
        return Application.loadedLevel == (int)level && t == null;
    }

    // ---- prefabs ----
    /// <summary>The AchievementManager prefab, holding these definitions (none by default).</summary>
    public static void Achievements(params Achievement[] achievements)
    {
        // The lambda captures the array, so every instance of the prefab is given the same array
        // object.
        Host.RegisterPrefab("AchievementManager", () =>
        {
            GameObject go = new GameObject("AchievementManager");
            go.AddComponent<AchievementManager>().achievements = achievements;
            return go;
        });
    }

    /// <summary>
    /// The overlay starts fully transparent, with its fade tween disabled; once the tween is
    /// played, it runs from alpha 0 to 1 over 0.5 s.
    /// </summary>
    static GameObject SceneTransition()
    {
        GameObject go = new GameObject("SceneTransitionNew");
        SceneTransitionController t = go.AddComponent<SceneTransitionController>();
        GameObject modal = Child(go, "Modal", Vector3.zero);
        t.background = modal.AddComponent<UITiledSprite>();
        t.background.alpha = 0f;
        TweenAlpha fade = modal.AddComponent<TweenAlpha>();
        fade.from = 0f;
        fade.to = 1f;
        fade.duration = 0.5f;
        fade.enabled = false;
        t.modalTween = fade;
        t.messageSprite = Child(go, "Icon", Vector3.zero).AddComponent<UISprite>();
        t.messageLabel = Child(go, "Message", Vector3.zero).AddComponent<UILabel>();
        return go;
    }

    static GameObject LevelSelectItem()
    {
        GameObject go = new GameObject("LevelSelectItem");
        go.AddComponent<BoxCollider>().size = new Vector3(150f, 150f, 1f);
        go.AddComponent<UIButtonScale>();
        LevelSelectButton button = go.AddComponent<LevelSelectButton>();
        // The lock starts checked and no button field holds it; the three cogs start unchecked and
        // are stored on the button.
        Checkbox(go, "Lock", true);
        Child(go, "Number", Vector3.zero).AddComponent<UILabel>();
        button.completeCog = Checkbox(go, "Cog Complete", false);
        button.lootCog = Checkbox(go, "Cog Loot", false);
        button.timeCog = Checkbox(go, "Cog Time", false);
        return go;
    }

    // ---- scenes ----
    public static Camera AddUICamera()
    {
        GameObject go = new GameObject("UI Camera");
        // Orthographic size is half the view's height in world units, so Screen.height / 2 gives
        // one unit per pixel. On a 768-pixel-high screen, the size is 384 and the view spans y
        // from -384 to 384. The camera sits at z -100, in front of UI objects at z 0 and -1.
        go.transform.position = new Vector3(0f, 0f, -100f);
        Camera cam = go.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = Screen.height / 2f;
        go.AddComponent<UICamera>();
        return cam;
    }

    public static TitleScreenViewController Title()
    {
        AddUICamera();
        // A full-screen collider, so a tap anywhere lands on the title.
        GameObject go = Button("Title Screen", null, Vector3.zero, new Vector3(Screen.width, Screen.height, 1f));
        TitleScreenViewController title = go.AddComponent<TitleScreenViewController>();
        // Both slides and the title start invisible, because Texture sets their alpha to 0.
        title.screens = new List<UITexture> { Texture(go, "Slide 1"), Texture(go, "Slide 2") };
        title.title = Texture(go, "Title");

        GameObject loaderObject = new GameObject("AndroidObbLoader");
        AndroidObbLoader loader = loaderObject.AddComponent<AndroidObbLoader>();
        loader.feedbackText = Child(loaderObject, "Feedback", Vector3.zero).AddComponent<UILabel>();
        // The loader object stays at the scene root, apart from the title. Its download button
        // sits 200 pixels below centre at z -1, nearer the camera than the full-screen title
        // collider at z 0.
        UIButtonMessage download = Button("Download", loaderObject, new Vector3(0f, -200f, -1f), new Vector3(200f, 80f, 1f)).AddComponent<UIButtonMessage>();
        download.target = loaderObject;
        // When the button is clicked, UIButtonMessage calls StartDownload on the loader object.
        download.functionName = "StartDownload";
        loader.downloadButton = download;
        return title;
    }

    public static LevelSelectViewController LevelSelect()
    {
        AddUICamera();
        GameObject go = new GameObject("LevelSelect Panel");
        go.AddComponent<UIPanel>();
        // A scale of (1, 0, 0) lets the panel be dragged only along x.
        go.AddComponent<UIDraggablePanel>().scale = new Vector3(1f, 0f, 0f);
        LevelSelectViewController view = go.AddComponent<LevelSelectViewController>();
        view.cellHeightPage = 640;
        view.cellHeightItem = 300;
        // The page buttons sit 440 pixels either side of centre, 320 pixels below it.
        view.nextPage = PageButton("Next", PagedViewControllerPageButton.PageDirection.Next, 440f);
        view.previousPage = PageButton("Previous", PagedViewControllerPageButton.PageDirection.Previous, -440f);
        return view;
    }

    static PagedViewControllerPageButton PageButton(string name, PagedViewControllerPageButton.PageDirection direction, float x)
    {
        GameObject go = Button(name, null, new Vector3(x, -320f, -1f), new Vector3(80f, 80f, 1f));
        Child(go, "Background", Vector3.zero).AddComponent<UISprite>();
        PagedViewControllerPageButton button = go.AddComponent<PagedViewControllerPageButton>();
        button.pageDirection = direction;
        button.button = go.AddComponent<UIButton>();
        return button;
    }

    // A level: its attributes, the pause button and menu, and the end menu waiting above the screen.
    public static GameEndMenuController Level()
    {
        AddUICamera();
        new GameObject("Level").AddComponent<LevelAttributes>();

        // A full-screen collider at z 10, behind every button. It starts disabled, so it blocks
        // nothing until code holding it (the pause controller or the end menu) turns it on.
        BoxCollider modal = Button("Modal", null, new Vector3(0f, 0f, 10f), new Vector3(Screen.width, Screen.height, 1f)).GetComponent<BoxCollider>();
        modal.enabled = false;

        GameObject pauseMenu = new GameObject("PauseMenu");
        // Parked 800 units above centre, off any screen up to 1600 pixels high; the tween slides
        // it to the origin when played.
        pauseMenu.transform.position = new Vector3(0f, 800f, 0f);
        TweenPosition slide = pauseMenu.AddComponent<TweenPosition>();
        slide.from = pauseMenu.transform.position;
        slide.to = Vector3.zero;
        slide.enabled = false;

        GameObject pause = Button("Button Pause", null, new Vector3(450f, 330f, -1f), new Vector3(80f, 80f, 1f));
        pause.AddComponent<PauseGameViewController>().ModalCollider = modal;
        UIButtonMessage toggle = pause.AddComponent<UIButtonMessage>();
        toggle.functionName = "TogglePauseGame";
        UIButtonTween showMenu = pause.AddComponent<UIButtonTween>();
        showMenu.tweenTarget = pauseMenu;
        // Toggle plays the slide forward on one press and back on the next.
        showMenu.playDirection = AnimationOrTween.Direction.Toggle;

        GameObject end = new GameObject("GameEndMenu");
        end.transform.position = new Vector3(0f, 800f, 0f);
        GameEndMenuController menu = end.AddComponent<GameEndMenuController>();
        end.AddComponent<StarRating>().ratingStars = new List<UICheckbox> { Checkbox(end, "Star 1", false), Checkbox(end, "Star 2", false), Checkbox(end, "Star 3", false) };
        menu.Modal = modal.gameObject;
        menu.pauseButton = showMenu;
        menu.parTime = Child(end, "Par Time", Vector3.zero).AddComponent<UILabel>();
        menu.playedTime = Child(end, "Played Time", Vector3.zero).AddComponent<UILabel>();
        menu.tokensRequired = Child(end, "Tokens Required", Vector3.zero).AddComponent<UILabel>();
        menu.tokensCollected = Child(end, "Tokens Collected", Vector3.zero).AddComponent<UILabel>();
        menu.levelName = Child(end, "Level Name", Vector3.zero).AddComponent<UILabel>();
        // The end menu's three buttons sit in a row 200 pixels apart, 200 below the menu's centre.
        Button("Button Menu", end, new Vector3(-200f, -200f, -1f), new Vector3(120f, 120f, 1f)).AddComponent<LevelSelectButtonInGame>().level = GameLevel.LevelSelect;
        Button("Button Replay", end, new Vector3(0f, -200f, -1f), new Vector3(120f, 120f, 1f)).AddComponent<ReplayButton>();
        Button("Button Next", end, new Vector3(200f, -200f, -1f), new Vector3(120f, 120f, 1f)).AddComponent<NextLevelButton>();
        return menu;
    }

    // The first level as the start plays it: the level's menus, and a floor on which the player
    // walks to the key and then to the exit door.
    public static PlayerController FirstLevel()
    {
        // Level adds the UI camera, LevelAttributes and menus; Scene then adds the tiles, camera,
        // player, key and door. The row "..P....K....D..." is fourth of five, so y = 5 - 1 - 3 =
        // 1, which puts the player at (2.5, 1), the key's ground at (7.5, 1) and the door at
        // (12.5, 1).
        Level();
        return PlayerLevel.Scene(
            "................",
            "................",
            "................",
            "..P....K....D...",
            "################");
    }

    // The cross-promotion button, as a menu holds it.
    public static MarketingButtonViewController MarketingButton(string url)
    {
        // Placed 400 pixels left of centre and 300 above it; no scene builder here adds it, so a
        // test places it in a menu itself.
        GameObject go = Button("Button Marketing", null, new Vector3(-400f, 300f, -1f), new Vector3(120f, 120f, 1f));
        MarketingButtonViewController marketing = go.AddComponent<MarketingButtonViewController>();
        marketing.button = go.AddComponent<UIButton>();
        marketing.buttonBackground = Child(go, "Background", Vector3.zero).AddComponent<UISprite>();
        marketing.level = GameLevel.Marketing;
        marketing.url = url;
        return marketing;
    }

    public static MarketingScreenViewController Marketing()
    {
        AddUICamera();
        // The collider and the texture share one full-screen object, so a tap anywhere reaches the
        // screen's controller.
        GameObject go = Button("Marketing Screen", null, Vector3.zero, new Vector3(Screen.width, Screen.height, 1f));
        MarketingScreenViewController screen = go.AddComponent<MarketingScreenViewController>();
        screen.screen = go.AddComponent<UITexture>();
        return screen;
    }

    // ---- parts ----
    static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        // With no parent, the object stays at the scene root and its local position is its world
        // position.
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = localPosition;
        return go;
    }

    static GameObject Button(string name, GameObject parent, Vector3 localPosition, Vector3 size)
    {
        GameObject go = Child(parent, name, localPosition);
        // The size is in world units, which the UI camera shows one to one as pixels.
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    static UITexture Texture(GameObject parent, string name)
    {
        UITexture texture = Child(parent, name, Vector3.zero).AddComponent<UITexture>();
        texture.alpha = 0f;
        return texture;
    }

    static UICheckbox Checkbox(GameObject parent, string name, bool startsChecked)
    {
        UICheckbox box = Child(parent, name, Vector3.zero).AddComponent<UICheckbox>();
        // The checkbox takes its first state from startsChecked when it starts, rather than from a
        // value set afterwards.
        box.startsChecked = startsChecked;
        return box;
    }
}
