/*
 * Lets listeners subscribe to state changes, reported as plain ints.
 */
using UnityEngine;

public delegate void StateChangeHandler(int state);

public interface IStateHandler {
	
	event StateChangeHandler StateChange;
	
}
