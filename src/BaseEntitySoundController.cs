using System.Collections.Generic;
using UnityEngine;

public class BaseEntitySoundController : MonoBehaviour {
	public virtual void OnDisable() { throw new System.NotImplementedException("pending"); }
	protected void HandleEntityStateChange<T>(int state, List<T> clips) where T : BaseEntityStateSound { throw new System.NotImplementedException("pending"); }
	protected void HandleActionNotification<T>(int action, List<T> clips) where T : BaseEntityActionSound { throw new System.NotImplementedException("pending"); }
}
