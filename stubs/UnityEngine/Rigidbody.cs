// Stands in for the Unity engine's 3D rigidbody: only its spin, as torque is integrated each frame
// into an angular velocity capped by maxAngularVelocity, and that into the rotation.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Acceleration = 5
    }

    public class Rigidbody : Component
    {
        static readonly List<Rigidbody> s_bodies = new List<Rigidbody>();

        public float maxAngularVelocity = 7f;
        public Vector3 angularVelocity;

        Vector3 m_torque;

        static Rigidbody()
        {
            Host.PhysicsStep += Step;
            Host.Cleared += s_bodies.Clear;
        }

        public Rigidbody() { s_bodies.Add(this); }

        /// <summary>Torque in the object's own axes, applied at the next physics step.</summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            m_torque += transform.rotation * torque;
        }

        static void Step(float deltaTime)
        {
            s_bodies.RemoveAll(b => b == null);
            foreach (Rigidbody body in s_bodies)
            {
                if (!body.gameObject.activeInHierarchy)
                    continue;
                body.angularVelocity += body.m_torque * deltaTime;
                body.m_torque = Vector3.zero;
                if (body.angularVelocity.magnitude > body.maxAngularVelocity)
                    body.angularVelocity = body.angularVelocity.normalized * body.maxAngularVelocity;

                float angle = body.angularVelocity.magnitude * deltaTime;
                if (angle > 0f)
                {
                    Vector3 axis = body.angularVelocity.normalized * Mathf.Sin(angle / 2);
                    body.transform.rotation = new Quaternion(axis.x, axis.y, axis.z, Mathf.Cos(angle / 2)) * body.transform.rotation;
                }
            }
        }
    }
}
