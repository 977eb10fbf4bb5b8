// Stand-in for Unity's Rigidbody2D: rotation only; the transform follows at once, a hinge's limits hold it.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        [SerializeField]
        float bodyRotation;

        public float angularVelocity;

        // Degrees about z.
        public float rotation
        {
            get { return bodyRotation; }
            set
            {
                HingeJoint2D joint = GetComponent<HingeJoint2D>();
                if (joint != null && joint.useLimits)
                {
                    value = Mathf.Clamp(value, joint.limits.min, joint.limits.max);
                }
                bodyRotation = value;
                transform.rotation = Quaternion.Euler(0f, 0f, value);
            }
        }

        public void MoveRotation(float angle)
        {
            rotation = angle;
        }
    }
}
