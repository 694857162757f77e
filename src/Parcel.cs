/*
 * A collectible that replaces the player's inventory with a single item of its type and shows an
 * icon animation named after that type.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class Parcel : Collectible {
	
	public enum Type {
		Balloon,
		GrapplingHook,
		Camouflage,
		Propulsion,
		none,
        Magnet,
        GrapplingHookTwo,
        Teleport
    }
	
	public Type type;
    public tk2dAnimatedSprite icon;

    public override void Start ()
    {
        // Plays the animation whose name is the enum name, e.g. "GrapplingHook".
        icon.Play(type.ToString());
        base.Start ();
    }

	protected override void OnCollected (GameObject collector)
	{
		// Put parcel object in inventory
		PlayerData playerData = collector.GetComponent<PlayerData>();
		if(playerData != null) {
			// Clearing first means the player always holds only this parcel's item afterwards.
			playerData.Inventory.Items.Clear();
			playerData.Inventory.AddItem(type);
			
			EntityData.SendNotification((int)EntityAction.ParcelPickup);
		}
	}
	
	protected override bool validCollection (Collider other)
	{
		// Collection also needs a PlayerData with a non-null Inventory on the collider.
		bool validCollection = base.validCollection (other);
		if(!validCollection)
			return validCollection;
		
		PlayerData playerData = other.GetComponent<PlayerData>();
		return playerData != null && playerData.Inventory != null;
	}
}
