// 2D Toolkit replacement: tk2dTileMap, a grid of tile ids in layers that the host sets, placed by the map's transform.
using System;
using UnityEngine;

// Tile (x, y) has its origin at tileOrigin + (x * tileSize.x, y * tileSize.y) in the map's local
// space; -1 is an empty tile. The host fills the grid with SetTile.
public class tk2dTileMap : MonoBehaviour
{
    public int width = 128;
    public int height = 128;
    public Vector3 tileSize = Vector3.one;
    public Vector3 tileOrigin = Vector3.zero;

    int[][] layerTiles = new int[0][];
    int tilesWidth, tilesHeight;

    public void SetTile(int x, int y, int layer, int tileId)
    {
        if (x < 0 || y < 0 || x >= width || y >= height || layer < 0) return;
        Layer(layer)[y * width + x] = tileId;
    }

    public int GetTile(int x, int y, int layer)
    {
        if (x < 0 || y < 0 || x >= width || y >= height || layer < 0 || layer >= layerTiles.Length) return -1;
        return Layer(layer)[y * width + x];
    }

    public Vector3 GetTilePosition(int x, int y)
    {
        return transform.TransformPoint(tileOrigin + new Vector3(x * tileSize.x, y * tileSize.y, 0f));
    }

    // The tile holding a world position; false when it is outside the map.
    public bool GetTileAtPosition(Vector3 position, out int x, out int y)
    {
        Vector3 local = transform.InverseTransformPoint(position) - tileOrigin;
        // A hair of slack, so a tile's own origin (as GetTilePosition gives it) maps back to that tile.
        x = Mathf.FloorToInt(local.x / tileSize.x + 1e-4f);
        y = Mathf.FloorToInt(local.y / tileSize.y + 1e-4f);
        return x >= 0 && y >= 0 && x < width && y < height;
    }

    public int GetTileIdAtPosition(Vector3 position, int layer)
    {
        int x, y;
        return GetTileAtPosition(position, out x, out y) ? GetTile(x, y, layer) : -1;
    }

    // The layer's grid, grown to the layer count and re-laid out (keeping tiles) when the size changed.
    int[] Layer(int layer)
    {
        if (tilesWidth != width || tilesHeight != height)
        {
            int[][] resized = new int[layerTiles.Length][];
            for (int l = 0; l < layerTiles.Length; l++)
            {
                resized[l] = Empty();
                for (int y = 0; y < Math.Min(height, tilesHeight); y++)
                    for (int x = 0; x < Math.Min(width, tilesWidth); x++)
                        resized[l][y * width + x] = layerTiles[l][y * tilesWidth + x];
            }
            layerTiles = resized;
            tilesWidth = width; tilesHeight = height;
        }
        if (layer >= layerTiles.Length)
        {
            int[][] grown = new int[layer + 1][];
            Array.Copy(layerTiles, grown, layerTiles.Length);
            for (int l = layerTiles.Length; l <= layer; l++) grown[l] = Empty();
            layerTiles = grown;
        }
        return layerTiles[layer];
    }

    int[] Empty()
    {
        int[] tiles = new int[width * height];
        for (int i = 0; i < tiles.Length; i++) tiles[i] = -1;
        return tiles;
    }
}
