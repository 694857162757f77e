// Shared test support: a small level as a level scene holds it, with the player and the camera that
// follows him: the tile map and its Environment colliders (TileLevel), the NodeGraphData, the
// LevelAttributes, the HUD's contextual button, the camera, the player with the components his
// controller needs, and the level's key and exit door.
using StandIn;
using UnityEngine;

public static class PlayerLevel
{
    /// <summary>A floor with the player at its left.</summary>
    public static readonly string[] Flat = {
        "................",
        "................",
        "................",
        "................",
        "..P.............",
        "################" };

    /// <summary>
    /// Builds the level, with its LevelAttributes, in a scene build. The picture's top row comes first;
    /// '#' is a solid tile, 'P' the player's spot (he stands on the tile below it), 'K' the key and 'D'
    /// the exit door, anything else is empty. Tile (x, y) fills [x, x+1] x [y, y+1] with y = 0 the
    /// bottom row, so the player at 'P' (x, y) stands at (x + 0.5, y).
    /// </summary>
    public static PlayerController Build(params string[] picture)
    {
        return Host.Build(() =>
        {
            new GameObject("LevelAttributes").AddComponent<LevelAttributes>();
            return Scene(picture);
        });
    }

    /// <summary>The level's objects of Build but the LevelAttributes, for a scene builder.</summary>
    public static PlayerController Scene(params string[] picture)
    {
        Host.RegisterPrefab("GUI/GameHint", () =>
        {
            GameObject hint = new GameObject("GameHint");
            hint.AddComponent<GameHint>().message = hint.AddComponent<tk2dAnimatedSprite>();
            return hint;
        });
        Vector3 spot = Vector3.zero;
        TileLevel.Build(picture);
        for (int y = 0; y < picture.Length; y++)
            for (int x = 0; x < picture[0].Length; x++)
            {
                Vector3 at = new Vector3(x + 0.5f, y, 0f);
                switch (picture[picture.Length - 1 - y][x])
                {
                    case 'P': spot = at; break;
                    case 'K': Key(at); break;
                    case 'D': Door(at); break;
                }
            }
        Contextual();
        Camera(spot);
        return Player(spot);
    }

    /// <summary>The HUD's contextual button, which the idle player shows and reads.</summary>
    public static LANROTOInputContextual Contextual()
    {
        GameObject button = new GameObject("Button Contextual");
        LANROTOInputContextual contextual = button.AddComponent<LANROTOInputContextual>();
        contextual.buttonBackground = new GameObject("Background").AddComponent<UISprite>();
        contextual.buttonBackground.transform.parent = button.transform;
        return contextual;
    }

    /// <summary>The main camera, orthographic, 10 units in front of the plane it looks at.</summary>
    public static Camera MainCamera(Vector3 lookAt)
    {
        GameObject go = new GameObject("Main Camera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(lookAt.x, lookAt.y, -10f);
        Camera cam = go.AddComponent<Camera>();
        cam.orthographic = true;
        return cam;
    }

    /// <summary>The level camera: the main camera, following the player.</summary>
    public static SideScrollingCamera Camera(Vector3 lookAt)
    {
        return MainCamera(lookAt).gameObject.AddComponent<SideScrollingCamera>();
    }

    /// <summary>
    /// The player, standing at position (his feet): a 0.8 x 1.8 capsule on the Player layer, his
    /// controller with what it requires, the animation, camera target, ragdoll, input marker and the
    /// skeleton's root bone (seen by the camera) under the path the death states look it up by.
    /// </summary>
    public static PlayerController Player(Vector3 position)
    {
        GameObject go = new GameObject("Player");
        go.tag = "Player";
        go.layer = CollisionLayer.Player;
        go.transform.position = position;
        CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
        capsule.center = new Vector3(0f, 0.9f, 0f);
        capsule.height = 1.8f;
        capsule.radius = 0.4f;
        go.AddComponent<Animation>();

        PlayerController controller = go.AddComponent<PlayerController>();
        controller.baseMaterial = new PhysicMaterial("PlayerBase") { dynamicFriction = 1f, staticFriction = 1f, frictionCombine = PhysicMaterialCombine.Maximum };
        controller.slipperyMaterial = new PhysicMaterial("PlayerSlippery") { dynamicFriction = 0f, staticFriction = 0f, frictionCombine = PhysicMaterialCombine.Minimum };
        capsule.material = controller.baseMaterial;
        go.GetComponent<PlayerMovement>().runSpeed = 4f;

        go.AddComponent<PlayerAnimationController>().layersToSync = new int[0];
        PlayerCameraTargetController target = go.AddComponent<PlayerCameraTargetController>();
        target.lookAheadX = new Vector2(0.6f, 0.4f);
        target.lookAheadY = new Vector2(0.6f, 0.4f);
        go.AddComponent<PlayerRagdoll>().ragdoll_ref = Host.BuildAsset(() =>
        {
            GameObject ragdoll = new GameObject("Ragdoll");
            ragdoll.AddComponent<BoxCollider>().size = new Vector3(0.8f, 1.8f, 0.8f);
            ragdoll.AddComponent<Rigidbody>();
            return ragdoll;
        });

        PlayerData data = go.GetComponent<PlayerData>();
        Transform bone = go.transform;
        foreach (string name in new[] { "Main", "FKSystem", "CenterExtra_M", "Center_M", "Root_M" })
        {
            Transform child = new GameObject(name).transform;
            child.parent = bone;
            child.localPosition = Vector3.zero;
            bone = child;
        }
        bone.gameObject.AddComponent<MeshRenderer>();
        data.root = bone;
        data.handOfGod_Ref = Host.BuildAsset(() =>
        {
            GameObject marker = new GameObject("HandOfGod");
            marker.AddComponent<LANROTOInputMarker>().marker = marker.AddComponent<UISprite>();
            return marker;
        });
        return controller;
    }

    /// <summary>The level's key, a trigger the player collects, half a tile above the ground.</summary>
    public static KeyCollectible Key(Vector3 ground)
    {
        GameObject go = new GameObject("Key");
        go.transform.position = ground + Vector3.up * 0.5f;
        go.AddComponent<BoxCollider>().isTrigger = true;
        KeyCollectible key = go.AddComponent<KeyCollectible>();
        key.ItemType = BaseStatisticVO.Item.Key;
        return key;
    }

    /// <summary>
    /// The exit door standing on the ground: its swinging door, and its selector (a trigger on the
    /// Selector layer that a tap finds) with the exit node at the door's foot.
    /// </summary>
    public static DoorEnd Door(Vector3 ground)
    {
        GameObject go = new GameObject("DoorEnd");
        go.transform.position = ground;
        DoorEnd door = go.AddComponent<DoorEnd>();
        door.doorProp = go.AddComponent<DoorProp>();
        door.doorProp.autoPlay = false;
        door.doorProp.door = new GameObject("Door").transform;
        door.doorProp.door.parent = go.transform;
        door.doorProp.door.localPosition = Vector3.zero;

        door.interactiveSelector = Selector(go.transform, Vector3.up, new Vector3(1f, 2f, 1f)).AddComponent<InteractiveSelector>();
        door.interactiveSelector.nodeType = LANROTO.PathFinding.InteractiveNode.Type.Exit;
        door.interactiveSelector.interactiveItem = go;
        door.interactiveSelector.nodeTransform = go.transform;
        return door;
    }

    /// <summary>A selector under parent, where a tap works the object: a trigger box on the Selector layer, tagged so.</summary>
    public static GameObject Selector(Transform parent, Vector3 localPosition, Vector3 size)
    {
        GameObject go = new GameObject("Selector");
        go.tag = "Selector";
        go.layer = LayerMask.NameToLayer("Selector");
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = true;
        return go;
    }

    /// <summary>Where the main camera shows a world point on the screen.</summary>
    public static Vector2 ScreenOf(Vector3 world)
    {
        return UnityEngine.Camera.main.WorldToScreenPoint(world);
    }

    /// <summary>Taps the screen where the main camera shows a world point.</summary>
    public static void TapAt(Vector3 world)
    {
        Host.Tap(ScreenOf(world));
    }

    public static PlayerState State(this PlayerController player)
    {
        return (PlayerState)player.GetComponent<PlayerData>().State;
    }
}
