/*
 * Tests of the game's sound. Each test builds a small scene through Host.Build, advances it with
 * Host.Step, RunSeconds or RunUntil, and checks the AudioSources that Playing finds and their
 * volumes. Player and prop sound controllers play the clip listed for a state or an action. The
 * toggle buttons switch GameData's sound and music settings, and the sound setting outlives
 * Host.Reset. The stage music manager starts ambience, then a looping track, and fades through
 * jobs.
 */
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;
using static SoundScene;

public class SoundTests : GameTest
{
    /// <summary>
    /// Lists one clip for the Jump state and one for the KeyPickup action, so any other state or
    /// action has no clip to play.
    /// </summary>
    static PlayerSoundController PlayerSounds(PlayerData player)
    {
        PlayerSoundController sounds = player.gameObject.AddComponent<PlayerSoundController>();
        sounds.entityStateClips = new List<PlayerStateSound> { new PlayerStateSound { state = PlayerState.Jump, clip = Clip("jump") } };
        sounds.entityActionClips = new List<BaseEntityActionSound> { new BaseEntityActionSound { action = EntityAction.KeyPickup, clip = Clip("key") } };
        return sounds;
    }

    [Fact]
    public void SoundCheckboxSilencesEntitySoundsAndIsKeptAfterARestart()
    {
        PlayerData player = null;
        UICheckbox box = Host.Build(() =>
        {
            FlowScenes.AddUICamera();
            player = Player(Vector3.zero);
            PlayerSounds(player);
            UICheckbox b = Button<UICheckbox>("SoundToggle", new Vector3(200f, 0f, 0f));
            b.gameObject.AddComponent<ToggleSoundButton>();
            return b;
        });
        Host.Step(2);
        // Sound is on before any click, so the box starts checked.
        Assert.True(box.isChecked);

        FlowScenes.Click(box);
        Assert.False(box.isChecked);
        Assert.False(GameData.Instance.IsSoundOn);
        // With sound off, the KeyPickup notification must leave no "key" source on the player.
        EntityData.SendNotification((int)EntityAction.KeyPickup);
        Assert.Null(Playing(player, "key"));

        Host.Reset(saveFolder);   // the game quits and starts again on the same device
        box = Host.Build(() =>
        {
            // The rebuilt toggle needs no camera or position, only the kept setting, which leaves
            // it unchecked after one step.
            UICheckbox b = new GameObject("SoundToggle").AddComponent<UICheckbox>();
            b.gameObject.AddComponent<ToggleSoundButton>();
            return b;
        });
        Host.Step(1);
        Assert.False(box.isChecked);
        Assert.False(GameData.Instance.IsSoundOn);
    }

    [Fact]
    public void StageMusicPlaysAmbienceThenATrackOtherThanTheLastAtTheMusicSetting()
    {
        // Marking track 1 ("second") as the last one played means the manager must pick track 0,
        // "first", which the later assert checks.
        GameData.Instance.CurrentMusicTrack = 1;
        StageMusicManager music = null;
        UICheckbox box = Host.Build(() =>
        {
            FlowScenes.AddUICamera();
            music = Music(0.5f, "first", "second");
            music.musicVolumeStart = 0.8f;
            music.ambienceVolumeStart = 0.6f;
            UICheckbox b = Button<UICheckbox>("MusicToggle", Vector3.zero);
            b.gameObject.AddComponent<ToggleMusicButton>();
            return b;
        });
        // At 0.6 s the ambience already plays but the track has not started; by 1.1 s "first"
        // loops at musicVolumeStart, 0.8.
        Host.RunSeconds(0.6f);
        Assert.True(Playing(music, "ambience").isPlaying);
        Assert.Null(Playing(music, "first"));
        Host.RunSeconds(0.5f);
        AudioSource track = Playing(music, "first");
        Assert.True(track.isPlaying && track.loop);
        Assert.Equal(0.8f, track.volume);
        Assert.Equal(0, GameData.Instance.CurrentMusicTrack);

        // One click mutes both the track and the ambience and stores IsMusicOn as 0; a second
        // click restores the start volumes 0.8 and 0.6.
        FlowScenes.Click(box);
        Assert.Equal(0f, track.volume);
        Assert.Equal(0f, Playing(music, "ambience").volume);
        Assert.Equal(0, PlayerPrefs.GetInt("IsMusicOn"));
        FlowScenes.Click(box);
        Assert.Equal(0.8f, track.volume);
        Assert.Equal(0.6f, Playing(music, "ambience").volume);
    }

    [Fact]
    public void StageMusicFadesOutAndInThroughJobs()
    {
        StageMusicManager music = Host.Build(() => Music(0f, "only"));
        Host.Step(3);
        AudioSource track = Playing(music, "only");
        bool faded = false;

        // The fade from 1 to 0 over 0.5 s is a single job; at 0.3 s the volume is mid-fade, and by
        // 0.7 s the callback has run and the job list is empty.
        music.FadeOut(0f, 0.5f, () => faded = true);
        Assert.Single(music.currentJobs);
        Host.RunSeconds(0.3f);
        Assert.InRange(track.volume, 0.2f, 0.6f);
        Host.RunSeconds(0.4f);
        Assert.True(faded);
        Assert.Equal(0f, track.volume);
        Assert.Empty(music.currentJobs);

        music.FadeIn(0.5f);
        Host.RunSeconds(0.7f);
        Assert.Equal(1f, track.volume);
        Assert.Empty(music.currentJobs);
        // The jobs run on a JobManager object, which is still present after they finish.
        Assert.NotNull(GameObject.Find("JobManager"));

        music.FadeOut(0f, 0.5f);   // the manager goes while a fade runs
        // The fade job outlives its manager, and running on must not raise any exception.
        Object.Destroy(music.gameObject);
        Host.RunSeconds(0.7f);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AmbienceVolumeFollowsThePlayersFear()
    {
        StageMusicManager music = Host.Build(() =>
        {
            PlayerData player = Player(Vector3.zero);
            // Fear rising 0.5 per second gives an ambience volume near 0.5 after one second, equal
            // to the manager's AmbienceVolume.
            player.gameObject.AddComponent<PlayerFear>().fearPerSecond = 0.5f;
            StageMusicManager m = Music(0f);
            m.gameObject.AddComponent<FearAudioController>().playerData = player;
            return m;
        });
        Host.RunSeconds(1f);
        Assert.InRange(Playing(music, "ambience").volume, 0.45f, 0.55f);
        Assert.Equal(music.AmbienceVolume, Playing(music, "ambience").volume);
    }

    [Fact]
    public void PlayerSoundsPlayTheClipListedForAStateOrAnAction()
    {
        PlayerData player = Host.Build(() =>
        {
            PlayerData p = Player(Vector3.zero);
            PlayerSounds(p);
            return p;
        });
        Host.Step(1);

        // Jump and Fall in the same frame: only Jump has a clip, as only KeyPickup does among the
        // two actions.
        player.State = (int)PlayerState.Jump;
        player.State = (int)PlayerState.Fall;
        EntityData.SendNotification((int)EntityAction.DoorOpen);
        EntityData.SendNotification((int)EntityAction.KeyPickup);
        Host.Step(1);
        Assert.True(Playing(player, "jump").isPlaying);
        Assert.True(Playing(player, "key").isPlaying);
        Assert.Equal(2, player.transform.childCount);   // nothing for Fall or DoorOpen

        // Each clip plays on a child of the player that is gone after 1.2 s.
        Host.RunSeconds(1.2f);
        Assert.Equal(0, player.transform.childCount);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void PropSoundsFollowThePropsStateHandler()
    {
        PushPullObject box = Host.Build(() =>
        {
            TileLevel.Build(".");
            GameObject go = PropScenes.Box(new Vector3(3f, 3f, 0f));
            PushPullObject b = go.AddComponent<PushPullObject>();
            Transform node = new GameObject("Node").transform;
            node.parent = go.transform;
            b.nodes = new[] { node };
            PropSoundController sounds = go.AddComponent<PropSoundController>();
            sounds.entityStateClips = new List<PropStateSound> { new PropStateSound { state = PropState.Moving, clip = Clip("scrape") } };
            return b;
        });
        // Waits up to 1 s for the box to report moving; one more step lets the sound controller
        // start "scrape" for the Moving state.
        Assert.True(Host.RunUntil(() => box.isMoving, 1f));
        Host.Step(1);
        Assert.True(Playing(box, "scrape").isPlaying);
    }
}
