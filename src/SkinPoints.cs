/*
 * On Start, passes the skin's five body anchor transforms to BirdPointManager in this order: head,
 * left shoulder, right shoulder, left leg, right leg.
 */
using UnityEngine;

public class SkinPoints : MonoBehaviour
{
    public Transform head;
    public Transform leftShoulder;
    public Transform rightShoulder;
    public Transform leftLeg;
    public Transform rightLeg;

    void Start ()
    {
        Transform[] points = { head, leftShoulder, rightShoulder, leftLeg, rightLeg };
        BirdPointManager.instance.SetPoints(points);
	}
}
