using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public virtual void Initialise() { throw new System.NotImplementedException("pending"); }
	protected void AddSound(Sound sound) { throw new System.NotImplementedException("pending"); }
}
