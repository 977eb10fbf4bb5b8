/*
 * Drifts a cloud sprite sideways by a fixed amount each frame; once it passes the camera's edge in
 * its direction of travel by more than radius, Switch sends it back to startPoint with a random
 * flip and a new speed.
 */
using UnityEngine;

public class CloudMotion : MonoBehaviour 
{
	[Space(6)]
	public Transform startPoint;
	public float minSpeed = .01f;
	public float maxSpeed = .01f;
	public float radius = 10f;
	
	Camera cam;
	SpriteRenderer sr;
	float speed;
	void Start () 
	{
		cam = Camera.main;
		sr = GetComponent<SpriteRenderer>();
		speed = Random.Range(minSpeed, maxSpeed);
	}
	
	void Update () 
	{
		transform.Translate(new Vector3(speed, 0, 0));

		if(speed > 0)
		{
			if(transform.position.x - radius > cam.ViewportToWorldPoint(Vector3.one).x)
			{
				Switch();
			}
		}
		else if(speed < 0)
		{
			if(transform.position.x + radius < cam.ViewportToWorldPoint(Vector3.zero).x)
			{
				Switch();
			}
		}
	}

	void Switch()
	{
		transform.position = startPoint.position;
		sr.flipX = Random.Range(0, 2) == 1;
		speed = Random.Range(minSpeed, maxSpeed);
	}
}
