// 2D Toolkit replacement: tk2dSpriteAnimation (a sprite's clip library), tk2dSpriteAnimationClip and tk2dSpriteAnimationFrame.
using System;
using UnityEngine;

// There is no art: a clip without frames is a placeholder, two frames at 2 fps (1 s), the second
// of which (at 0.5 s) triggers the clip's one event.
[Serializable]
public class tk2dSpriteAnimation
{
    public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

    public int GetClipIdByName(string name)
    {
        for (int i = 0; i < clips.Length; i++) if (clips[i] != null && clips[i].name == name) return i;
        return -1;
    }

    // The clip of that name, added as a placeholder that plays once when the library lacks it.
    internal int ClipIdFor(string name)
    {
        int id = GetClipIdByName(name);
        if (id >= 0) return id;
        tk2dSpriteAnimationClip[] grown = new tk2dSpriteAnimationClip[clips.Length + 1];
        Array.Copy(clips, grown, clips.Length);
        grown[clips.Length] = new tk2dSpriteAnimationClip { name = name };
        clips = grown;
        return clips.Length - 1;
    }
}

[Serializable]
public class tk2dSpriteAnimationClip
{
    public enum WrapMode { Once = 1 }

    public string name = "";
    public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
    public float fps = 2f;
    public WrapMode wrapMode = WrapMode.Once;

    internal void EnsureFrames()
    {
        if (frames != null && frames.Length > 0) return;
        fps = 2f;
        frames = new[] { new tk2dSpriteAnimationFrame(), new tk2dSpriteAnimationFrame { triggerEvent = true } };
    }
}

[Serializable]
public class tk2dSpriteAnimationFrame
{
    public bool triggerEvent;
}
