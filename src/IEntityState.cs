/*
 * Contract for a state: Enter takes EntityData, and the rest are frame, physics-step and collision
 * callbacks.
 */
using UnityEngine;

// Each state implements this interface
public interface IEntityState {

    void Enter(EntityData data);
    void Update();
    void FixedUpdate();
    void OnCollisionEnter(Collision collision);
    void OnCollisionExit(Collision collision);
    void OnCollisionStay(Collision collision);
}
