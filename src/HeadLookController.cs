using UnityEngine;

/// <summary>
/// Turns the player's head (and the bones below it) toward target after the animation has posed
/// them. Each BendingSegment is a chain of bones from firstTransform down to lastTransform; its
/// turn toward the target is cut by the threshold, scaled by the bending multiplier, kept within
/// maxAngleDifference of the full turn and maxBendingAngle, eased in by responsiveness, and shared
/// out over the chain. The NonAffectedJoints are turned back by their effect so that they keep
/// their animated facing. ResetSegments drops the bending and puts the chains back as they were.
/// </summary>
public class HeadLookController : MonoBehaviour {
	public BendingSegment[] segments = new BendingSegment[0];
	public NonAffectedJoints[] nonAffectedJoints = new NonAffectedJoints[0];
	public Vector3 headLookVector = Vector3.forward;
	public Vector3 headUpVector = Vector3.up;
	public Vector3 target;
	public float effect = 1f;
	public bool overrideAnimation = false;

	void Start() {
		// The look and up directions are kept in the space of the segment's parent bone, as the
		// animation leaves them at start.
		foreach (BendingSegment segment in segments) {
			Quaternion toParent = Quaternion.Inverse(segment.firstTransform.parent.rotation) * transform.rotation;
			segment.referenceLookDir = toParent * headLookVector.normalized;
			segment.referenceUpDir = toParent * headUpVector.normalized;
			segment.dirUp = segment.referenceUpDir;

			segment.chainLength = 1;
			for (Transform t = segment.lastTransform; t != segment.firstTransform && t.parent != null; t = t.parent) {
				segment.chainLength++;
			}

			segment.origRotations = new Quaternion[segment.chainLength];
			Transform bone = segment.lastTransform;
			for (int i = segment.chainLength - 1; i >= 0; i--) {
				segment.origRotations[i] = bone.localRotation;
				bone = bone.parent;
			}
		}
	}

	void LateUpdate() {
		if (Time.deltaTime == 0f) {
			return;
		}

		Vector3[] jointDirections = new Vector3[nonAffectedJoints.Length];
		for (int i = 0; i < nonAffectedJoints.Length; i++) {
			jointDirections[i] = nonAffectedJoints[i].joint.rotation * Vector3.forward;
		}

		foreach (BendingSegment segment in segments) {
			if (overrideAnimation) {
				RestoreChain(segment);
			}

			Quaternion parentRotation = segment.firstTransform.parent.rotation;
			Vector3 lookGoal = Quaternion.Inverse(parentRotation) * (target - segment.lastTransform.position).normalized;

			// The turn to the goal about the up direction (horizontal) and then toward it (vertical;
			// a positive angle turns the look down).
			Vector3 right = Vector3.Cross(segment.referenceUpDir, segment.referenceLookDir);
			float along = Vector3.Dot(lookGoal, segment.referenceLookDir);
			float side = Vector3.Dot(lookGoal, right);
			float hAngle = Mathf.Atan2(side, along) * Mathf.Rad2Deg;
			float vAngle = -Mathf.Atan2(Vector3.Dot(lookGoal, segment.referenceUpDir), Mathf.Sqrt(along * along + side * side)) * Mathf.Rad2Deg;

			segment.angleH = Mathf.Lerp(segment.angleH, Bend(segment, hAngle), Time.deltaTime * segment.responsiveness);
			segment.angleV = Mathf.Lerp(segment.angleV, Bend(segment, vAngle), Time.deltaTime * segment.responsiveness);

			Vector3 lookDir = Quaternion.AngleAxis(segment.angleH, segment.referenceUpDir) * Quaternion.AngleAxis(segment.angleV, right) * segment.referenceLookDir;
			segment.dirUp = Vector3.Slerp(segment.dirUp, segment.referenceUpDir, Time.deltaTime * 5f);

			Quaternion turn = parentRotation * Quaternion.LookRotation(lookDir, segment.dirUp)
				* Quaternion.Inverse(parentRotation * Quaternion.LookRotation(segment.referenceLookDir, segment.referenceUpDir));
			Quaternion share = Quaternion.Slerp(Quaternion.identity, turn, effect / segment.chainLength);

			Transform bone = segment.lastTransform;
			for (int i = 0; i < segment.chainLength; i++) {
				bone.rotation = share * bone.rotation;
				bone = bone.parent;
			}
		}

		for (int i = 0; i < nonAffectedJoints.Length; i++) {
			Transform joint = nonAffectedJoints[i].joint;
			Quaternion back = Quaternion.FromToRotation(joint.rotation * Vector3.forward, jointDirections[i]);
			joint.rotation = Quaternion.Slerp(Quaternion.identity, back, nonAffectedJoints[i].effect) * joint.rotation;
		}
	}

	/// <summary>
	/// Forgets the bending, so the head starts again from its reference facing, and puts the bones
	/// back to their start-up rotations.
	/// </summary>
	public void ResetSegments() {
		foreach (BendingSegment segment in segments) {
			segment.angleH = 0f;
			segment.angleV = 0f;
			segment.dirUp = segment.referenceUpDir;
			RestoreChain(segment);
		}
	}

	private float Bend(BendingSegment segment, float angle) {
		float beyondThreshold = Mathf.Max(0f, Mathf.Abs(angle) - segment.thresholdAngleDifference);
		float bent = Mathf.Max(beyondThreshold * Mathf.Abs(segment.bendingMultiplier), Mathf.Abs(angle) - segment.maxAngleDifference);
		return Mathf.Clamp(bent * Mathf.Sign(angle) * Mathf.Sign(segment.bendingMultiplier), -segment.maxBendingAngle, segment.maxBendingAngle);
	}

	private void RestoreChain(BendingSegment segment) {
		Transform bone = segment.lastTransform;
		for (int i = segment.chainLength - 1; i >= 0; i--) {
			bone.localRotation = segment.origRotations[i];
			bone = bone.parent;
		}
	}
}
