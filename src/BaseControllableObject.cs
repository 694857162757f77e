/*
 * Moves this object vertically by each change in a RotaryInput's value, scaled by mulitplier and
 * optionally negated. It subscribes in OnEnable and unsubscribes in OnDisable.
 */
using UnityEngine;

public class BaseControllableObject : MonoBehaviour
{
	public RotaryInput controller;
	public bool invertValue;
	protected float controlValue;
	protected float currentValue;
	protected float newValue;
	public float mulitplier = 1;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void OnEnable()
	{
		controller.OnInputChange	+= HandleControllerOnInputChange;
	}
	
	private void HandleControllerOnInputChange (float value)
	{
		// Only the change since the last event is applied. Inputs of 0.5 then 0.8 with multiplier
		// 2 move y by 1.0 then 0.6; currentValue starts at 0, so the first event applies the full
		// value.
		newValue		= value - currentValue;
		currentValue	= value;
		Vector3 pos		= this.transform.position;

		float posChange = !invertValue ? newValue * mulitplier : newValue * mulitplier * -1.0f;
			
		pos.y += posChange; 
		this.transform.position = pos;
	}
	
	public void OnDisable()
	{
		controller.OnInputChange	-= HandleControllerOnInputChange;
	}
}
