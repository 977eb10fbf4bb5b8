/*
 * Polls input each frame and stores the Horizontal axis in a static property. On a left mouse
 * press it looks for a 2D collider under the cursor and raises OnBirdClick with that collider's
 * BirdClick component.
 */
using UnityEngine;

public class CustomInput : MonoBehaviour
{
    public static float horizontalAxis { get; private set; }

    public delegate void BirdClickEvent(BirdClick birdClick);
    public static event BirdClickEvent OnBirdClick;

    private const string AXIS_HORIZONTAL = "Horizontal";

    private void Update()
    {
        ReadHorizontalAxis();
        CheckBirdClick();
    }

    private void ReadHorizontalAxis()
    {
        horizontalAxis = Input.GetAxis(AXIS_HORIZONTAL);
    }

    private void CheckBirdClick()
    {
        if (!Input.GetMouseButtonDown(0))
            return;

        BirdClick birdClick = FindClickedBird();
        if (birdClick != null)
        {
            NotifyAboutBirdClick(birdClick);
        }
    }

    private BirdClick FindClickedBird()
    {
        Vector3 worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // OverlapPoint returns a single collider, so only one of several overlapping objects is
        // checked.
        Collider2D collider = Physics2D.OverlapPoint(worldPoint);

        if (collider == null)
            return null;

        // A hit collider without a BirdClick gives null, and no event is raised.
        return collider.GetComponent<BirdClick>();
    }

    private void NotifyAboutBirdClick(BirdClick birdClick)
    {
        if (OnBirdClick != null)
        {
            OnBirdClick(birdClick);
        }
    }
}
