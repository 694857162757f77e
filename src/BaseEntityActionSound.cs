using UnityEngine;

[System.Serializable]
public class BaseEntityActionSound {
}
