/*
 * Serializable achievement record; progress.x is the value restored from saves, and a progress.y
 * of zero counts as no target yet.
 */
using UnityEngine;

[System.Serializable]
public class Achievement
{
    public string id;
    public int index;
    public string title;
    public string description;
    public AchievementRequirements requirements;
    public bool achieved;
    public Vector2 progress = Vector2.zero;
    public int rank = 1;
}
