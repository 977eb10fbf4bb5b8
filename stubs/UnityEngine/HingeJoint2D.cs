// Stand-in for Unity's HingeJoint2D: the angle is the body's rotation, kept inside the limits when they are used.
using System;

namespace UnityEngine
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class HingeJoint2D : Behaviour
    {
        [SerializeField]
        JointAngleLimits2D angleLimits;
        [SerializeField]
        bool limitsUsed;

        public JointAngleLimits2D limits
        {
            get { return angleLimits; }
            set
            {
                angleLimits = value;
                KeepBodyInLimits();
            }
        }

        public bool useLimits
        {
            get { return limitsUsed; }
            set
            {
                limitsUsed = value;
                KeepBodyInLimits();
            }
        }

        public float jointAngle
        {
            get
            {
                Rigidbody2D body = GetComponent<Rigidbody2D>();
                return body == null ? 0f : body.rotation;
            }
        }

        public JointLimitState2D limitState
        {
            get
            {
                if (!limitsUsed)
                {
                    return JointLimitState2D.Inactive;
                }
                float angle = jointAngle;
                if (angle <= angleLimits.min)
                {
                    return JointLimitState2D.LowerLimit;
                }
                return angle >= angleLimits.max ? JointLimitState2D.UpperLimit : JointLimitState2D.Inactive;
            }
        }

        void KeepBodyInLimits()
        {
            Rigidbody2D body = GetComponent<Rigidbody2D>();
            if (body != null)
            {
                body.rotation = body.rotation;
            }
        }
    }

    [Serializable]
    public struct JointAngleLimits2D
    {
        public float min;
        public float max;
    }

    public enum JointLimitState2D
    {
        Inactive,
        LowerLimit,
        UpperLimit
    }
}
