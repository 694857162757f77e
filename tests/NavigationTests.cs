/*
 * Builds tile levels from text pictures, where '#' is a solid tile, and checks the node graph made
 * from them. The checks cover ground nodes on tile tops, ledges with fall, climb and jump links,
 * box platforms relinked as they move, and paths found over these links for the player and for
 * enemies. Most tests build with Host.Build and step at least one frame before reading nodes, then
 * look nodes up by world position with NodeAt. The helpers follow an active link of a given type,
 * make a kinematic jumper and make a box platform with one node on its top.
 */
using System.Collections.Generic;
using System.Linq;
using LANROTO.DataStructure;
using LANROTO.PathFinding;
using StandIn;
using UnityEngine;
using Xunit;

public class NavigationTests : GameTest
{
    // A low platform (nodes at y 2, x 0.5..2.5), a floor in the gap (y 1, x 3.5..8.5) and a high
    // platform behind a two-tile wall (y 3, x 9.5..11.5).
    static readonly string[] TwoHeights = {
        "............",
        "............",
        "............",
        ".........###",
        "###......###",
        "############" };

    static Node Active(Node from, Node.Type type)
    {
        // Returns the first active linked node of the given type, or null.
        return from.linkedNodes.FirstOrDefault(n => n.type == type && n.active);
    }

    // Ledge -> fall node -> the fall's landing -> the ground node it lands on.
    static Node FallTarget(Node ledge)
    {
        Node fall = Active(ledge, Node.Type.Fall);
        // The fall's first link is its landing, and the landing's first link is the ground node;
        // null when the ledge has no active fall.
        return fall == null ? null : fall.linkedNodes[0].linkedNodes.FirstOrDefault();
    }

    static PlayerJump Jumper(string name)
    {
        GameObject go = new GameObject(name);
        // Kinematic, so physics does not move the jumper.
        go.AddComponent<Rigidbody>().isKinematic = true;
        return go.AddComponent<PlayerJump>();
    }

    // A node platform: a box collider on the Environment layer whose top holds one node transform.
    static T Plank<T>(Vector3 top, float height) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.layer = CollisionLayer.Environment;
        // Centring the box half its height below the top puts its upper face at top: a top at y 2
        // with height 1 gives a centre at y 1.5 and a box from 1 to 2.
        go.transform.position = top + Vector3.down * height * 0.5f;
        go.AddComponent<BoxCollider>().size = new Vector3(1f, height, 1f);
        Transform node = new GameObject("Node").transform;
        node.parent = go.transform;
        node.position = top;
        T platform = go.AddComponent<T>();
        // Reflection sets a public field named "nodes" on whatever platform type T is, holding the
        // single node transform.
        typeof(T).GetField("nodes").SetValue(platform, new[] { node });
        return platform;
    }

    [Fact]
    public void TileMapGivesGroundLedgesFallClimbAndJumpLinks()
    {
        PlayerJump jump = null;
        NodeGraphData level = Host.Build(() => { jump = Jumper("Player"); return TileLevel.Build(TwoHeights); });
        Host.Step(1);
        // The jump actor is added after the first frame, once the graph built from the tile map
        // exists.
        level.AddJumpActor(jump);

        // Ground nodes: 3 on the low platform, 6 on the floor (x 3.5 to 8.5) and 3 on the high
        // platform, 12 in all.
        Assert.Equal(12, level.nodeGraph.nodes.Count(n => n.type == Node.Type.Ground));
        GroundNode lowLedge = (GroundNode)level.NodeAt(2.5f, 2f), floorLedge = (GroundNode)level.NodeAt(8.5f, 1f);
        Assert.True(lowLedge.isLedge && floorLedge.isLedge);
        Assert.False(((GroundNode)level.NodeAt(5.5f, 1f)).isLedge);
        // The picture is six tiles high and the low platform's top is at y 2, so 6 - 2 = 4 tiles
        // of clearance.
        Assert.Equal(4f, lowLedge.clearance);

        // From the ledge at (2.5, 2) the fall lands one tile down, on the floor's first node at
        // (3.5, 1).
        Assert.Same(level.NodeAt(3.5f, 1f), FallTarget(lowLedge));
        Assert.Equal(1f, ((FallNode)Active(lowLedge, Node.Type.Fall)).fallHeight, 3);

        // The floor ledge at (8.5, 1) climbs 2 to the right, onto the high platform's first node
        // at (9.5, 3).
        ClimbNode climb = (ClimbNode)Active(floorLedge, Node.Type.Climb);
        Assert.Equal(2f, climb.climbHeight);
        Assert.Equal(ClimbNode.Direction.right, climb.climbDirection);
        Assert.Same(level.NodeAt(9.5f, 3f), climb.linkedNodes.Single());

        JumpNode jumpNode = (JumpNode)Active(lowLedge, Node.Type.Jump);
        Assert.Same(jump, jumpNode.actor);
        Assert.Same(jumpNode.landing, jumpNode.linkedNodes.Single());
        // The jump's only link is its landing, which links to the floor at (5.5, 1).
        Assert.Same(level.NodeAt(5.5f, 1f), jumpNode.landing.linkedNodes.Single());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ASecondTileMapLeavesNoJumpsOffTheFirstOnesLedges()
    {
        PlayerJump jump = null;
        NodeGraphData level = Host.Build(() => { jump = Jumper("Player"); return TileLevel.Build(TwoHeights); });
        Host.Step(1);
        level.AddJumpActor(jump);
        // Reflection reaches the private builder so the same tile map can be set again. After
        // adding the actor once more, every jump node must still hang off a ledge that is in the
        // current graph.
        object builder = typeof(NodeGraphData).GetField("nodeGraphBuilder", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(level);
        ((tk2dNodeGraphBuilder)builder).SetTileMap(level.tileMap);
        level.AddJumpActor(jump);

        List<JumpNode> jumps = level.nodeGraph.nodes.OfType<JumpNode>().ToList();
        Assert.Equal(6, jumps.Count);
        Assert.All(jumps, j => Assert.Contains(j.ledge, level.nodeGraph.nodes));
    }

    // A jump node queued by an area update before any rebuild reads its ledge's (not yet linked) fall
    // node; one removed while still queued is not put back on its ledge.
    [Fact]
    public void JumpNodeManagerUpdatesQueuedNodesAndForgetsRemovedOnes()
    {
        JumpNodeManager manager = new JumpNodeManager();
        PlayerJump jump = Jumper("Player");
        manager.AddJumpActor(jump);
        Platform platform = new Platform();
        // Two ground nodes, at the origin and at (1, 0, 0), both inside the rectangle updated
        // below (x -1 to 2, y -1 to 1).
        platform.nodes = new List<Node> { new GroundNode(), new GroundNode { position3 = Vector3.right } };
        manager.AddPlatform(platform);

        manager.UpdateJumpNodesForArea(new Rect(-1f, -1f, 3f, 2f));
        manager.Update();
        Assert.Contains(manager.JumpNodes, n => !n.active);
        manager.RemoveJumpActor(jump);
        manager.Update();
        Assert.DoesNotContain(platform.nodes.SelectMany(n => n.linkedNodes), n => n.type == Node.Type.Jump);
    }

    [Fact]
    public void SpatialHashesFindObjectsOnlyInTheCellsTheyCover()
    {
        // Cell size 10. The query at (0, 1) with range 1 must return the object there and not the
        // one at (9, 0).
        SpatialHash<string> grid = new SpatialHash<string>(10f);
        grid[9, 0] = "end of row 0";
        grid[0, 1] = "start of row 1";
        Assert.Equal(new[] { "start of row 1" }, grid.getObjectsInRange(0, 1, 1));

        SpatialHash2 hash = new SpatialHash2(1f);
        // With cells of size 1 the plank spans x 0.5 to 1.2, so the small box at x 1.1 falls in a
        // cell it covers.
        hash.SetObject("plank", new Rect(0.5f, 0f, 0.7f, 0.1f));
        Assert.Equal(new object[] { "plank" }, hash.GetObjectsForBox(new Rect(1.1f, 0f, 0.05f, 0.05f)));
    }

    [Theory]
    [InlineData(4f)]    // a tap in the air above the high platform: the floor under the finger
    [InlineData(2.5f)]  // a tap inside its solid tile: the surface above it
    public void TappedScreenPointGetsAPathOverTheLinks(float tapY)
    {
        EntityPathPainter painter = null;
        Camera cam = null;
        NodeGraphData level = Host.Build(() =>
        {
            cam = PlayerLevel.Camera(new Vector3(6f, 3f, 0f)).camera;
            PlayerJump jump = Jumper("Player");
            // The player stands above the low platform's node at (1.5, 2).
            jump.transform.position = new Vector3(1.5f, 2.5f, 0f);
            jump.gameObject.AddComponent<EntityData>();
            painter = jump.gameObject.AddComponent<EntityPathPainter>();
            return TileLevel.Build(TwoHeights);
        });
        Host.Step(1);
        level.AddJumpActor(painter.GetComponent<PlayerJump>());

        // Both tap heights, in the air at y 4 or inside the solid tile at y 2.5, must lead to the
        // high platform's node at (10.5, 3).
        Path path = painter.FindPathToScreenPoint(cam.WorldToScreenPoint(new Vector3(10.5f, tapY, 0f)), null);

        Assert.Same(level.NodeAt(1.5f, 2f), path.Nodes.First());
        Assert.Same(level.NodeAt(10.5f, 3f), path.Nodes.Last());
        Assert.Contains(path.Nodes, n => n.type == Node.Type.Fall);
        Assert.Contains(path.Nodes, n => n.type == Node.Type.Climb);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void EnemyFindsTheEndOfItsPlatformAndAPathToATarget()
    {
        EnemyPathFinder enemy = null;
        NodeGraphData level = Host.Build(() =>
        {
            enemy = new GameObject("Enemy").AddComponent<EnemyPathFinder>();
            // The enemy stands over the floor node at (4.5, 1).
            enemy.transform.position = new Vector3(4.5f, 1.3f, 0f);
            return TileLevel.Build(TwoHeights);
        });
        Host.Step(1);

        Path right = enemy.GetPathToEndOfPlatform(Vector3.right);
        // Going right, the path walks the floor node by node to the ledge at x 8.5.
        Assert.Equal(new[] { 4.5f, 5.5f, 6.5f, 7.5f, 8.5f }, right.Nodes.Select(n => n.position3.x));
        Assert.Same(level.NodeAt(3.5f, 1f), enemy.GetPathToEndOfPlatform(Vector3.left).Nodes.Last());

        Path up = enemy.GetPathToTarget(new Vector3(10.5f, 3.2f, 0f));
        Assert.Same(level.NodeAt(10.5f, 3f), up.Nodes.Last());
        // The path ends climb, (9.5, 3), (10.5, 3), so the climb is third from last.
        Assert.Equal(Node.Type.Climb, up.Nodes[up.Nodes.Count - 3].type);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void PushedBoxPlatformIsRelinkedWhereItStopsAndUnlinkedWhenRemoved()
    {
        // Ledges at (2.5, 2) and (7.5, 2) with a floor between them (y 1, x 3.5..6.5).
        PushPullObject box = null;
        NodeGraphData level = Host.Build(() =>
        {
            // The box's top at (3.5, 2) is level with the left ledge, and the box fills the gap's
            // first floor tile.
            box = Plank<PushPullObject>(new Vector3(3.5f, 2f, 0f), 1f);
            box.gameObject.AddComponent<Rigidbody>();
            return TileLevel.Build(
                "..........",
                "..........",
                "..........",
                "###....###",
                "##########");
        });
        Host.Step(2);
        Node left = level.NodeAt(2.5f, 2f), right = level.NodeAt(7.5f, 2f), boxNode = level.NodeAt(3.5f, 2f);
        Assert.Contains(boxNode, left.linkedNodes);
        Assert.Contains(left, boxNode.linkedNodes);

        // Pushed to the right until it stands against the far ledge's wall, then let go.
        for (int frame = 0; frame < 90; frame++)
        {
            box.rigidbody.velocity = new Vector3(3f, 0f, 0f);
            Host.Step(1);
        }
        box.rigidbody.velocity = Vector3.zero;
        Host.Step(2);
        Assert.Equal(6.5f, boxNode.position3.x, 2);
        Assert.DoesNotContain(boxNode, left.linkedNodes);
        // With the box gone from the gap, the left ledge falls onto the floor node at (3.5, 1)
        // again.
        Assert.Same(level.NodeAt(3.5f, 1f), FallTarget(left));
        Assert.Contains(boxNode, right.linkedNodes);
        Assert.Contains(right, boxNode.linkedNodes);
        // The floor node under the box's new place is obstructed by the box's collider.
        Assert.Same(box.collider, level.NodeAt(6.5f, 1f).obstruction);

        // Removal takes the node out of the graph, unlinks it from the right ledge and clears the
        // obstruction below it.
        box.RemoveFromNodeGraphData();
        Assert.DoesNotContain(boxNode, level.nodeGraph.nodes);
        Assert.DoesNotContain(boxNode, right.linkedNodes);
        Assert.Null(level.NodeAt(6.5f, 1f).obstruction);
        Assert.Empty(Host.Exceptions);
    }

    // The ledge at (2.5, 2) beside a wall two tiles high: it climbs, or (with no room) neither climbs nor falls.
    [Theory]
    [InlineData(true, "......", "......", "...###", "...###", "######", "######")]   // a wall within reach
    [InlineData(false, "......", "......", "..####", "...###", "######", "######")]  // the same wall under a ceiling
    public void LedgeClimbsAWallBesideItUnlessACeilingIsOverIt(bool climbs, params string[] picture)
    {
        NodeGraphData level = Host.Build(() => TileLevel.Build(picture));
        Host.Step(1);
        Node ledge = level.NodeAt(2.5f, 2f);

        Node climb = Active(ledge, Node.Type.Climb);
        Assert.Equal(climbs, climb != null);
        // The wall's top is at y 4, so the climb lands on (3.5, 4).
        if (climb != null) Assert.Same(level.NodeAt(3.5f, 4f), climb.linkedNodes.Single());
        // A wall directly beside the ledge leaves no fall in either case.
        Assert.Null(FallTarget(ledge));
    }

    [Theory]
    [InlineData(2f, true)]     // level with the ledge: walked across
    [InlineData(1.5f, false)]  // half a tile lower: fallen onto
    public void PlatformLevelWithALedgeIsBridgedBothWays(float top, bool bridged)
    {
        BaseNodePlatform plank = null;
        NodeGraphData level = Host.Build(() =>
        {
            // A half-tile plank whose node sits beside the ledge at (2.5, 2), either level with it
            // or half a tile lower.
            plank = Plank<BaseNodePlatform>(new Vector3(3.5f, top, 0f), 0.5f);
            return TileLevel.Build("......", "......", "......", "###...", "######");
        });
        Host.Step(1);
        Node ledge = level.NodeAt(2.5f, 2f), plankNode = level.NodeAt(3.5f, top);

        Assert.Equal(bridged, ledge.linkedNodes.Contains(plankNode));
        Assert.Equal(bridged, plankNode.linkedNodes.Contains(ledge));
        Assert.Equal(!bridged, Active(ledge, Node.Type.Fall) != null);

        // After the plank rises 4 units and a frame runs, the nearest ground node to its new top
        // is the same node, so the node has moved with the plank.
        plank.transform.position += Vector3.up * 4f;
        Host.Step(1);
        Assert.Same(plankNode, level.nodeGraph.FindNearestNode(new Vector3(3.5f, top + 4f, 0f), Node.Type.Ground, true));
    }

    [Theory]
    [InlineData(false)]  // lands on the floor
    [InlineData(true)]   // meets the side of an overhang, away from any ground
    public void JumpLandsOnTheGroundNearestTheEndOfItsFlight(bool overhang)
    {
        PlayerJump jump = null;
        NodeGraphData level = Host.Build(() =>
        {
            jump = Jumper("Player");
            // The overhang fills x 4 to 6 at y 2 to 3, in the way of the jump from the ledge at
            // (2.5, 2).
            return TileLevel.Build("......", "......", "......", overhang ? "....##" : "......", "###...", "######");
        });
        Host.Step(1);
        level.AddJumpActor(jump);

        JumpNode jumpNode = (JumpNode)Active(level.NodeAt(2.5f, 2f), Node.Type.Jump);
        Assert.Equal(!overhang, jumpNode.landing.active);
        if (!overhang) Assert.Same(level.NodeAt(5.5f, 1f), jumpNode.landing.linkedNodes.Single());
        // Without the overhang the flight ends near x 5.8 and lands on (5.5, 1); with it the
        // flight stops at the overhang's side at x 4 and its landing is inactive.
        Assert.Equal(overhang ? 4f : 5.8f, jumpNode.trajectory.Last().x, 1);
    }

    [Fact]
    public void NodeUnderAPlatformIsObstructedUnlessItsColliderIsIgnored()
    {
        DynamicPlatform crate = null;
        EnemyPathFinder enemy = null;
        NodeGraphData level = Host.Build(() =>
        {
            // The crate fills the tile above the floor node at (3.5, 1), with its own node on top
            // at (3.5, 2).
            crate = Plank<DynamicPlatform>(new Vector3(3.5f, 2f, 0f), 1f);
            enemy = new GameObject("Enemy").AddComponent<EnemyPathFinder>();
            enemy.transform.position = new Vector3(1.5f, 1.2f, 0f);
            return TileLevel.Build("........", "........", "........", "########");
        });
        Host.Step(2);
        Node under = level.NodeAt(3.5f, 1f);
        Assert.Same(crate.collider, under.obstruction);

        // The path cannot use the obstructed floor node, so it goes over the crate's top node.
        Path over = enemy.GetPathToTarget(new Vector3(5.5f, 1.2f, 0f));
        Assert.DoesNotContain(under, over.Nodes);
        Assert.Contains(level.NodeAt(3.5f, 2f), over.Nodes);

        // When the crate's collider is passed in to be ignored, the path runs straight along the
        // floor from 1.5 to 5.5.
        Path through = enemy.GetPathToTarget(new Vector3(5.5f, 1.2f, 0f), crate.collider);
        Assert.Equal(new[] { 1.5f, 2.5f, 3.5f, 4.5f, 5.5f }, through.Nodes.Select(n => n.position3.x));
    }
}
