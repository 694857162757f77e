/*
 * List of collected parcel types; each add or remove raises Change, which PlayerData relays.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerInventory : MonoBehaviour
{
	public delegate void ChangeHandler(PlayerInventory inventory);
	public event ChangeHandler Change;
	
	protected List<Parcel.Type> items = new List<Parcel.Type>();
	public List<Parcel.Type> Items { get { return items; } }
	
	public void AddItem(Parcel.Type type)
	{
		items.Add(type);
		if(Change != null){
			Change(this);
		}
	}
	
	/// <summary>
	/// Removes the first matching entry; Change fires even when nothing matched.
	/// </summary>
	public void RemoveItem(Parcel.Type type)
	{
		items.Remove(type);
		if(Change != null){
			Change(this);
		}
	}

	/// <summary>
	/// An index outside the list throws before Change is raised.
	/// </summary>
	public void RemoveItem(int index)
	{
		items.RemoveAt(index);
		if(Change != null){
			Change(this);
		}
	}
}
