/*
 * Serializable data holders for a bending chain between two transforms, with limits and
 * responsiveness set in the Inspector, plus joints paired with an effect weight.
 */
using UnityEngine;

#region BendingSegment
[System.Serializable]
public class BendingSegment {
    public Transform firstTransform;
    public Transform lastTransform;
    public float bendingMultiplier = 0.6f;
    public float maxAngleDifference = 30.0f;
    public float maxBendingAngle = 80.0f;
    public float thresholdAngleDifference;
    public float responsiveness = 5.0f;

    // internal vars
    internal float angleH;
    /// <summary>
    /// Unity doesn't serialize these internal fields, so this state is not saved with the scene.
    /// </summary>
    internal float angleV;
    internal Vector3 dirUp;
    internal Vector3 referenceLookDir;
    internal Vector3 referenceUpDir;
    internal int chainLength;

    internal Quaternion[] origRotations;
}
#endregion
#region NonAffectedJoints
[System.Serializable]
public class NonAffectedJoints {
    public Transform joint;
    public float effect;
}
#endregion
