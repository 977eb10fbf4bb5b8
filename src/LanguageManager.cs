/*
 * An empty component: Start and Update have no body.
 */
using UnityEngine;

public class LanguageManager : MonoBehaviour 
{
	void Start () 
	{
	}

	void Update () 
	{
		
	}
}
