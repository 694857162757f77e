/*
 * Drives a boss's grab attack on a random timer. Update adds frame time to checkTime, and once
 * that reaches nextAttack it starts Attack. Attack cross-fades every object in
 * controller.animations to the grab clip, waits attackDuration, then calls ResetAttack.
 * ResetAttack draws a new delay and returns the objects to idle. The isAttacking flag keeps Update
 * from starting a second coroutine while one runs.
 */
using UnityEngine;
using System.Collections;

public class BossAttackController : MonoBehaviour 
{
	public float attackDuration = 2;
	public float attackDelayMax = 3.5f;
	public float attackDelayMin = 0.5f;
	
	private float checkTime;
	private float nextAttack;
	
	private bool isAttacking;

    public BossController controller;
    private GameObject animations;

	// Use this for initialization
	void Start () 
	{
		ResetAttack();
	}
	
	// Update is called once per frame
	void Update () 
	{
        // A disabled boss is held in idle with a fresh delay, and stopping coroutines keeps a
        // waiting attack from resetting it later.
        if (controller.data.State == (int)EnemyState.Disabled)
        {
            ResetAttack();
            StopAllCoroutines();
            return;
        }

        checkTime += Time.deltaTime;
		
		if(checkTime >= nextAttack && !isAttacking){
			StartCoroutine(Attack());
		}
	}
	
	private IEnumerator Attack()
	{
		isAttacking = true;

        foreach (GameObject go in controller.animations)
        {
            go.animation.CrossFade("grab");
        }

		yield return new WaitForSeconds(attackDuration);
		
		ResetAttack();
	}
	
	private float NextAttack()
	{
		return Random.Range(attackDelayMin, attackDelayMax);
	}
	
	private void ResetAttack()
	{
		isAttacking = false;
		// A delay is drawn between attackDelayMin and attackDelayMax; with the defaults that is
		// somewhere from 0.5 to 3.5 seconds.
		nextAttack = NextAttack();

        foreach (GameObject go in controller.animations)
        {
            go.animation.CrossFade("idle");
        }
		
		checkTime = 0;
	}
}
