/*
 * Switches a bird skin between its seat and fly sprites by activating one child, or hides both,
 * and can flip both children to face the other way. Bird calls SetBirdState on each phase change
 * and Mirror whenever its heading changes.
 */
using UnityEngine;

public class BirdSkinController : MonoBehaviour
{
    public GameObject seatState;
    public GameObject flyState;

    public BirdState state;

    public void SetBirdState(BirdState _state)
    {
        state = _state;
        switch (state)
        {
            case BirdState.Fly:
                SetFlyState();
                break;
            case BirdState.Seat:
                SetSeatState();
                break;
            case BirdState.None:
                DisableSkin();
                break;
        }
    }

    private void SetFlyState()
    {
        seatState.SetActive(false);
        flyState.SetActive(true);
    }

    private void SetSeatState()
    {
        seatState.SetActive(true);
        flyState.SetActive(false);
    }

    private void DisableSkin()
    {
        seatState.SetActive(false);
        flyState.SetActive(false);
    }

    /// <summary>
    /// Mirror() turns both children 180° about y and Mirror(false) sets them back to 0°, so each
    /// call sets an absolute facing rather than toggling it.
    /// </summary>
    public void Mirror(bool state = true)
    {
        Vector3 angle = new Vector3(0, 180, 0);
        if (!state)
        {
            angle.y = 0;
        }
        seatState.transform.localEulerAngles = angle;
        flyState.transform.localEulerAngles = angle;
    }
}
