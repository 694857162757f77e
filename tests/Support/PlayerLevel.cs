// Shared test support: a small level as a level scene holds it, with the player and the camera that
// follows him: the tile map and its Environment colliders, the NodeGraphData, the LevelAttributes,
// the HUD's contextual button, the camera, and the player with the components his controller needs.
using StandIn;
using UnityEngine;

public static class PlayerLevel
{
    /// <summary>
    /// Builds the level, and the prefab the player loads, in a scene build. The picture's top row comes
    /// first; '#' is a solid tile, 'P' the player's spot (he stands on the tile below it), anything
    /// else is empty. Tile (x, y) fills [x, x+1] x [y, y+1] with y = 0 the bottom row, so the player
    /// at 'P' (x, y) stands at (x + 0.5, y).
    /// </summary>
    public static PlayerController Build(params string[] picture)
    {
        Host.RegisterPrefab("GUI/GameHint", () =>
        {
            GameObject hint = new GameObject("GameHint");
            hint.AddComponent<GameHint>().message = hint.AddComponent<tk2dAnimatedSprite>();
            return hint;
        });
        return Host.Build(() =>
        {
            Vector3 spot = Vector3.zero;
            for (int y = 0; y < picture.Length; y++)
            {
                int x = picture[picture.Length - 1 - y].IndexOf('P');
                if (x >= 0) spot = new Vector3(x + 0.5f, y, 0f);
            }
            Tiles(picture);
            new GameObject("LevelAttributes").AddComponent<LevelAttributes>();
            Contextual();
            Camera(spot);
            return Player(spot);
        });
    }

    /// <summary>The tile map of the picture, one BoxCollider per row's run of solid tiles, and the graph.</summary>
    public static NodeGraphData Tiles(params string[] picture)
    {
        int height = picture.Length, width = picture[0].Length;
        tk2dTileMap map = new GameObject("TileMap").AddComponent<tk2dTileMap>();
        map.width = width;
        map.height = height;
        for (int y = 0; y < height; y++)
        {
            string row = picture[height - 1 - y];
            for (int x = 0; x < width; x++)
            {
                if (row[x] != '#') continue;
                int start = x;
                for (; x < width && row[x] == '#'; x++) map.SetTile(x, y, 0, 0);
                GameObject run = new GameObject("Ground");
                run.layer = CollisionLayer.Environment;
                run.tag = "Environment";
                run.transform.parent = map.transform;
                run.transform.position = new Vector3((start + x) * 0.5f, y + 0.5f, 0f);
                run.AddComponent<BoxCollider>().size = new Vector3(x - start, 1f, 1f);
            }
        }
        NodeGraphData graph = new GameObject("NodeGraph").AddComponent<NodeGraphData>();
        graph.tileMap = map;
        return graph;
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

    /// <summary>The level camera, orthographic, 10 units in front of the player's plane.</summary>
    public static SideScrollingCamera Camera(Vector3 lookAt)
    {
        GameObject go = new GameObject("Main Camera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(lookAt.x, lookAt.y, -10f);
        go.AddComponent<Camera>().orthographic = true;
        return go.AddComponent<SideScrollingCamera>();
    }

    /// <summary>
    /// The player, standing at position (his feet): a 0.8 x 1.8 capsule on the Player layer, his
    /// controller with what it requires, the animation, camera target, ragdoll, input marker and root.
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
        data.root = new GameObject("Root_M").transform;
        data.root.parent = go.transform;
        data.root.localPosition = Vector3.zero;
        data.handOfGod_Ref = Host.BuildAsset(() =>
        {
            GameObject marker = new GameObject("HandOfGod");
            marker.AddComponent<LANROTOInputMarker>().marker = marker.AddComponent<UISprite>();
            return marker;
        });
        return controller;
    }

    /// <summary>Taps the screen where the camera shows a world point.</summary>
    public static void TapAt(Vector3 world)
    {
        Host.Tap(SideScrollingCamera.GetActiveCamera().camera.WorldToScreenPoint(world));
    }

    public static PlayerState State(this PlayerController player)
    {
        return (PlayerState)player.GetComponent<PlayerData>().State;
    }
}
