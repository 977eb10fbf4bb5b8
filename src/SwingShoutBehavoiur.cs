/*
 * Plays the skin's shout clip through SFX, then blocks further shouts for a random minCooldown to
 * maxCooldown seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwingShoutBehavoiur : MonoBehaviour 
{
	AudioClip shoutSFX;
	public float minCooldown = 1f;
	public float maxCooldown = 4f;
	bool isBlocked = false;
	
	public void SetShoutSFX(AudioClip _shoutSFX){
		shoutSFX = _shoutSFX; 
	}

	public void TryToShout()
	{
		if(isBlocked == false){
			SFX.PlayIfNotPlaying(shoutSFX);
			StartCooldown();
		}
	}

	void StartCooldown()
	{
		StartCoroutine("CooldownAsync");
	}

	IEnumerator CooldownAsync()
	{
		// Runs synchronously inside StartCoroutine, so the block is on before TryToShout returns;
		// WaitForSeconds uses scaled time, so a pause extends it.
		isBlocked = true;

		float rTime = GetRandomTime();
		yield return new WaitForSeconds(rTime);

		isBlocked = false;
	}	

	float GetRandomTime()
	{
		return Random.Range(minCooldown, maxCooldown);
	}
}
