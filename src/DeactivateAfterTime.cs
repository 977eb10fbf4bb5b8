/*
 * Hides or destroys its GameObject lifeDuration seconds after Start, depending on destroy. Start
 * runs once per component, so re-enabling a hidden object does not restart the timer.
 */
using UnityEngine;

public class DeactivateAfterTime : MonoBehaviour
{
    public float lifeDuration;

    public bool destroy;

    private void Start()
    {
        Invoke("Deactivate", lifeDuration);
    }

    private void Deactivate()
    {
        if (destroy)
        {
            Destroy(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
