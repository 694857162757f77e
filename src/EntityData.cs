/*
 * Holds an entity's shared state. An integer state's changes are broadcast through StateChange,
 * the current path's own change events are relayed through CurrentPathChange, and Movement stores
 * itself here in its Awake. Controllers subscribe to these events to react without polling.
 */
using System;
using LANROTO.PathFinding;
using UnityEngine;
using Random = UnityEngine.Random;

public class EntityData : MonoBehaviour
{

	#region Invokation Delegates
	public delegate void ActionNotificationHandler(int action);

	public static void SendNotification(int action)
	{
		if(ActionNotification != null)
			ActionNotification(action);
	}

	public delegate void CurrentPathChangeHandler(Path path);
	public delegate void StateChangeHandler(int state);

	#endregion

	#region static

	static PlayerData instance;

	#endregion

	#region General Public
	public bool IsDead = false;
	public bool IsStateLocked = false;
	public Collider ignoredCollision;
	#endregion

	#region General Private
	Movement movement;

	/// <summary>
	/// The reflected state.
	/// </summary>
	public PlayerState reflectedState;
	
	/// <summary>
	/// The index of the state.
	/// </summary>
	int state;

	int previousState;


	#endregion  

	public GameObject movingPlatform;


	public event StateChangeHandler StateChange;

	private Path currentPath;
	public event CurrentPathChangeHandler CurrentPathChange;
	public static event ActionNotificationHandler ActionNotification;
	public float dragDelay 			= 0.5f;

	public BaseStatisticVO.Item itemType;


	/// <summary>
	/// Gets or sets the movement controller.
	/// </summary>
	/// <value>The controller.</value>
	public Movement Movement
	{
		get { return movement; }
		set { movement = value; }
	}


	public int State
	{
		get 
		{ return state; }

		set 
		{ 
			// A locked state silently ignores writes: no previous state is recorded and no event
			// fires.
			if(IsStateLocked == true)
			{
				return;
			}

			// Writing the same value still fires StateChange and leaves PreviousState equal to it.
			previousState = state;
			state = value;
			reflectedState = (PlayerState)state;
			OnStateChange();
		}
	}

	public int PreviousState
	{
		get {return previousState;}
	}

	public void OnStateChange()
	{

		if(StateChange != null)
		{
			StateChange(state);
		}
	}


	public Path CurrentPath
	{
		get{return currentPath;}
		set
		{
			// Detaching the old path first keeps its later changes from reaching this entity.
			if (currentPath != null)
			{
				currentPath.Change -= OnPathChange;
			}

			currentPath 				= value;

			if (currentPath != null)
			{
				currentPath.Change += OnPathChange;
			}

			if (CurrentPathChange != null)
			{
				CurrentPathChange(currentPath);
			}
		}
	}

	public void OnPathChange(Path path)
	{
		// The casts force a reference comparison; a change from a path that is no longer current
		// unsubscribes that path instead of being relayed.
		if ((object)path == (object)currentPath)
		{
			if (CurrentPathChange != null)
			{
				CurrentPathChange(currentPath);
			}
		}
		else
		{
			path.Change				-= OnPathChange;
		}
	}

}
