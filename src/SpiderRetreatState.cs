/*
 * Spider state with no behaviour of its own beyond the shared base.
 */
using UnityEngine;

public class SpiderRetreatState : EnemySpiderState
{

}
