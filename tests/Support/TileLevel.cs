// Shared test support: a small level drawn as a picture, as a level scene holds it: the tk2d tile map,
// the Environment colliders of its solid tiles, and the NodeGraphData that builds the navigation graph.
using LANROTO.PathFinding;
using UnityEngine;

public static class TileLevel
{
    /// <summary>
    /// Builds the level; call it inside Host.Build, so NodeGraphData wakes once the map is filled.
    /// The picture's top row comes first; '#' is a solid tile, anything else is empty. Tile (x, y) fills
    /// [x, x+1] x [y, y+1], y = 0 being the bottom row, so a ground node stands at (x + 0.5, y + 1).
    /// Each row's run of solid tiles gets one BoxCollider (depth 1) on the Environment layer, tagged so.
    /// </summary>
    public static NodeGraphData Build(params string[] picture)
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

    /// <summary>The graph's node of the given type at a position (null if none).</summary>
    public static Node NodeAt(this NodeGraphData graph, float x, float y, Node.Type type = Node.Type.Ground)
    {
        return graph.nodeGraph.nodes.Find(n => n.type == type && (n.position3 - new Vector3(x, y, 0f)).sqrMagnitude < 1e-4f);
    }
}
