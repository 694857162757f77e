// Scene pieces for the enemy tests: the enemies as their prefabs hold them (ground walkers, shooters
// with their spine, flyers on a spline, their bodies and puffs), and the web drawer.
using System.Collections.Generic;
using StandIn;
using UnityEngine;

public static class EnemyScenes
{
    /// <summary>
    /// A ground enemy standing at feet, facing the given way: a 0.8 box on the Enemy layer tagged
    /// "Enemy", its controller (which adds what it requires) idling half a second, the path finder,
    /// the sprite, the view cone looking ahead, the animation controller and the puff.
    /// </summary>
    public static T Ground<T, TAnimation>(Vector3 feet, EnemyPathFinder.Direction facing, EnemyState alertState)
        where T : EnemyController where TAnimation : EntityAnimationController2D
    {
        GameObject go = Body(typeof(T).Name, feet, new Vector3(0.8f, 0.8f, 0.8f));
        go.transform.rotation = Quaternion.LookRotation(facing == EnemyPathFinder.Direction.Right ? Vector3.right : Vector3.left);
        T controller = go.AddComponent<T>();
        Movement movement = go.GetComponent<Movement>();
        movement.GetType().GetField("startDirection").SetValue(movement, facing);
        movement.GetType().GetField("idleDurationRange").SetValue(movement, new Vector2(0.5f, 0.5f));
        go.AddComponent<EnemyPathFinder>();
        tk2dAnimatedSprite sprite = Sprite(go.transform);
        go.AddComponent<TAnimation>();
        Cone(go.transform, go.GetComponent<EntityData>(), alertState);
        Puff(go);
        AlienController alien = controller as AlienController;
        if (alien != null)
        {
            alien.alienSpriteAnimation = sprite;
            alien.spine = Spine<AlienBullet>(go.transform, go.GetComponent<EntityData>(), Vector3.forward, 5f);
        }
        return controller;
    }

    /// <summary>A shooter at feet with its spine template aimed along aim: a Cactus shoots
    /// CactusSpines, an AlienStatic AlienBullets.</summary>
    public static T Shooter<T>(Vector3 feet, Vector3 aim, float spineSpeed) where T : IEnemy
    {
        GameObject go = Body(typeof(T).Name, feet, new Vector3(0.8f, 1f, 0.8f));
        EntityData data = go.AddComponent<EntityData>();
        T shooter = go.AddComponent<T>();
        typeof(T).GetField("data").SetValue(shooter, data);
        typeof(T).GetField("spriteAnimation").SetValue(shooter, Sprite(go.transform));
        typeof(T).GetField("spine").SetValue(shooter, shooter is Cactus ? Spine<CactusSpine>(go.transform, data, aim, spineSpeed)
            : Spine<AlienBullet>(go.transform, data, aim, spineSpeed));
        Puff(go);
        return shooter;
    }

    /// <summary>
    /// A flyer (Bat, Bee or Rocket) patrolling the route, a spline whose nodes the controller's
    /// SplineController follows: its body without gravity, Movement, SplineEnemyController, sprite,
    /// puff, and a view cone looking down that keeps its target; the alert lasts half a second.
    /// </summary>
    public static T Flyer<T>(EnemyState alertState, params Vector3[] route) where T : EnemyController
    {
        GameObject spline = new GameObject("Spline");
        for (int i = 0; i < route.Length; i++)
        {
            Transform node = new GameObject("Node" + i).transform;
            node.parent = spline.transform;
            node.position = route[i];
        }
        GameObject go = Body(typeof(T).Name, route[0], new Vector3(0.8f, 0.6f, 0.8f));
        go.transform.parent = new GameObject(typeof(T).Name + "Root").transform;
        go.GetComponent<BoxCollider>().center = Vector3.zero;
        go.AddComponent<Rigidbody>().useGravity = false;
        EntityData data = go.AddComponent<EntityData>();
        Movement movement = go.AddComponent<Movement>();
        movement.spline = spline;
        movement.runSpeed = 6f;
        SplineController follow = go.AddComponent<SplineController>();
        follow.AutoStart = false;
        follow.Duration = 4f;
        go.AddComponent<SplineEnemyController>();
        Sprite(go.transform);
        ViewFrustrum cone = Cone(go.transform, data, alertState);
        cone.transform.localPosition = Vector3.zero;
        cone.rotation = new Vector3(0f, 0f, 180f);
        cone.endWidth = 4f;
        cone.distance = 6f;
        cone.storeTarget = true;
        cone.gameObject.AddComponent<MeshRenderer>();
        Puff(go);
        T controller = go.AddComponent<T>();
        typeof(T).GetField("viewFrustrum").SetValue(controller, cone.gameObject);
        typeof(T).GetField("alertDuration").SetValue(controller, 0.5f);
        if (controller is BatController)
        {
            GameObject animations = new GameObject("Animations");
            animations.transform.parent = go.transform;
            animations.AddComponent<Animation>();
            ((BatController)(object)controller).animations = animations;
        }
        if (controller is BeeController) ((BeeController)(object)controller).animationController = go.AddComponent<BeeAnimationController2D>();
        return controller;
    }

    /// <summary>The web drawer, drawing with the level camera.</summary>
    public static SpiderWebDraw Web(Camera camera)
    {
        SpiderWebDraw draw = new GameObject("Web").AddComponent<SpiderWebDraw>();
        draw.thisCamera = camera;
        draw.endAnchorGraphic = Host.BuildAsset(() => new GameObject("Anchor"));
        return draw;
    }

    /// <summary>The player model's bones down to the neck, which the bat's attack flies at.</summary>
    public static Transform Neck(PlayerController player)
    {
        Transform bone = player.transform;
        foreach (string name in "Main/FKSystem/CenterExtra_M/Center_M/Root_M/BackA_org_M/FKBackA_M/BackB_org_M/FKBackB_M/Chest_org_M/FKChest_M/Neck_org_M".Split('/'))
        {
            Transform child = bone.Find(name);
            if (child == null)
            {
                child = new GameObject(name).transform;
                child.parent = bone;
                child.localPosition = name == "Neck_org_M" ? new Vector3(0f, 1.5f, 0f) : Vector3.zero;
            }
            bone = child;
        }
        return bone;
    }

    /// <summary>Each state the enemy takes, in order.</summary>
    public static List<EnemyState> States(Component enemy)
    {
        List<EnemyState> states = new List<EnemyState>();
        enemy.GetComponent<EntityData>().StateChange += state => states.Add((EnemyState)state);
        return states;
    }

    /// <summary>The pool of spines a shooter or an alien fired from.</summary>
    public static List<GameObject> Pool(Component shooter)
    {
        return (List<GameObject>)shooter.GetType().GetField("spinePool", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(shooter);
    }

    public static PlayerData Data(this PlayerController player)
    {
        return player.GetComponent<PlayerData>();
    }

    /// <summary>An enemy's body: a box of the size standing at feet, tagged "Enemy" on the Enemy layer.</summary>
    public static GameObject Body(string name, Vector3 feet, Vector3 size)
    {
        GameObject go = new GameObject(name);
        go.tag = "Enemy";
        go.layer = CollisionLayer.Enemy;
        go.transform.position = feet;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, size.y * 0.5f, 0f);
        box.size = size;
        return go;
    }

    static tk2dAnimatedSprite Sprite(Transform parent)
    {
        tk2dAnimatedSprite sprite = new GameObject("Sprite").AddComponent<tk2dAnimatedSprite>();
        sprite.transform.parent = parent;
        sprite.transform.localPosition = new Vector3(0f, 0.4f, 0f);
        return sprite;
    }

    /// <summary>The view cone: 4 long ahead of the enemy (its forward), 3 high.</summary>
    static ViewFrustrum Cone(Transform parent, EntityData data, EnemyState alertState)
    {
        ViewFrustrum cone = new GameObject("ViewFrustrum").AddComponent<ViewFrustrum>();
        cone.transform.parent = parent;
        cone.transform.localPosition = new Vector3(0f, 0.4f, 0f);
        cone.transform.localRotation = Quaternion.identity;
        cone.rotation = new Vector3(90f, 0f, 0f);
        cone.startWidth = 1f;
        cone.endWidth = 1f;
        cone.distance = 4f;
        cone.thickness = 3f;
        cone.targetTags = new List<string> { "Player" };
        cone.targetNames = new List<string>();
        cone.dontTransitionFrom = new List<EnemyState>();
        cone.alertState = alertState;
        cone.entityData = data;
        return cone;
    }

    /// <summary>The spine (or bullet) template: a child at the muzzle, 0.7 along aim from the centre.</summary>
    static GameObject Spine<T>(Transform parent, EntityData data, Vector3 aim, float speed) where T : IEnemy
    {
        GameObject spine = new GameObject("Spine");
        spine.tag = "Enemy";
        spine.transform.parent = parent;
        spine.transform.localPosition = new Vector3(0f, 0.3f, 0f) + aim * 0.7f;
        spine.transform.localRotation = Quaternion.LookRotation(aim);
        spine.AddComponent<SphereCollider>().radius = 0.2f;
        T bullet = spine.AddComponent<T>();
        typeof(T).GetField("parent").SetValue(bullet, data);
        typeof(T).GetField("speed").SetValue(bullet, speed);
        return spine;
    }

    /// <summary>The puff of smoke (an emitter and its sound) that an enemy leaves when it dies.</summary>
    public static void Puff(GameObject go)
    {
        go.AddComponent<PuffExplosion>().effectRef = Host.BuildAsset(() =>
        {
            GameObject effect = new GameObject("Puff");
            effect.AddComponent<AudioSource>();
            effect.AddComponent<ParticleEmitter>();
            return effect;
        });
    }
}
