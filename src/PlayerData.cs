/*
 * Central player record. Sibling components such as jump, crouch, stomp, fear, inventory and
 * movement assign themselves to its properties in their own Awake. It re-raises their change
 * events as its own, so listeners subscribe in one place. It also holds input references, context
 * triggers, materials and flags. The Fear and Inventory setters move the subscription from the old
 * component to the new one, so replacing a component leaves no old relay attached.
 */
using UnityEngine;
using System.Collections.Generic;
using LANROTO.PathFinding;

public class PlayerData : EntityData
{
	// State ids for EntityData.State: the PlayerState values as constants, for switch labels.
	public const int RUN = (int)PlayerState.Run;
	public const int JUMP = (int)PlayerState.Jump;
	public const int FALL = (int)PlayerState.Fall;
	public const int IDLE = (int)PlayerState.Idle;
	public const int KNOCKED_OUT = (int)PlayerState.KnockedOut;
	public const int CROUCH = (int)PlayerState.Crouch;
	public const int CLIMB_OFF = (int)PlayerState.ClimbOff;
	public const int CLIMB_LOW = (int)PlayerState.ClimbLow;
	public const int CLIMB_HIGH = (int)PlayerState.ClimbHigh;
	public const int PUSH_PULL = (int)PlayerState.PushPull;
	public const int BALLOON = (int)PlayerState.Balloon;
	public const int GRAPPLING_HOOK = (int)PlayerState.GrapplingHook;
	public const int SPIDER_DEATH = (int)PlayerState.SpiderDeath;
	public const int ENTER_SCENE = (int)PlayerState.EnterScene;
	public const int CAMOUFLAGE = (int)PlayerState.Camouflage;
	public const int DEATH_FORWARD = (int)PlayerState.DeathForward;
	public const int DEATH_BACKWARD = (int)PlayerState.DeathBackward;
	public const int DEATH_FALL = (int)PlayerState.DeathFall;
	public const int EXIT_SCENE = (int)PlayerState.ExitScene;
	public const int PROPULSION = (int)PlayerState.Propulsion;
	public const int DEATH_RAGDOLL = (int)PlayerState.DeathRagdoll;
	public const int GRAPPLING_HOOK_TWO = (int)PlayerState.GrapplingHookTwo;
	public const int CANNON = (int)PlayerState.Cannon;
	public const int TELEPORT = (int)PlayerState.Teleport;
	public const int BOSS_DEATH = (int)PlayerState.BossDeath;

	public delegate void MagnetActiveStateChangeHandler(bool isActive);
	public event MagnetActiveStateChangeHandler MagnetActiveStateChange;

	public delegate void InventoryChangeHandler(PlayerInventory inventory);
	public event InventoryChangeHandler InventoryChange;

	public delegate void InventoryShowHandler(bool show);
	public event InventoryShowHandler InventoryShow;

	public delegate void KeyCollectedHandler();
	public event KeyCollectedHandler KeyCollect;

	public delegate void FearChangeHandler(PlayerFear fear);
	public event FearChangeHandler FearChange;

    public Transform root;
    public Transform remoteControlPoint;

    public Material rimMaterial;
    public Material camoMaterial;
    public Material blinkMaterial;
		
	public GameObject handOfGod_Ref;
	
	public InteractiveNode tappedOnDoorButNeededKey;

	private LANROTOInputMarker inputMarker;
	private LANROTOInputContextual inputContextual;

	/// <summary>
	/// Created empty and exposed read-only; callers add and remove triggers through the returned
	/// list itself.
	/// </summary>
	private List<ContextObjectTrigger> contextObjectTriggers = new List<ContextObjectTrigger>();

    public GameHint hint;

	private bool isContextualPressed = false;
	/// <summary>
	/// Reads live from InputContextual rather than from a stored field, so InputContextual must be
	/// assigned before this is read.
	/// </summary>
	public bool IsContextualPressed { get { return inputContextual.IsPressed; } }

	private bool isMagnetActive = false;
	public bool IsMagnetActive
	{
		get { return isMagnetActive; }
		// MagnetActiveStateChange is raised on every assignment, even when the value does not
		// change.
		set
		{
			isMagnetActive = value;
			if(MagnetActiveStateChange != null) MagnetActiveStateChange(isMagnetActive);
		}
	}
	public float grapplingHookAutoDetachTime = 0.5f;
	
	private bool isKeyCollected = false;
	public bool IsKeyCollected
	{
		get { return isKeyCollected; }
		// KeyCollect is raised only when the flag is set to true; clearing the flag raises
		// nothing.
		set
		{
			isKeyCollected = value;
			if(value && KeyCollect != null) KeyCollect();
		}
	}
	
	public int jumpDirection = 1;

	public LANROTOInputMarker InputMarker { get { return inputMarker; } set { inputMarker = value; } }
	public LANROTOInputContextual InputContextual { get { return inputContextual; } set { inputContextual = value; } }
	public List<ContextObjectTrigger> ContextObjectTriggers { get { return contextObjectTriggers; } }
	
	private PlayerFear fear;
	public PlayerFear Fear
	{
		get { return fear; }
		// Detaches OnFearChange from the previous PlayerFear before replacing it; assigning null
		// only unsubscribes.
		set
		{
			if(fear != null)
            {
				fear.Change -= OnFearChange;
			}
			fear = value;
			if(value != null)
            {
				fear.Change += OnFearChange;
			}
		}
	}

	/// <summary>
	/// Relays each PlayerFear.Change to FearChange subscribers, passing the same fear component.
	/// </summary>
	private void OnFearChange(PlayerFear fear)
	{
		if(FearChange != null){
			FearChange(fear);
		}
	}

	private PlayerJump jump;
	public PlayerJump Jump
	{
		get { return jump; }
		set { jump = value; }
	}

	private PlayerCrouch crouch;
	public PlayerCrouch Crouch
	{
		get { return crouch; }
		set { crouch = value; }
	}

	private PlayerStomp stomp;
	public PlayerStomp Stomp
	{
		get { return stomp; }
		set { stomp = value; }
	}
	
	private PlayerInventory inventory;
	public PlayerInventory Inventory
	{
		get { return inventory; }
		// Same handover as Fear: the old inventory is unsubscribed and the new one subscribed, so
		// only the current inventory drives InventoryChange.
		set
		{
			if(inventory != null)
            {
				inventory.Change -= OnInventoryChange;
			}
			inventory = value;
			if(inventory != null)
			{
				inventory.Change += OnInventoryChange;
			}
		}
	}
	
	/// <summary>
	/// Relay for the inventory's Change event; callers can also invoke it directly to push an
	/// inventory to InventoryChange listeners.
	/// </summary>
	public void OnInventoryChange(PlayerInventory inventory)
	{
		if(InventoryChange != null){
			InventoryChange(inventory);
		}
	}
	/// <summary>
	/// Forwards the show flag to InventoryShow listeners; the event is raised only through this
	/// method.
	/// </summary>
	public void OnInventoryShow(bool show)
	{
		if(InventoryShow != null)
        {
			InventoryShow(show);
		}
	}


}
