// Unity engine stand-in: Rigidbody, a body that the fixed physics step moves by gravity, forces, drag and velocity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass = 1f;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        public bool freezeRotation;

        // Forces wait for the next physics step, as in Unity: acceleration per second and instant velocity change.
        Vector3 pendingAcceleration, pendingVelocityChange;
        internal Vector3 stepStart;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public void MovePosition(Vector3 position) { transform.position = position; }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            float m = Mass;
            switch (mode)
            {
                case ForceMode.Force: pendingAcceleration += force / m; break;
                case ForceMode.Acceleration: pendingAcceleration += force; break;
                case ForceMode.Impulse: pendingVelocityChange += force / m; break;
                case ForceMode.VelocityChange: pendingVelocityChange += force; break;
            }
        }

        // The centre of the body's solid colliders (their boxes' union), or its position when it has none.
        public Vector3 worldCenterOfMass
        {
            get
            {
                bool any = false;
                Bounds all = new Bounds();
                foreach (Collider c in Colliders())
                {
                    if (c.isTrigger) continue;
                    if (any) all.Encapsulate(c.bounds); else all = c.bounds;
                    any = true;
                }
                return any ? all.center : transform.position;
            }
        }

        public RaycastHit[] SweepTestAll(Vector3 direction, float distance) { return Physics.SweepAll(this, direction, distance); }

        internal float Mass { get { return mass > 1e-7f ? mass : 1e-7f; } }
        internal bool IsDynamic { get { return !isKinematic; } }

        // The live colliders that belong to this body: on its object or on children without a body of their own.
        internal List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in gameObject.GetComponentsInChildren<Collider>())
                if (c.IsLive && c.attachedRigidbody == this) list.Add(c);
            return list;
        }

        internal void Integrate(float dt)
        {
            stepStart = transform.position;
            Vector3 acceleration = pendingAcceleration, change = pendingVelocityChange;
            pendingAcceleration = pendingVelocityChange = Vector3.zero;
            if (isKinematic) return;
            Vector3 v = velocity;
            if (useGravity) v += Physics.gravity * dt;
            v += acceleration * dt + change;
            v *= Mathf.Max(0f, 1f - drag * dt);
            velocity = v;
            transform.position += v * dt;
            if (freezeRotation) return;
            Vector3 w = angularVelocity;
            if (w.sqrMagnitude > 1e-12f) transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w.normalized) * transform.rotation;
        }
    }
}
