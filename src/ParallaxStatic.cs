/*
 * Scrolls a background layer by speed each frame and recycles its child sprites: when any child's
 * right edge passes the camera's left edge, the first child in the list is moved one width past
 * the last child and rotated to the end of the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParallaxStatic : MonoBehaviour 
{
	public float speed = 1f;
	public float width = 20f;
	Camera cam;
	Vector3 translation;
	List<Transform> layerObjects = new List<Transform>();
	List<SpriteRenderer> layerRenderer = new List<SpriteRenderer>();
	int rightIndex;

	void Start () 
	{
		cam = Camera.main;
		translation = new Vector3(speed, 0, 0);
		rightIndex = transform.childCount - 1;

		for (int i = 0; i < transform.childCount; i++) {
			Transform tr = transform.GetChild(i);
			layerObjects.Add(tr);
			layerRenderer.Add(tr.GetComponent<SpriteRenderer>());
		}
	}

	void Update () 
	{
		foreach(Transform tr in layerObjects)
		{
            if(tr.position.x + width / 2f < cam.ViewportToWorldPoint(Vector3.zero).x)
            {
				Switch();
				break;
            }
        }
		
		transform.Translate(translation);
	}

    void Switch()
    {
		Transform leftStatic =  layerObjects[0]; 
		Vector3 rPosition = layerObjects[rightIndex].localPosition;
		
		// Example: width 20 and the last child at local x 40 puts the recycled child at 60.
		rPosition.x += width;

		leftStatic.localPosition = rPosition;
		layerObjects.Remove(leftStatic);
        layerObjects.Add(leftStatic);
    }
}
