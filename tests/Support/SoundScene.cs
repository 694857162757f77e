// Scene pieces for the sound, localization and hint tests.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;

/// <summary>Tears the scene down as Unity does (OnDisable, OnDestroy) before the host resets, so that
/// no destroyed component stays subscribed to the game's static events.</summary>
public abstract class SoundTest : GameTest, IDisposable
{
    public new void Dispose()
    {
        SoundScene.Unload();
        base.Dispose();
    }

    /// <summary>Quits and starts the game again on the same device (the same save folder).</summary>
    protected void Restart()
    {
        SoundScene.Unload();
        Host.Reset(saveFolder);
    }
}

public static class SoundScene
{
    public static void Unload()
    {
        foreach (GameObject go in Engine.SceneObjects())
            if (go != null && go.transform.parent == null) UnityEngine.Object.DestroyImmediate(go);
    }

    public static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    /// <summary>The AudioSource of the Sound playing the named clip under the parent, or null.</summary>
    public static AudioSource Playing(Component parent, string clip)
    {
        Transform t = parent.transform.Find(clip);
        return t == null ? null : t.GetComponent<AudioSource>();
    }

    /// <summary>An orthographic NGUI camera: one world unit per pixel, the screen centre at the origin.</summary>
    public static Camera UICam()
    {
        GameObject go = new GameObject("UICamera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0f, 0f, -10f);
        Camera cam = go.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = Screen.height / 2f;
        go.AddComponent<UICamera>();
        return cam;
    }

    public static T Button<T>(string name, Vector3 position) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        go.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 1f);
        return go.AddComponent<T>();
    }

    public static void Tap(Component button)
    {
        Host.Tap(Camera.main.WorldToScreenPoint(button.transform.position));
    }

    public static UILabel HintLabel()
    {
        return new GameObject("GameHintLabel").AddComponent<UILabel>();
    }

    public static PlayerData Player(Vector3 position)
    {
        GameObject go = new GameObject("Player");
        go.tag = "Player";
        go.transform.position = position;
        go.AddComponent<BoxCollider>();
        go.AddComponent<Rigidbody>().isKinematic = true;
        return go.AddComponent<PlayerData>();
    }

    public static T Trigger<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(2f, 2f, 2f);
        box.isTrigger = true;
        return go.AddComponent<T>();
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
