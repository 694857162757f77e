using StandIn;
using UnityEngine;
using Xunit;

public class PropTests : GameTest
{
    [Fact]
    public void DoorOpensThenClosesAfterItsIdleTime()
    {
        DoorProp prop = Host.Build(() =>
        {
            GameObject go = new GameObject("Door");
            Transform door = new GameObject("Leaf").transform;
            door.parent = go.transform;
            DoorProp d = go.AddComponent<DoorProp>();
            d.door = door;
            return d;
        });
        Host.RunSeconds(0.6f);
        Assert.Equal(85f, prop.door.localEulerAngles.y, 1);
        Host.RunSeconds(0.3f);
        Assert.Equal(85f, prop.door.localEulerAngles.y, 1);
        Host.RunSeconds(0.8f);
        Assert.Equal(0f, prop.door.localEulerAngles.y, 1);
    }

    [Fact]
    public void PropFallingIntoDeathTriggerReappearsAtItsSpawnPoint()
    {
        GameObject box = null;
        PropSpawnPoint spawn = null;
        Host.Build(() =>
        {
            GameObject pit = new GameObject("Pit");
            pit.transform.position = new Vector3(0f, -5f, 0f);
            BoxCollider pitCollider = pit.AddComponent<BoxCollider>();
            pitCollider.size = new Vector3(4f, 1f, 4f);
            pitCollider.isTrigger = true;
            DeathTrigger trigger = pit.AddComponent<DeathTrigger>();
            trigger.tags = new string[0];

            spawn = new GameObject("Spawn").AddComponent<PropSpawnPoint>();
            spawn.transform.position = new Vector3(0f, 3f, 0f);
            spawn.startingItems = new GameObject[0];
            spawn.spawnInterval = 4f;

            box = new GameObject("Box");
            box.AddComponent<BoxCollider>();
            box.AddComponent<Rigidbody>();
            box.AddComponent<RespawnOnDeathTrigger>().spawnPoint = spawn;
        });
        Assert.True(Host.RunUntil(() => !box.activeSelf, 3f));
        Host.RunSeconds(1f);
        Assert.False(box.activeSelf);
        Assert.True(Host.RunUntil(() => box.activeSelf, 3f));
        Assert.True(Time.timeSinceLevelLoad > 4f);
        Assert.Equal(new Vector3(0f, 3f, 0f), box.transform.position);
    }
}
