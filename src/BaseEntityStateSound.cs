using UnityEngine;

[System.Serializable]
public class BaseEntityStateSound {
	protected int _state;
	protected int _frequency;
}
