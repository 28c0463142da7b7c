// Stands in for Unity's colliders and rigidbodies: world bounds for the trigger check; forces do nothing, as no physics runs here.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool enabled0 = true;
        public bool isTrigger;

        public bool enabled
        {
            get { return enabled0; }
            set { enabled0 = value; }
        }

        internal override bool IsEnabled
        {
            get { return enabled0; }
        }

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        internal override void CopyState(Component source, Func<object, object> remap)
        {
            enabled0 = ((Collider)source).enabled0;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 abs = new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z));
                // Position and size follow scale but not rotation in this stub, while Unity's
                // bounds enclose the box as rotated.
                return new Bounds(transform.position + Vector3.Scale(scale, center), Vector3.Scale(abs, size));
            }
        }
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public float mass = 1f;
        public RigidbodyConstraints constraints;

        /// <summary>
        /// Does nothing in this stub, nor does AddTorque, whereas Unity moves a non-kinematic body.
        /// </summary>
        public void AddForce(Vector3 force)
        {
        }

        public void AddTorque(Vector3 torque)
        {
        }
    }
}
