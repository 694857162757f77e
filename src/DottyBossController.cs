/*
 * Boss controller variant that only forwards its calls to BossController. Its spawn sets Wait and
 * then calls the base spawn, which also sets Wait.
 */
using LANROTO.PathFinding;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BossData))]
[RequireComponent(typeof(BossMovement))]
public class DottyBossController : BossController
{
	public override void Start()
	{
		base.Start();
	}
	
	public override void Update()
	{
		base.Update();
	}
	
	protected override void OnSpawn()
	{
		data.State = (int)EnemyState.Wait;

		base.OnSpawn();
	}

	protected override void AddEventHandlers()
	{
		base.AddEventHandlers();
	}
	
	protected override void RemoveEventHandlers()
	{
		base.RemoveEventHandlers();
	}
}
