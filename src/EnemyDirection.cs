/*
 * The two horizontal facings an enemy can take, Left or Right.
 */
using UnityEngine;

public enum EnemyDirection {
	Left,
	Right
};
