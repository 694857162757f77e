/*
 * Shows the player's first inventory item in a slide-in panel and turns that item into a player
 * state. While enabled, it listens to the player data's inventory change and show events. Each
 * change or show request tweens the panel to offset (0,0) to show it or to (0.2,0) to tuck it
 * aside. An inventory change also picks the first item and plays the sprite clip with that item's
 * name. currentInventoryItemType carries the chosen item from the change handler to
 * UseCurrentInventoryItem, which reads it to set the player state.
 */
using UnityEngine;

public class InventoryController : MonoBehaviour 
{
	public PlayerData playerData;

	public TweenAnchorOffset visualTween;
	public tk2dAnimatedSprite inventoryView;
	
	protected AbstractTween tween;
	
	/// <summary>
	/// Parcel.Type.none means no item is held, and UseCurrentInventoryItem does nothing while the
	/// field holds it.
	/// </summary>
	private Parcel.Type currentInventoryItemType = Parcel.Type.none;
	
	private void OnInventoryChange(PlayerInventory inventory)
	{
		// Every inventory change switches the magnet off, so a magnet turned on by
		// UseCurrentInventoryItem lasts only until the next change.
		playerData.IsMagnetActive = false;
		
		if(inventory.Items.Count > 0)
		{	
			TweenAnchorOffset.Begin(visualTween.gameObject, 0.3f, new Vector2(0, 0));
			// Only the first item is shown and used; with Balloon then Magnet in the list, the
			// clip played is "Balloon".
			currentInventoryItemType = inventory.Items[0];
			inventoryView.Play(currentInventoryItemType.ToString());
		}
		else
		{
			TweenAnchorOffset.Begin(visualTween.gameObject, 0.3f, new Vector2(0.2f, 0));
			currentInventoryItemType = Parcel.Type.none;
			// An empty inventory plays the "Empty" clip and slides the panel to the same hidden
			// offset Start uses.
			inventoryView.Play("Empty");
		}
	}
	
	private void Update() 
	{
	}
	
	private void Start()
	{
		TweenAnchorOffset.Begin(visualTween.gameObject, 0.3f, new Vector2(0.2f, 0));
	}
	
	private void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable stops the player data from calling this
		// controller while it is disabled.
		playerData.InventoryChange += OnInventoryChange;
		playerData.InventoryShow += OnInventoryShow;
	}
	
	private void OnDisable()
	{
		playerData.InventoryChange -= OnInventoryChange;
		playerData.InventoryShow -= OnInventoryShow;
	}
	
	private void OnInventoryShow( bool show )
	{
		if(show)
		{
			TweenAnchorOffset.Begin(visualTween.gameObject, 0.3f, new Vector2(0, 0));
		}
		else
		{
			TweenAnchorOffset.Begin(visualTween.gameObject, 0.3f, new Vector2(0.2f, 0));
		}
	}
	
	private void UseCurrentInventoryItem()
	{
		// A dead player can't use items.
		if(playerData.IsDead == true)
		{
			return;
		}
		
		if(currentInventoryItemType != Parcel.Type.none)
		{
			// Switches on the enum's name, so each case string must match a Parcel.Type name
			// exactly; a name with no case does nothing.
			switch(currentInventoryItemType.ToString())
			{
			case("Balloon"):
				// Using an item clears the local choice, then removes and adds back the same type
				// in the inventory; if the player is already in the balloon state, nothing
				// happens.
				if(playerData.State != PlayerData.BALLOON)
				{
					playerData.State = PlayerData.BALLOON;
					currentInventoryItemType = Parcel.Type.none;
					playerData.Inventory.RemoveItem(Parcel.Type.Balloon);
					playerData.Inventory.AddItem(Parcel.Type.Balloon);
				}
				break;
			case("GrapplingHook"):
				// If the player is already in the hook state, the state is set to IDLE instead;
				// the second hook and teleport work the same way.
				if(playerData.State != PlayerData.GRAPPLING_HOOK)
				{
					playerData.State = PlayerData.GRAPPLING_HOOK;
					currentInventoryItemType = Parcel.Type.none;
					playerData.Inventory.RemoveItem(Parcel.Type.GrapplingHook);
					playerData.Inventory.AddItem(Parcel.Type.GrapplingHook);
				}
				else
				{
					playerData.State = PlayerData.IDLE;
				}
				break;
			case("GrapplingHookTwo"):
				if(playerData.State != PlayerData.GRAPPLING_HOOK_TWO)
				{
					playerData.State = PlayerData.GRAPPLING_HOOK_TWO;
					currentInventoryItemType = Parcel.Type.none;
					playerData.Inventory.RemoveItem(Parcel.Type.GrapplingHookTwo);
					playerData.Inventory.AddItem(Parcel.Type.GrapplingHookTwo);
				}
				else
				{
					playerData.State = PlayerData.IDLE;
				}
				break;
			case("Camouflage"):
				// Camouflage can't start while propulsion is active.
				if(playerData.State != PlayerData.CAMOUFLAGE && 
					playerData.State != PlayerData.PROPULSION )
				{
					playerData.State = PlayerData.CAMOUFLAGE;
					currentInventoryItemType = Parcel.Type.none;
					playerData.Inventory.RemoveItem(Parcel.Type.Camouflage);
					playerData.Inventory.AddItem(Parcel.Type.Camouflage);
				}
				break;
			case("Propulsion"):
				if(playerData.State != PlayerData.PROPULSION)
				{
					playerData.State = PlayerData.PROPULSION;
					currentInventoryItemType = Parcel.Type.none;
					playerData.Inventory.RemoveItem(Parcel.Type.Propulsion);
					playerData.Inventory.AddItem(Parcel.Type.Propulsion);
				}
				break;
			case("Magnet"):
				{
					// The magnet only raises the flag; the current item and the inventory stay as
					// they are, and the next inventory change lowers it.
					playerData.IsMagnetActive = true;
					break;
				}
			case("Teleport"):
				if(playerData.State != PlayerData.TELEPORT)
				{
					playerData.State = PlayerData.TELEPORT;
					currentInventoryItemType = Parcel.Type.none;
					playerData.Inventory.RemoveItem(Parcel.Type.Teleport);
					playerData.Inventory.AddItem(Parcel.Type.Teleport);
				}
				else
				{
					playerData.State = PlayerData.IDLE;
				}
				break;
			}
		}
	}
}
