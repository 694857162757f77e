/*
 * Moves the object to one of several preset positions, chosen by how many watched switches are in
 * state One, and re-evaluates on every switch toggle. The move is a tween lasting duration seconds
 * with easeType.
 */
using System.Collections.Generic;
using UnityEngine;

public class SteppedMover : MonoBehaviour
{
    public List<Switch> switches;
    public List<Vector3> steps;

    private int currentStep;

	public float duration = 1.0f;
	public EaseType easeType = EaseType.ElasticOut;

    void OnEnable()
    {
        foreach( Switch _switch in this.switches )
        {
            if (_switch == null)
            {
                continue;
            }

            _switch.StateChange += OnSwitchStateChange;
        }


    }

    void OnDisable()
    {
        foreach( Switch _switch in this.switches )
        {
            if (_switch == null)
            {
                continue;
            }

            _switch.StateChange -= OnSwitchStateChange;
        }
    }

    void OnSwitchStateChange(Switch s, Switch.State state)
    {
        UpdateStep();
    }

    void UpdateStep()
    {
        // Any running tween on the transform is killed first, so only the newest target is
        // animated.
        Go.killAllTweensWithTarget(gameObject.transform);

        int totalStep = 0;
        foreach (Switch _switch in switches)
        {
            if (_switch != null && _switch.state == Switch.State.One)
            {
                totalStep++;
            }
        }

        // Example: three switches with two On pick steps[2]; if steps holds only two entries, that
        // index is out of range and steps[0] is used instead.
        Vector3 position = steps[0];
        if (steps.Count > totalStep)
        {
            position = steps[totalStep];
            this.currentStep = totalStep;
        }

		Go.to (gameObject.transform, duration, new TweenConfig ().position (position, false).setEaseType (easeType));

    }
}
