/*
 * Forwards entity state changes to an animation hook. Awake caches the EntityData on this object
 * and the first tk2dAnimatedSprite among its children. Enabling subscribes to the state event and
 * disabling unsubscribes. Subclasses override OnSetAnimationState to choose animations for each
 * new state index.
 */
using UnityEngine;

[RequireComponent(typeof(EntityData))]
public class EntityAnimationController2D : MonoBehaviour
{	
	#region Properties

		protected EntityData data 							= null;
		protected bool initialised							= false;
		protected tk2dAnimatedSprite spriteAnimation		= null;
	#endregion

	#region Initialise
		public virtual void Awake()
		{
			// Data
			data = gameObject.GetComponent<EntityData>();
			
			// sprite aniamtion
			spriteAnimation = gameObject.GetComponentInChildren<tk2dAnimatedSprite>();
		}

		public virtual void OnEnable()
		{
			// Awake runs before the first OnEnable, so data is already set when this subscribes.
			AddEventHandlers();
		}
		public virtual void OnDisable()
		{
			RemoveEventHandlers();
		}
	#endregion
	#region EventHandlers
		protected virtual void AddEventHandlers()
		{
			// Events
			data.StateChange += SetAnimationState;
		}
		protected virtual void RemoveEventHandlers()
		{
			// Events
			data.StateChange -= SetAnimationState;

		}
		protected void SetAnimationState(int state)
		{			
			OnSetAnimationState(state);
		}
	#endregion
	#region Overidable
	protected virtual void OnSetAnimationState(int state)
	{

	}
	#endregion
}
