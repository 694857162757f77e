// Shared test support for the pickups and the player's tools: PlayerLevel's level with the player's
// materials and hand, and the in-game HUD under its own NGUI camera: the contextual button and the
// inventory (held tool's icon, held at the screen's bottom right by its anchor and slid by its tween;
// a click uses the tool), with the touch filter that keeps HUD touches away from the player.
using System;
using StandIn;
using UnityEngine;

public static class ToolScenes
{
    public static Camera Hud;
    public static InventoryController Inventory;
    public static LANROTOInputContextual Contextual;

    /// <summary>Builds the level of the picture (see PlayerLevel.Build) with the rig and the HUD; extras
    /// adds a tool's objects in the same scene build. Runs until the player stands idle.</summary>
    public static PlayerController Level(Action<PlayerController> extras, params string[] picture)
    {
        FlowScenes.Achievements();
        PlayerController player = Host.Build(() =>
        {
            PlayerController p = PlayerLevel.Build(picture);
            Rig(p.GetComponent<PlayerData>());
            BuildHud(p.GetComponent<PlayerData>());
            if (extras != null) extras(p);
            return p;
        });
        Host.RunUntil(() => player.State() == PlayerState.Idle, 3f);
        return player;
    }

    // What the states look up: the rim, blink and camouflage materials that the root bone's renderer
    // wears, and the hand that holds props.
    static void Rig(PlayerData data)
    {
        data.root.renderer.material = data.rimMaterial = new Material { name = "Rim" };
        data.camoMaterial = new Material { name = "Camo" };
        data.blinkMaterial = new Material { name = "Blink" };
        Transform hand = new GameObject("PlayerHandPropAttachment").transform;
        hand.parent = data.transform;
        hand.localPosition = new Vector3(0.3f, 1f, 0f);
    }

    static void BuildHud(PlayerData data)
    {
        GameObject go = new GameObject("UI Camera");
        go.transform.position = new Vector3(100f, 0f, -10f);
        Hud = go.AddComponent<Camera>();
        Hud.orthographic = true;
        Hud.cullingMask = (1 << LayerMask.NameToLayer("UI")) | (1 << LayerMask.NameToLayer("InGameUI"));
        go.AddComponent<UICamera>();
        new GameObject("Touch filter").AddComponent<FingerGesturesGUIFilter>().guiCamera = Hud;

        Contextual = UnityEngine.Object.FindObjectOfType<LANROTOInputContextual>();   // the level's, put on the HUD
        Contextual.gameObject.AddComponent<BoxCollider>();
        Contextual.transform.position = new Vector3(105f, -1.5f, 0f);

        GameObject button = PropScenes.Block("Inventory", new Vector3(105f, -3.5f, 0f), Vector3.one);
        button.layer = LayerMask.NameToLayer("InGameUI");
        Inventory = button.AddComponent<InventoryController>();
        Inventory.playerData = data;
        UIAnchor anchor = button.AddComponent<UIAnchor>();
        anchor.uiCamera = Hud;
        anchor.side = UIAnchor.Side.BottomRight;
        Inventory.visualTween = button.AddComponent<TweenAnchorOffset>();
        Inventory.inventoryView = button.AddComponent<tk2dAnimatedSprite>();
        button.AddComponent<UIButtonMessage>().functionName = "UseCurrentInventoryItem";
    }

    /// <summary>The HUD's inventory slid in (offset 0) or out (0.2) once its tween has run.</summary>
    public static float InventoryOffset { get { return Inventory.visualTween.offset.x; } }

    /// <summary>The player is handed a tool, as a parcel does.</summary>
    public static void Give(this PlayerController player, Parcel.Type tool)
    {
        player.GetComponent<PlayerInventory>().AddItem(tool);
    }

    /// <summary>Taps the HUD's inventory: the player uses the held tool.</summary>
    public static void UseTool()
    {
        Host.Tap(Hud.WorldToScreenPoint(Inventory.transform.position));
    }

    /// <summary>Holds the contextual button (finger 1) for the frames, then lets go.</summary>
    public static void PressContextual(int frames = 20)
    {
        Host.TouchDown(1, Hud.WorldToScreenPoint(Contextual.transform.position));
        Host.Step(frames);
        Host.TouchUp(1);
        Host.Step(1);
    }
}
