/*
 * A BaseNodePlatform whose Start and Update only call the base versions, so it builds and tracks
 * its node chain the same way.
 */
using UnityEngine;
using LANROTO.PathFinding;

public class BoxSpringPlatform : BaseNodePlatform
{
    public BoxSpringPlatform()
        : base() { }

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();

    }

}
