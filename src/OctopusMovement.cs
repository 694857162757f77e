using UnityEngine;

/// <summary>
/// Tuning data for the octopus: the monkey's fields, which the shared generic states read through
/// CymbalMonkeyMovement; registers itself as the entity's movement on Awake.
/// </summary>
public class OctopusMovement : CymbalMonkeyMovement 
{
	public OctopusMovement() : base() { }
	
	private void Awake() {
		var data = gameObject.GetComponent<EntityData>();
		if (data != null) {
            data.Movement = this;
        }
	}
}
