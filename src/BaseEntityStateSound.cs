using UnityEngine;

/// <summary>
/// One inspector entry: the clip played when the entity enters a state, on frequency percent of
/// the entries.
/// </summary>
[System.Serializable]
public class BaseEntityStateSound {
	[SerializeField] protected int _state;
	[SerializeField] protected int _frequency = 100;
	public AudioClip clip;

	public bool PlaysFor(int state)
	{
		return _state == state && Random.Range(0, 100) < _frequency;
	}
}
