// Shared test support for the bosses and the spider: a level scene (PlayerLevel's level, with its
// LevelAttributes) that also holds the boss, the UFO or the spider, set up with the parts their
// controllers and states look up (the flow's scenes come from FlowScenes, as FlowTest registers them).
// The level is registered under a playable level's name, so that the "death" transition reloads it.
using System;
using StandIn;
using UnityEngine;

public static class BossScenes
{
    // A level past index 15, where the spider keeps to the level's par time.
    public const GameLevel Level = GameLevel.GameLevel_G2_intro_conveyor;

    /// <summary>Registers the level (par time 2 s), whose enemy the given builder adds, and loads it.</summary>
    public static void Load(Action<PlayerController> adds, params string[] picture)
    {
        Host.RegisterPrefab("Items/SpiderWeb", () => new GameObject("SpiderWeb"));
        Host.RegisterScene(Level.ToString(), () =>
        {
            PlayerController player = PlayerLevel.Build(picture);
            GameObject.Find("LevelAttributes").GetComponent<LevelAttributes>().parTime = 2f;
            adds(player);
        });
        Host.LoadScene((int)Level);
    }

    public static PlayerController Player() { return UnityEngine.Object.FindObjectOfType<PlayerController>(); }

    public static T Enemy<T>() where T : Component { return UnityEngine.Object.FindObjectOfType<T>(); }

    public static EnemyState State(this EntityData data) { return (EnemyState)data.State; }

    static GameObject Model(GameObject parent)
    {
        GameObject model = new GameObject("Model");
        model.transform.parent = parent.transform;
        model.AddComponent<Animation>();
        return model;
    }

    static void Aim(BossData data, PlayerController player)
    {
        data.target = player.gameObject;
        data.enterDelay = 1f;
        data.chaseTime = 3f;
    }

    /// <summary>The grabbing boss: its controller, model and the attack controller that animates it.</summary>
    public static void Boss(PlayerController player)
    {
        GameObject go = EnemyScenes.Body("Boss", Vector3.zero, new Vector3(2f, 1f, 1f));
        DottyBossController boss = go.AddComponent<DottyBossController>();
        boss.animations = new[] { Model(go) };
        go.AddComponent<BossAttackController>().controller = boss;
        Aim(go.GetComponent<BossData>(), player);
    }

    /// <summary>The UFO: its controller, model and the tractor beam with its particles.</summary>
    public static void UFO(PlayerController player)
    {
        GameObject go = EnemyScenes.Body("UFO", Vector3.zero, new Vector3(2f, 1f, 1f));
        UFOBossController ufo = go.AddComponent<UFOBossController>();
        ufo.animations = new[] { Model(go) };
        GameObject beam = new GameObject("Beam");
        beam.transform.parent = go.transform;
        beam.AddComponent<MeshFilter>();
        beam.AddComponent<UFOTractorBeam>().rotation = new Vector3(0f, 0f, 180f);
        ufo.attackEffect = beam.AddComponent<ParticleEmitter>();
        ufo.attackEffect.emit = false;
        Aim(go.GetComponent<BossData>(), player);
    }

    /// <summary>
    /// The spider: its controller with what it requires, its path finder, web line and model, the
    /// spinneret the web comes from, and its senses, a trigger box reaching 1.5 units each side.
    /// </summary>
    public static void Spider(PlayerController player)
    {
        GameObject go = EnemyScenes.Body("Spider", Vector3.zero, new Vector3(0.8f, 0.8f, 0.8f));
        go.AddComponent<Animation>();
        go.AddComponent<LineRenderer>();
        go.AddComponent<EnemyPathFinder>();
        go.AddComponent<SpiderController>();
        go.AddComponent<SpiderAnimationController>().layersToSync = new int[0];
        go.GetComponent<SpiderMovement>().runSpeed = 3f;

        GameObject spinneret = new GameObject("Spinneret");
        spinneret.transform.parent = go.transform;

        GameObject senses = new GameObject("Senses");
        senses.transform.parent = go.transform;
        senses.layer = CollisionLayer.Enemy;
        BoxCollider box = senses.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(3f, 1f, 1f);
        box.center = new Vector3(0f, 0.5f, 0f);
        SpiderData data = go.GetComponent<SpiderData>();
        SpiderFrustrum frustrum = senses.AddComponent<SpiderFrustrum>();
        frustrum.spiderData = data;
        frustrum.alertState = EnemyState.Attack;

        data.spiderTarget = player.gameObject;
        data.spiderSenses = frustrum;
        data.enterDelay = 1f;
        data.chaseTime = 10f;
    }
}
