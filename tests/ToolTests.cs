/*
 * Tests each of the player's tools and interactive props inside a built level: pickups walked
 * through, camouflage, magnet, both grappling hook kits, the web line, balloon, rocket, teleport
 * remote, cannon and push-pull crate. Each test builds the level through ToolScenes.Level, adds
 * its tool's objects in the extras callback so they exist in the same scene build, then hands over
 * the tool with Give where there is one. It drives the tool with taps on the world, taps on the
 * HUD inventory or presses of the contextual button, steps Host time and asserts states,
 * positions, materials and HUD. Every test ends by asserting Host.Exceptions is empty, so an
 * exception thrown during any stepped frame fails it.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class ToolTests : GameTest
{
    /// <summary>
    /// Builds a 0.5-unit pickup named after its item at height 1.5, on the player's walking line,
    /// using the same trailing flag that SoundScene.Trigger passes, and sets the collectible's
    /// item.
    /// </summary>
    static T Pickup<T>(float x, BaseStatisticVO.Item item) where T : Collectible
    {
        T pickup = PropScenes.Block(item.ToString(), new Vector3(x, 1.5f, 0f), Vector3.one * 0.5f, true).AddComponent<T>();
        pickup.ItemType = item;
        return pickup;
    }

    [Fact]
    public void WalkingThroughPickupsCountsTokensTakesTheKeyAndSwapsTheHeldTool()
    {
        // Every action notification is recorded as its int. The event is static, so the handler is
        // removed at 239 before the asserts; otherwise the list would keep filling in later tests.
        List<int> actions = new List<int>();
        EntityData.ActionNotification += actions.Add;
        Collectible bean = null;
        // The four pickups sit at x 4.5 to 7.5, between the player's start and the tap at 10.5, so
        // walking collects them in that order, which 243 and 245 check.
        PlayerController player = ToolScenes.Level(p =>
        {
            bean = Pickup<Collectible>(4.5f, BaseStatisticVO.Item.JellyBean);
            bean.isToken = true;
            Pickup<Collectible>(5.5f, BaseStatisticVO.Item.Seconds);
            Pickup<KeyCollectible>(6.5f, BaseStatisticVO.Item.Key);
            Parcel parcel = Pickup<Parcel>(7.5f, BaseStatisticVO.Item.Balloon);
            parcel.type = Parcel.Type.Balloon;
            parcel.icon = parcel.gameObject.AddComponent<tk2dAnimatedSprite>();
        }, PlayerLevel.Flat);
        // A grappling hook is held first so the balloon parcel has something to swap out: 249
        // expects only the balloon to remain.
        player.Give(Parcel.Type.GrapplingHook);
        PlayerData data = player.GetComponent<PlayerData>();
        // The NeedKey hint is shown so that 248 can see the key pickup hide it, as a zero local
        // scale.
        data.hint.Show(GameHint.Type.NeedKey);

        PlayerLevel.TapAt(new Vector3(10.5f, 1.5f, 0f));
        Host.RunSeconds(3f);
        EntityData.ActionNotification -= actions.Add;

        // The tap was at 10.5, so the player must have walked to within about one unit of it.
        Assert.InRange(player.transform.position.x, 10f, 11.5f);
        Assert.Equal(1, GameData.Instance.CurrentLevelAttributes.tokensCollected);
        // Walking also raises PlayerStep actions between the pickups, so those are filtered out
        // before the order is compared.
        Assert.Equal(new[] { EntityAction.JellyBeanPickup, EntityAction.SecondsPickup, EntityAction.KeyPickup, EntityAction.ParcelPickup },
            actions.Select(a => (EntityAction)a).Where(a => a != EntityAction.PlayerStep));
        Assert.Equal(new[] { BaseStatisticVO.Item.JellyBean, BaseStatisticVO.Item.Seconds, BaseStatisticVO.Item.Key, BaseStatisticVO.Item.Balloon },
            GameData.Instance.Statistics.collects.Select(c => c.item));
        Assert.True(data.IsKeyCollected);
        Assert.Equal(Vector3.zero, data.hint.transform.localScale);
        Assert.Equal(new[] { Parcel.Type.Balloon }, data.Inventory.Items);
        Assert.Equal("Balloon", ToolScenes.Inventory.inventoryView.CurrentClip.name);
        // Unity's overloaded == makes a destroyed object compare equal to null, which Assert.Null
        // would not see. The token bean must be destroyed once it has been counted.
        Assert.True(bean == null);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void CamouflageFromTheInventoryHoldsTheStatueMaterialUntilATapWalksTheCamouflagedPlayerOn()
    {
        // A blink controller is added so that another user of the root's materials is present
        // while the loop below checks the camouflage material.
        PlayerController player = ToolScenes.Level(p => p.gameObject.AddComponent<PlayerBlinkController>().data = p.GetComponent<PlayerData>(), PlayerLevel.Flat);
        Renderer root = player.GetComponent<PlayerData>().root.renderer;
        Host.RunSeconds(0.5f);
        // With nothing held, the inventory is slid out to offset 0.2. After the give at 262 it
        // slides in to 0 and shows the Camouflage clip.
        Assert.Equal(0.2f, ToolScenes.InventoryOffset, 3);
        player.Give(Parcel.Type.Camouflage);
        Host.RunSeconds(0.5f);
        Assert.Equal("Camouflage", ToolScenes.Inventory.inventoryView.CurrentClip.name);
        Assert.Equal(0f, ToolScenes.InventoryOffset, 3);

        ToolScenes.UseTool();
        Assert.Equal(PlayerState.Camouflage, player.State());
        // Eight checks, half a second apart, cover four seconds in which the camouflage material
        // must stay on the root renderer.
        for (int i = 0; i < 8; i++)
        {
            Host.RunSeconds(0.5f);
            Assert.Equal("Camo", root.sharedMaterial.name);
        }
        // The player has not moved from the start column (x 2.5) while camouflaged.
        Assert.Equal(2.5f, player.transform.position.x, 2);

        // A tap on the ground ends the camouflage at once: after 0.2 s the player runs and the
        // material is no longer Camo.
        PlayerLevel.TapAt(new Vector3(8.5f, 1.5f, 0f));
        Host.RunSeconds(0.2f);
        Assert.Equal(PlayerState.Run, player.State());
        Assert.NotEqual("Camo", root.sharedMaterial.name);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void MagnetFromTheInventoryPullsAnAttractableCrateInUntilItHitsThePlayer()
    {
        Rigidbody crate = null;
        UILabel label = null;
        PlayerController player = ToolScenes.Level(p =>
        {
            // The magnet is a trigger sphere of radius 5 held 0.9 above the player. From (2.5,
            // 1.9) the crate at (6.5, 1.5) is sqrt(16 + 0.16), about 4.02, away, so it starts
            // inside the field.
            GameObject magnet = new GameObject("Magnet");
            magnet.transform.parent = p.transform;
            magnet.transform.localPosition = new Vector3(0f, 0.9f, 0f);
            magnet.AddComponent<SphereCollider>().radius = 5f;
            magnet.collider.isTrigger = true;
            magnet.AddComponent<Attractor>().strength = 80f;
            p.gameObject.AddComponent<PlayerMagnet>();
            // The crate is a solid block tagged Attractable; its rigidbody is read back from the
            // AttractableObject component.
            GameObject box = PropScenes.Block("Crate", new Vector3(6.5f, 1.5f, 0f), Vector3.one);
            box.tag = "Attractable";
            crate = box.AddComponent<AttractableObject>().rigidbody;
            // The label is named GameHintLabel. The hint controller should write "Pull" into it
            // while the magnet is active (313) and clear it afterwards (321).
            label = SoundScene.HintLabel();
            HintControllerOnMagnetActive hint = new GameObject("Hint").AddComponent<HintControllerOnMagnetActive>();
            hint.playerData = p.GetComponent<PlayerData>();
            hint.hint = "Pull";
        }, PlayerLevel.Flat);
        PlayerData data = player.GetComponent<PlayerData>();
        // The crate's physic material is kept so that 316 and 320 can check it is swapped while
        // the crate is pulled and the same one is restored afterwards.
        PhysicMaterial crateMaterial = crate.collider.sharedMaterial;
        player.Give(Parcel.Type.Magnet);
        Host.RunSeconds(0.5f);

        ToolScenes.UseTool();
        Assert.True(player.GetComponent<PlayerMagnet>().IsActive);
        Host.RunSeconds(0.5f);
        Assert.Equal("Pull", label.text);
        Assert.True(player.animation.IsPlaying("sumo-pose"));
        // After half a second the crate has started moving in from 6.5 but has not reached the
        // player.
        Assert.InRange(crate.position.x, 3.5f, 6.3f);
        Assert.NotSame(crateMaterial, crate.collider.sharedMaterial);

        // The magnet switches itself off within three seconds, without another tap on the
        // inventory.
        Assert.True(Host.RunUntil(() => !data.IsMagnetActive, 3f));
        Assert.False(player.GetComponent<PlayerMagnet>().IsActive);
        Assert.Same(crateMaterial, crate.collider.sharedMaterial);
        Assert.Equal("", label.text);
        // The crate ends up against the player, between x 3 and 3.6, with the player standing at
        // 2.5.
        Assert.InRange(crate.position.x, 3f, 3.6f);
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Idle && !player.animation.IsPlaying("sumo-pose"), 3f));
        Assert.Empty(Host.Exceptions);
    }

    // The hook kit the player holds (the gun with its fire point, and the grapple it shoots), a head
    // that looks where the finger is, and a hook target on a chain pulley that lifts a gate.
    static GameObject HookLevel(PlayerController p, bool two)
    {
        // The kit is built as an asset, so it serves as the reference that the player's hook
        // component uses. The tests later find the fired grapple by its clone name,
        // "Grapple(Clone)".
        GameObject kit = Host.BuildAsset(() =>
        {
            GameObject go = new GameObject("GrapplingHookKit");
            GameObject fire = new GameObject("FirePoint");
            fire.transform.parent = go.transform;
            GameObject grapple = new GameObject("Grapple");
            // Both kit types get the same grapple and fire point, so one theory parameter decides
            // both the gun and the player component at 341.
            if (two) { GrapplingHookTwo gun = go.AddComponent<GrapplingHookTwo>(); gun.grapple_ref = grapple; gun.firePoint = fire; }
            else { GrapplingHook gun = go.AddComponent<GrapplingHook>(); gun.grapple_ref = grapple; gun.firePoint = fire; }
            return go;
        });
        if (two) p.gameObject.AddComponent<PlayerGrapplingHookTwo>().grapplingHook_ref = kit;
        else p.gameObject.AddComponent<PlayerGrapplingHook>().grapplingHook_ref = kit;

        // Neck and head hang under the player's root bone, each 0.4 above its parent. The look
        // controller starts disabled, and the hook test checks at 395 that it turns the head.
        Transform neck = new GameObject("Neck").transform, head = new GameObject("Head").transform;
        neck.parent = p.GetComponent<PlayerData>().root;
        head.parent = neck;
        neck.localPosition = head.localPosition = new Vector3(0f, 0.4f, 0f);
        HeadLookController look = p.gameObject.AddComponent<HeadLookController>();
        look.segments = new[] { new BendingSegment { firstTransform = neck, lastTransform = head } };
        look.overrideAnimation = true;
        look.enabled = false;

        // The pulley sits at (2.5, 5.5), right above the player's start, with its B end one unit
        // lower. The hook target is a child of the chain, so pulling on it moves the pulley.
        GameObject chain = new GameObject("Pulley");
        chain.transform.position = new Vector3(2.5f, 5.5f, 0f);
        chain.AddComponent<Rigidbody>().isKinematic = true;
        Pulley pulley = chain.AddComponent<Pulley>();
        pulley.transformA = new GameObject("A").transform;
        pulley.transformA.position = chain.transform.position;
        pulley.transformB = new GameObject("B").transform;
        pulley.transformB.position = new Vector3(2.5f, 4.5f, 0f);
        GameObject hook = PropScenes.Block("Hook", new Vector3(2.5f, 5f, 0f), Vector3.one * 0.6f, true);
        hook.tag = "GrapplingHookSelector";
        hook.transform.parent = chain.transform;
        pulley.grappleTarget = hook.AddComponent<GrapplingHookTarget>();
        // A second, free target at x 3.3 has no pulley and is used by the second hook theory.
        GameObject other = PropScenes.Block("Hook2", new Vector3(3.3f, 5f, 0f), Vector3.one * 0.6f, true);
        other.tag = "GrapplingHookSelector";
        other.AddComponent<GrapplingHookTarget>();
        // The gate runs between y 1 and y 4 at x 12 and follows the single pulley. The hook test
        // expects it to rise while the chain is pulled (393) and return to 1 afterwards (409).
        PulleyMover gate = new GameObject("Gate").AddComponent<PulleyMover>();
        gate.positionA = new Vector3(12f, 1f, 0f);
        gate.positionB = new Vector3(12f, 4f, 0f);
        gate.pulleys = new[] { pulley };
        return hook;
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TapOnAHookTargetFiresTheHookWhichPullsThePlayerAndTheChainUntilItLetsGo(bool two)
    {
        GameObject hook = null;
        PlayerController player = ToolScenes.Level(p => hook = HookLevel(p, two), PlayerLevel.Flat);
        player.Give(two ? Parcel.Type.GrapplingHookTwo : Parcel.Type.GrapplingHook);
        Transform gate = GameObject.Find("Gate").transform, head = GameObject.Find("Head").transform;
        Host.RunSeconds(0.5f);

        // Tapping the hook target enters the kit's state within the same call, before any frame is
        // stepped.
        PlayerLevel.TapAt(hook.transform.position);
        GameObject grapple = GameObject.Find("Grapple(Clone)");
        Assert.Equal(two ? PlayerState.GrapplingHookTwo : PlayerState.GrapplingHook, player.State());
        Host.RunSeconds(0.3f);
        Assert.True(hook.GetComponent<GrapplingHookTarget>().isInUse);
        // After 0.3 s the grapple sits exactly on the target, the player is being pulled up faster
        // than 1 unit/s, and the gate has left its rest height.
        Assert.Equal(hook.transform.position, grapple.transform.position);
        Assert.True(player.rigidbody.velocity.y > 1f);
        Assert.True(gate.position.y > 1.1f);
        Vector3 look = player.GetComponent<HeadLookController>().target - head.position;
        // The head must point toward the look target noticeably better than the body does: its
        // angle to the target must be under 0.6 times the body's.
        Assert.True(Vector3.Angle(head.forward, look) < Vector3.Angle(player.transform.forward, look) * 0.6f);
        // While the hook is in use the inventory is slid out to 0.2.
        Assert.Equal(0.2f, ToolScenes.InventoryOffset, 2);

        // After another second the hook has let go and its grapple is hidden, but the player stays
        // in the hook state until the tool is put away.
        Host.RunSeconds(1f);
        Assert.False(hook.GetComponent<GrapplingHookTarget>().isInUse);
        Assert.False(grapple.activeSelf);
        Assert.Equal(two ? PlayerState.GrapplingHookTwo : PlayerState.GrapplingHook, player.State());

        // Put away in mid-air: the player's own material is back.
        ToolScenes.UseTool();
        // Putting the tool away resets the head's rotation and restores the collider's base
        // material. The gate and the player then settle back to height 1.
        Assert.Equal(PlayerState.Idle, player.State());
        Assert.Equal(Quaternion.identity, head.localRotation);
        Assert.Same(player.baseMaterial, player.collider.material);
        Host.RunSeconds(3f);
        Assert.Equal(1f, gate.position.y, 2);
        Assert.Equal(1f, player.transform.position.y, 2);

        // Put away while a finger still holds the hook on its target (finger 1 on the inventory), then
        // taken out again: the hook is home, so a tap walks the player.
        Host.TouchDown(0, PlayerLevel.ScreenOf(hook.transform.position));
        // Finger 0 is held on the hook target for two frames before finger 1 taps the inventory.
        Host.Step(2);
        Host.TouchDown(1, ToolScenes.Hud.WorldToScreenPoint(ToolScenes.Inventory.transform.position));
        Host.Step(1);
        Host.TouchUp(1);
        // Finger 1 is released before finger 0, so the hook is put away while finger 0 still holds
        // the target.
        Host.TouchUp(0);
        Host.Step(1);
        Assert.Equal(PlayerState.Idle, player.State());
        // Taking the tool out again re-enters the hook state. Because the hook is home, the tap at
        // 8.5 walks the player there rather than firing.
        ToolScenes.UseTool();
        Assert.Equal(two ? PlayerState.GrapplingHookTwo : PlayerState.GrapplingHook, player.State());
        PlayerLevel.TapAt(new Vector3(8.5f, 1.5f, 0f));
        Host.RunSeconds(3f);
        Assert.InRange(player.transform.position.x, 8f, 10f);

        // Destroyed before the other kit's state, just set, is entered: it has nothing to tear down.
        player.GetComponent<PlayerData>().State = two ? PlayerData.GRAPPLING_HOOK : PlayerData.GRAPPLING_HOOK_TWO;
        // DestroyImmediate tears the player down within this call, so any exception from that
        // teardown is already recorded when the next line checks.
        Object.DestroyImmediate(player.gameObject);
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ASecondHookTargetTakenAsTheHookComesHomeHoldsAndTheFirstTakenAgainLetsGoOfIt(bool two)
    {
        GameObject hook = null;
        PlayerController player = ToolScenes.Level(p => hook = HookLevel(p, two), PlayerLevel.Flat);
        player.Give(two ? Parcel.Type.GrapplingHookTwo : Parcel.Type.GrapplingHook);
        GrapplingHookTarget first = hook.GetComponent<GrapplingHookTarget>(), other = GameObject.Find("Hook2").GetComponent<GrapplingHookTarget>();
        Host.RunSeconds(0.5f);
        PlayerLevel.TapAt(hook.transform.position);
        // The test waits until the first target is released, which is while the hook is on its way
        // home.
        Assert.True(Host.RunUntil(() => !first.isInUse, 2f));

        // The second target, tapped during the return, must be taken, with the grapple shown on
        // it.
        PlayerLevel.TapAt(other.transform.position);
        Host.RunSeconds(0.3f);
        Assert.True(other.isInUse);
        Assert.True(GameObject.Find("Grapple(Clone)").activeSelf);

        // Tapping the first target again takes it back and frees the second, so only one target is
        // in use at a time.
        PlayerLevel.TapAt(hook.transform.position);
        Host.RunSeconds(0.5f);
        Assert.True(first.isInUse);
        Assert.False(other.isInUse);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AWebLineFiredAtANewTargetThatIsReachedBeforeTheLineArrivesStillAttaches()
    {
        WebLine web = null;
        PlayerController player = ToolScenes.Level(p =>
        {
            // A prefab is registered under Items/Grapple during the level build.
            Host.RegisterPrefab("Items/Grapple", () => new GameObject("Grapple"));
            web = new GameObject("Web").AddComponent<WebLine>();
            web.firePoint = new GameObject("FirePoint");
            web.firePoint.transform.parent = p.transform;
        }, PlayerLevel.Flat);
        // The targets are bare objects: A is above the player's start, B is four units to the
        // right at the same height.
        GameObject first = new GameObject("A"), second = new GameObject("B");
        first.transform.position = new Vector3(2.5f, 5f, 0f);
        second.transform.position = new Vector3(6.5f, 5f, 0f);
        // The first line attaches and lets go; the second target is reached before its line arrives.
        web.Initialise(player.gameObject);
        // The line is fired at A for a second, then Fire(null) lets it go.
        web.Fire(first);
        Host.RunSeconds(1f);
        web.Fire(null);
        Host.RunSeconds(0.3f);

        // TargetReached is called right after Fire, before any frame runs, so the target counts as
        // reached before the line can arrive.
        web.Fire(second);
        web.TargetReached(second);
        Host.RunSeconds(0.3f);
        // The line still attaches and pulls the player right, toward B.
        Assert.True(player.rigidbody.velocity.x > 1f);
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BalloonFromTheInventoryFloatsThePlayerUpUntilATapOrTheCeilingPopsIt(bool ceiling)
    {
        // The balloon prefab is registered before the level is built. It is a 0.4 sphere on the
        // PlayerIgnore layer, with a 0.5 kg handle, an up force of 40 and a trigger selector
        // child.
        Host.RegisterPrefab("Items/Balloon", () =>
        {
            GameObject go = new GameObject("Balloon");
            go.layer = CollisionLayer.PlayerIgnore;
            go.AddComponent<SphereCollider>().radius = 0.4f;
            Balloon balloon = go.AddComponent<Balloon>();
            balloon.handle = go.AddComponent<Rigidbody>();
            balloon.handle.mass = 0.5f;
            balloon.upForce = 40f;
            balloon.selector = PropScenes.Block("Selector", Vector3.zero, Vector3.one, true);
            balloon.selector.transform.parent = go.transform;
            return go;
        });
        // Six rows, with ground at the bottom row and the player at column 2 standing at y 1. With
        // ceiling, the top row fills y 5 to 6, just above where the balloon, two units over the
        // player, rises.
        PlayerController player = ToolScenes.Level(null, ceiling ? "################" : "................",
            "................", "................", "................", "..P.............", "################");
        player.Give(Parcel.Type.Balloon);
        // Actions are recorded only from here, after the level is built and the balloon given, so
        // the list holds what using it raises.
        List<int> actions = new List<int>();
        EntityData.ActionNotification += actions.Add;

        ToolScenes.UseTool();
        Assert.Equal(PlayerState.Balloon, player.State());
        Host.RunSeconds(0.8f);
        // After 0.8 s the player has risen from 1 to between 1.5 and 2.5, with the balloon two
        // units above.
        Assert.InRange(player.transform.position.y, 1.5f, 2.5f);
        Balloon balloon = Object.FindObjectOfType<Balloon>();
        Assert.Equal(player.transform.position.y + 2f, balloon.transform.position.y, 2);

        // Both endings are expected to end the same way: a Pop action and the ragdoll state.
        if (ceiling) Host.RunUntil(() => player.State() != PlayerState.Balloon, 2f);
        else PlayerLevel.TapAt(balloon.transform.position);
        EntityData.ActionNotification -= actions.Add;
        Assert.Equal(PlayerState.DeathRagdoll, player.State());
        Assert.Contains((int)EntityAction.Pop, actions);
        // One step lets the pending destroy take effect, so the balloon then compares equal to
        // null and the joint on the player is gone.
        Host.Step(1);
        Assert.True(balloon == null);
        Assert.Null(player.GetComponent<ConfigurableJoint>());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void RocketFromTheInventoryThrustsThePlayerTowardTheHeldFingerUntilATapOnItAfterTheLanding()
    {
        PropulsionData rocket = null;
        PlayerController player = ToolScenes.Level(p =>
        {
            // The rocket parts hang on the player. The selector is a trigger block one unit above
            // the player and parented to it, so it moves with the player and a tap on it can end
            // the flight.
            rocket = p.gameObject.AddComponent<PropulsionData>();
            rocket.forceDirection = Vector3.up;
            rocket.rotationLerpWeight = 5f;
            rocket.visuals = new GameObject("Rocket");
            rocket.visuals.transform.parent = p.transform;
            rocket.visuals.AddComponent<MeshRenderer>();
            rocket.particleSystems = new[] { rocket.visuals.AddComponent<ParticleSystem>() };
            rocket.selector = PropScenes.Block("Rocket selector", p.transform.position + Vector3.up, Vector3.one, true).collider;
            rocket.selector.transform.parent = p.transform;
            rocket.selector.gameObject.layer = 14; // ItemSelector
        }, PlayerLevel.Flat);
        player.Give(Parcel.Type.Propulsion);
        Host.RunSeconds(0.5f);
        // The rocket visuals stay hidden until the tool is used.
        Assert.False(rocket.visuals.renderer.enabled);

        ToolScenes.UseTool();
        Assert.Equal(PlayerState.Propulsion, player.State());
        Assert.True(rocket.visuals.renderer.enabled);
        // A finger held at (5, 5), above and right of the start at (2.5, 1), is the direction of
        // the thrust. After a second the player must be right of 3 and above 2.5.
        Host.TouchDown(0, PlayerLevel.ScreenOf(new Vector3(5f, 5f, 0f)));
        Host.RunSeconds(1f);
        Assert.True(rocket.particleSystems[0].isPlaying);
        Assert.True(player.transform.position.x > 3f && player.transform.position.y > 2.5f);
        // While flying, the inventory is slid out to 0.2.
        Assert.Equal(0.2f, ToolScenes.InventoryOffset, 2);

        // Releasing the finger lets the player fall back to the ground, but it stays in the rocket
        // state until its selector is tapped.
        Host.TouchUp(0);
        Assert.True(Host.RunUntil(() => player.transform.position.y < 1.01f, 3f));
        Host.RunSeconds(0.3f);
        Assert.Equal(PlayerState.Propulsion, player.State());
        PlayerLevel.TapAt(rocket.selector.transform.position);
        // The tap on the selector ends the state within the call: visuals and particles stop and
        // gravity is back on. Half a second later the inventory has slid in.
        Assert.NotEqual(PlayerState.Propulsion, player.State());
        Assert.False(rocket.visuals.renderer.enabled);
        Assert.False(rocket.particleSystems[0].isPlaying);
        Assert.True(player.rigidbody.useGravity);
        Host.RunSeconds(0.5f);
        Assert.Equal(0f, ToolScenes.InventoryOffset, 2);
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>
    /// Builds a box at height 1.5 with an inactive-by-default-checked alert child named after it,
    /// which the teleport test watches.
    /// </summary>
    static TeleportableObject Teleportable(string name, float x)
    {
        GameObject crate = PropScenes.Box(new Vector3(x, 1.5f, 0f), name);
        TeleportableObject teleportable = crate.AddComponent<TeleportableObject>();
        teleportable.alert = new GameObject(name + " alert");
        teleportable.alert.transform.parent = crate.transform;
        return teleportable;
    }

    [Fact]
    public void TeleportRemoteCollectsACrateSwapsItForAnotherAndDropsThatOneOnTheGround()
    {
        TeleportableObject a = null, b = null;
        TeleportRemoteData remote = null;
        PlayerController player = ToolScenes.Level(p =>
        {
            // The remote's visuals and use point are the hand attachment made by ToolScenes' rig.
            // One built asset serves as both hide and show effect, and the short delay keeps the
            // swaps within the test's waits.
            remote = p.gameObject.AddComponent<TeleportRemoteData>();
            remote.visuals = new GameObject("Remote");
            remote.visuals.AddComponent<Animation>();
            remote.visuals.transform.parent = remote.remoteUsePoint = GameObject.Find("PlayerHandPropAttachment").transform;
            remote.hideEffectRef = remote.showEffectRef = Host.BuildAsset(() => new GameObject("Effect"));
            remote.teleportDelay = 0.1f;
            // A stands at 6.5 and B at 10.5, both on the player's walking line.
            a = Teleportable("A", 6.5f);
            b = Teleportable("B", 10.5f);
        }, PlayerLevel.Flat);
        List<string> events = new List<string>();
        // The handlers log each collect and use by crate name, so 630 can check their order.
        remote.TeleportableCollected += t => events.Add("collected " + t.gameObject.name);
        remote.TeleportableUsed += t => events.Add("used " + t.gameObject.name);
        player.Give(Parcel.Type.Teleport);
        Host.RunSeconds(0.5f);
        // Neither the remote's visuals nor the alerts show before the tool is used.
        Assert.False(remote.visuals.activeSelf || a.alert.activeSelf);

        ToolScenes.UseTool();
        Assert.Equal(PlayerState.Teleport, player.State());
        // Using the remote shows every teleportable's alert. Tapping A collects it: A is
        // deactivated and becomes the current one.
        Assert.True(a.alert.activeSelf && b.alert.activeSelf);
        PlayerLevel.TapAt(a.transform.position);
        Host.RunSeconds(0.5f);
        Assert.Same(a, remote.CurrentTeleportable);
        Assert.False(a.gameObject.activeSelf);
        Assert.True(remote.visuals.activeSelf);

        // Tapping B swaps: B is collected and A reappears exactly where B stood, at (10.5, 1.5,
        // 0).
        PlayerLevel.TapAt(b.transform.position);
        Host.RunSeconds(1f);
        Assert.Same(b, remote.CurrentTeleportable);
        Assert.False(b.gameObject.activeSelf);
        Assert.True(a.gameObject.activeSelf);
        Assert.Equal(new Vector3(10.5f, 1.5f, 0f), a.transform.position);

        PlayerLevel.TapAt(new Vector3(4.6f, 1.2f, 0f));   // below where it rests: put on the ground, not in it
        // The drop height is checked right after the tap, before any frame: the tap at y 1.2
        // already puts B at its resting 1.5.
        Assert.Equal(1.5f, b.transform.position.y, 2);
        Host.RunSeconds(0.5f);
        Assert.Null(remote.CurrentTeleportable);
        Assert.Same(b, remote.LastTeleportable);
        // After the drop there is no current teleportable. B is the last one, standing at x 4.5
        // for the tap at 4.6, at its full scale.
        Assert.Equal(new Vector3(4.5f, 1.5f, 0f), b.transform.position);
        Assert.Equal(Vector3.one, b.transform.localScale);
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Idle, 1.5f));
        Assert.False(remote.visuals.activeSelf || a.alert.activeSelf || b.alert.activeSelf);
        Assert.Equal(new[] { "collected A", "used A", "collected B", "used B" }, events);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void CannonIsWalkedIntoAimedWithAFingerFiredWithTheContextualButtonAndThePlayerFliesAndLands()
    {
        CannonData cannon = null;
        // The picture is each Flat row followed by a copy without the player, so the level is
        // twice as wide with one player, leaving room for the flight to land between x 20 and 30.
        PlayerController player = ToolScenes.Level(p =>
        {
            // The cannon, its muzzle 0.5 above it, and a 1.2 selector block on the Selector layer
            // whose interactive node stands on the ground at (7.5, 1). The Cannon component points
            // back to the selector.
            p.rigidbody.drag = 0.5f;
            cannon = new GameObject("Cannon").AddComponent<CannonData>();
            cannon.transform.position = new Vector3(7.5f, 1.5f, 0f);
            cannon.armTime = cannon.fuseTime = 0.5f;
            cannon.explosionForce = 3f;
            cannon.cannonMuzzle = new GameObject("Muzzle").transform;
            cannon.cannonMuzzle.parent = cannon.transform;
            cannon.cannonMuzzle.localPosition = new Vector3(0f, 0.5f, 0f);
            GameObject selector = PropScenes.Block("Cannon selector", cannon.transform.position, Vector3.one * 1.2f, true);
            selector.layer = CollisionLayer.Selector;
            InteractiveSelector interactive = selector.AddComponent<InteractiveSelector>();
            interactive.nodeTransform = new GameObject("Cannon node").transform;
            interactive.nodeTransform.position = new Vector3(7.5f, 1f, 0f);
            interactive.nodeType = LANROTO.PathFinding.InteractiveNode.Type.Cannon;
            interactive.interactiveItem = cannon.gameObject;
            cannon.gameObject.AddComponent<Cannon>().interactiveSelector = interactive;
        }, PlayerLevel.Flat.Select(row => row + row.Replace('P', '.')).ToArray());

        // Tapping the cannon walks the player into it. The contextual button then shows the Fire
        // sprite, the player stands at the cannon's x and is on the Enemy layer.
        PlayerLevel.TapAt(cannon.transform.position);
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Cannon, 3f));
        Assert.True(Host.RunUntil(() => ToolScenes.Contextual.buttonBackground.spriteName == "gui_gamepad_Fire", 3f));
        Assert.Equal(7.5f, player.transform.position.x, 2);
        Assert.Equal(CollisionLayer.Enemy, player.gameObject.layer);

        // The finger is held at the cannon plus (3, 4), whose direction is (3, 4) / 5 = (0.6,
        // 0.8). The player's up axis and the muzzle must turn to it.
        Host.TouchDown(0, PlayerLevel.ScreenOf(cannon.transform.position + new Vector3(3f, 4f, 0f)));
        Host.RunSeconds(1f);
        Assert.True((player.transform.up - new Vector3(0.6f, 0.8f, 0f)).magnitude < 0.1f);
        Assert.True(Quaternion.Angle(player.transform.rotation, cannon.cannonMuzzle.rotation) < 1f);
        ScrollingCameraTargetAttributes view = player.GetComponent<ScrollingCameraTargetAttributes>();
        Assert.Equal(7f, view.orthographicSize, 2);   // the camera zooms out for the cannon
        // The contextual press fires. The finger stays down through 0.8 s of flight before it is
        // lifted.
        ToolScenes.PressContextual();
        Host.RunSeconds(0.8f);
        Host.TouchUp(0);
        // The shot must send the player right faster than 5 units/s and still upward, then into a
        // fall, back on the Player layer.
        Assert.True(player.rigidbody.velocity.x > 5f && player.rigidbody.velocity.y > 0f);
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Fall, 1f));
        Assert.Equal(CollisionLayer.Player, player.gameObject.layer);
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.Idle, 4f));
        Assert.InRange(player.transform.position.x, 20f, 30f);
        Assert.Equal(1f, player.transform.position.y, 1);
        Assert.Equal(5f, view.orthographicSize, 2);   // and back once out of it
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void CrateIsAttachedFromThePromptPushedToTheWallPulledBackAndLetGo()
    {
        PushPullObject crate = null;
        PlayerController player = ToolScenes.Level(p =>
        {
            // The crate block stands at (6.5, 1) with its collider raised half a unit, so it spans
            // y 1 to 2 on the ground. Its rotation is frozen so pushing does not tip it.
            GameObject box = PropScenes.Block("Crate", new Vector3(6.5f, 1f, 0f), Vector3.one);
            ((BoxCollider)box.collider).center = new Vector3(0f, 0.5f, 0f);
            box.layer = CollisionLayer.Environment;
            box.tag = "Push";
            box.AddComponent<Rigidbody>().freezeRotation = true;
            crate = box.AddComponent<PushPullObject>();
            // The Top node is one unit above the crate, and the handle, where the player attaches,
            // is one unit to its left.
            crate.nodes = new[] { new GameObject("Top").transform };
            crate.nodes[0].parent = box.transform;
            crate.nodes[0].localPosition = new Vector3(0f, 1f, 0f);
            crate.interactiveNodePosition = new GameObject("Handle").transform;
            crate.interactiveNodePosition.parent = box.transform;
            crate.interactiveNodePosition.localPosition = new Vector3(-1f, 0f, 0f);
            // The context trigger is five units wide around the crate's collider centre, x 4 to 9,
            // and leads to the handle node.
            ContextObjectTrigger trigger = PropScenes.Block("Context", box.collider.bounds.center, new Vector3(5f, 1f, 1f), true).AddComponent<ContextObjectTrigger>();
            trigger.transform.parent = box.transform;
            trigger.nodeTransform = crate.interactiveNodePosition;
            trigger.nodeType = LANROTO.PathFinding.InteractiveNode.Type.PushPull;
            trigger.interactiveItem = box;
        }, "................", "................", "................", "..........######", "..P.......######", "################");
        UISprite prompt = ToolScenes.Contextual.buttonBackground;

        // Stopping at x 4 puts the player inside the context trigger, where the prompt turns to
        // PushPull.
        PlayerLevel.TapAt(new Vector3(4f, 1.5f, 0f));
        Assert.True(Host.RunUntil(() => prompt.spriteName == "gui_gamepad_PushPull", 3f));
        ToolScenes.PressContextual();
        Assert.True(Host.RunUntil(() => player.State() == PlayerState.PushPull, 2f));
        Host.RunSeconds(0.5f);
        Assert.Equal("gui_gamepad_PushPullExit", prompt.spriteName);
        // While attached the crate weighs 20; a new rigidbody weighs 1 by default, as 732 expects
        // once let go.
        Assert.Equal(20f, crate.rigidbody.mass);

        // The tap beyond the wall pushes the crate until it stops between 9.4 and 9.5, with the
        // player one unit behind it, the handle's offset.
        PlayerLevel.TapAt(new Vector3(10.2f, 1.5f, 0f));
        Assert.True(Host.RunUntil(() => crate.transform.position.x > 9.4f, 8f));
        Host.RunSeconds(1f);
        Assert.InRange(crate.transform.position.x, 9.4f, 9.5f);
        Assert.Equal(crate.transform.position.x - 1f, player.transform.position.x, 2);
        Assert.True(player.animation.IsPlaying("push-idle"));

        // Tapping back at 6.5 pulls the crate back to about 6.5, still in the push-pull state.
        PlayerLevel.TapAt(new Vector3(6.5f, 1.5f, 0f));
        Assert.True(Host.RunUntil(() => player.animation.IsPlaying("push-idle"), 8f));
        Assert.Equal(6.5f, crate.transform.position.x, 1);
        Assert.Equal(PlayerState.PushPull, player.State());

        // A second contextual press lets go at once: the player is idle, the joint is removed, the
        // mass is 1 again and the prompt offers PushPull again.
        ToolScenes.PressContextual();
        Assert.Equal(PlayerState.Idle, player.State());
        Assert.Null(player.GetComponent<ConfigurableJoint>());
        Assert.Equal(1f, crate.rigidbody.mass);
        Assert.Equal("gui_gamepad_PushPull", prompt.spriteName);
        Assert.Empty(Host.Exceptions);
    }
}
