/*
 * Records in Awake the world x of the main camera's left and right viewport edges, at mid height
 * and near-plane depth. Later camera moves or resizes are not picked up.
 */
using UnityEngine;

public class CameraPoints : MonoBehaviour
{
    public static float camSideLeft { get; private set; }
    public static float camSideRight { get; private set; }

    private void Awake()
    {
        DefineCameraSides();
    }

    private void DefineCameraSides()
    {
        Camera cam = Camera.main;

        camSideLeft = cam.ViewportToWorldPoint(new Vector3(0f, 0.5f, cam.nearClipPlane)).x;
        camSideRight = cam.ViewportToWorldPoint(new Vector3(1f, 0.5f, cam.nearClipPlane)).x;
    }
}
