/*
 * A two-state switch: Start copies startingState into the state, and Toggle flips between Zero and
 * One, passing the switch and its new state to StateChange subscribers.
 */
using UnityEngine;

public class Switch : MonoBehaviour
{
    public enum State
    {
        Zero = 0,
        One = 1
    }

    public State startingState;
    public delegate void StateChangeHandler(Switch _switch, State state);
    public event StateChangeHandler StateChange;

    public bool startEnabled = true;

    protected bool _enabled;
    protected State _state;

    public State state
    {
        get { return _state; }
    }

    public virtual void Start()
    {
        _enabled = this.startEnabled;
        _state = this.startingState;
    }

    public virtual void Toggle()
    {
        _state = _state == State.One ? State.Zero : State.One;

        if (StateChange != null)
        {
            StateChange( this, _state );
        }
    }
}
