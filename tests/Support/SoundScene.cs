// Scene pieces for the sound, localization and hint tests.
using System.Collections.Generic;
using UnityEngine;

public static class SoundScene
{
    public static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    /// <summary>The AudioSource of the Sound playing the named clip under the parent, or null.</summary>
    public static AudioSource Playing(Component parent, string clip)
    {
        Transform t = parent.transform.Find(clip);
        return t == null ? null : t.GetComponent<AudioSource>();
    }

    /// <summary>A 100 x 100 button, under the UI camera (FlowScenes.AddUICamera) that one clicks it with (FlowScenes.Click).</summary>
    public static T Button<T>(string name, Vector3 position) where T : Component
    {
        return PropScenes.Block(name, position, new Vector3(100f, 100f, 1f)).AddComponent<T>();
    }

    public static UILabel HintLabel()
    {
        return new GameObject("GameHintLabel").AddComponent<UILabel>();
    }

    public static PlayerData Player(Vector3 position)
    {
        GameObject go = PropScenes.Block("Player", position, Vector3.one);
        go.tag = "Player";
        go.AddComponent<Rigidbody>().isKinematic = true;
        return go.AddComponent<PlayerData>();
    }

    public static T Trigger<T>(string name) where T : Component
    {
        return PropScenes.Block(name, Vector3.zero, new Vector3(2f, 2f, 2f), true).AddComponent<T>();
    }

    public static StageMusicManager Music(float delay, params string[] tracks)
    {
        StageMusicManager music = new GameObject("Music").AddComponent<StageMusicManager>();
        music.ambience = Clip("ambience");
        music.ambienceDelay = delay;
        music.musicDelay = delay;
        music.music = new List<AudioClip>();
        foreach (string track in tracks) music.music.Add(Clip(track));
        return music;
    }

    /// <summary>The first bytes of a PNG of the given size, enough for Texture2D.LoadImage.</summary>
    public static byte[] Png(int width, int height)
    {
        byte[] png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R',
            0, 0, 0, (byte)width, 0, 0, 0, (byte)height, 8, 6, 0, 0, 0 };
        return png;
    }
}
