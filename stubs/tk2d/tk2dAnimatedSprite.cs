// 2D Toolkit replacement: tk2dAnimatedSprite, which plays clips frame by frame and raises its event and completion delegates.
using System;
using UnityEngine;

// Any clip name plays: a name missing from anim becomes a placeholder clip that plays once (1 s, its
// event at 0.5 s). A clip the host declares in anim with wrapMode Loop loops and never completes.
public class tk2dAnimatedSprite : MonoBehaviour
{
    public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);
    public delegate void AnimationEventDelegate(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum);

    public tk2dSpriteAnimation anim = new tk2dSpriteAnimation();
    public int clipId = -1;
    public AnimationCompleteDelegate animationCompleteDelegate;
    public AnimationEventDelegate animationEventDelegate;

    tk2dSpriteAnimationClip currentClip;
    float clipTime;     // in frames
    int lastFrame;      // the last frame entered, counting loops
    bool playing;
    int playCount;      // changes on every Play/Stop, so a delegate that plays again ends the old run

    public bool Playing { get { return playing && currentClip != null; } }
    public tk2dSpriteAnimationClip CurrentClip { get { return currentClip; } }

    public void Play(string name) { PlayFromFrame(name, 0); }

    public void PlayFromFrame(string name, int frame)
    {
        if (anim == null) anim = new tk2dSpriteAnimation();
        PlayFromFrame(anim.ClipIdFor(name), frame);
    }

    public void PlayFromFrame(int id, int frame)
    {
        clipId = id;
        currentClip = anim.clips[id];
        currentClip.EnsureFrames();
        frame = Mathf.Clamp(frame, 0, currentClip.frames.Length - 1);
        clipTime = frame;
        lastFrame = frame - 1;
        playing = true;
        playCount++;
    }

    // Rebuilds the sprite's mesh in 2D Toolkit; with nothing drawn there is nothing to rebuild.
    public void Build() { }

    void Update()
    {
        if (!Playing) return;
        int run = playCount;
        tk2dSpriteAnimationClip clip = currentClip;
        int count = clip.frames.Length;
        clipTime += Time.deltaTime * clip.fps;
        int frame = Mathf.FloorToInt(clipTime + 1e-4f);
        bool once = clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once;
        int last = once ? Mathf.Min(frame, count - 1) : frame;
        for (int f = lastFrame + 1; f <= last; f++)
        {
            lastFrame = f;
            tk2dSpriteAnimationFrame data = clip.frames[f % count];
            if (data.triggerEvent && animationEventDelegate != null)
            {
                animationEventDelegate(this, clip, data, f % count);
                if (run != playCount) return;
            }
        }
        while (!once && clipTime >= count) { clipTime -= count; lastFrame -= count; }
        if (once && frame >= count)
        {
            playing = false;
            if (animationCompleteDelegate != null) animationCompleteDelegate(this, clipId);
        }
    }
}
