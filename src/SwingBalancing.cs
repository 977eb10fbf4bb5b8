/*
 * Drives the swing's rotation. StartSwing launches SwingingAsync, which repeatedly picks a random
 * speed and duration, rotates the Rigidbody2D that way each frame minus the player's horizontal
 * input, and reverses direction after each period; touching a hinge limit ends the game through
 * StopSwing. Update turns the joint angle into the animator's lean value, shouts near the ends and
 * broadcasts the angle. Birds add short timed pushes, and other code tunes acceleration and
 * timeAcceleration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class SwingBalancing : MonoBehaviour
{
	public static SwingBalancing instance;

	public float maxSpeed;
	public float minSpeed;
	public float timeAccelerationStep = .4f;
	public float maxSwingSensitive = 2.5f;
	const float DEFAULT_ACCELERATION = 1f;

	[Space(6)]
	public float birdImpulse = 1f;
	public float birdImpulseDuration = 1.0f;

	[Space(6)]
	public float minTimePeriod;
	public float maxTimePeriod;

	[Space(6)]
	public SwingShoutBehavoiur shoutBehaviour;

	float acceleration { get; set; }
	float timeAcceleration{ get; set; }
	float resistance, speed, swingSpeed;
	float arcHalfLength, arcLength;
	int clockwiseRotation;
	bool isBalancing;
	const float RESISTANCE_MULTIPLE = 4f;

	HingeJoint2D joint;
	Animator skinAnim;
	Rigidbody2D rb2D;
	const string ANIMATOR_FLOAT_LEAN_NAME = "lean";

	public delegate void UpdateSwingAngle(float angleNormalized);
	public static event UpdateSwingAngle OnUpdateSwingAngle;

	#region init
	void Awake()
	{
		CreateSingleton();
		Initialize();
	}

	void CreateSingleton()
	{
		instance = this;
	}

	void Initialize()
	{
		joint = GetComponent<HingeJoint2D>();
		rb2D = GetComponent<Rigidbody2D>();
		// Expects a HingeJoint2D on this object; with limits -30 and 30, arcLength is 60 and
		// arcHalfLength 30.
		arcLength = joint.limits.max - joint.limits.min;
		arcHalfLength = arcLength / 2;
		timeAcceleration = DEFAULT_ACCELERATION;
	}
	#endregion

	#region reset
	public void StartWithReset()
	{
		ResetSwingBalancing();
		StartSwing();
	}

	public void ResetSwingBalancing()
	{
		rb2D.rotation = 0f;
		rb2D.angularVelocity = 0f;
		timeAcceleration = DEFAULT_ACCELERATION;
	}
	#endregion

	#region Swing
	public void StartSwing()
	{
		// The guard keeps a second call from running two swing coroutines at once.
		if(!isBalancing){
			isBalancing = true;
			SetupSwing();
			StartCoroutine("SwingingAsync");
		}
	}

	void SetupSwing()
	{
		acceleration = DEFAULT_ACCELERATION;
		clockwiseRotation = Random.Range(0, 2) == 0? 1: -1;
	}

	IEnumerator SwingingAsync()
	{
		while(true)
		{
			speed = GetRandomSpeed();
			float time = GetRandomPeriod();
			yield return null;

			while(time > 0)
			{
				time -= Time.deltaTime;
				yield return null;
				// Runs after the yield, so each step uses the next frame's deltaTime.
				IdentifyResistanceWithInputControl();
				CalculateResistanceCompletely();
				CalculateActualSwingSpeed();
				MoveSwing();
				CheckSwingLimits();
			}
		
			SwitchClockwiseRotation();
		}
	}

	float GetRandomSpeed()
	{
		return Random.Range(minSpeed, maxSpeed);
	}	

	float GetRandomPeriod()
	{
		return Random.Range(minTimePeriod, maxTimePeriod);
	}

	void IdentifyResistanceWithInputControl()
	{
		resistance = CustomInput.horizontalAxis;
	}

	void CalculateResistanceCompletely()
	{
		float calculatedAcceleration = acceleration * timeAcceleration;
		// Example: input 1, maxSpeed 50, both accelerations 1 and deltaTime 0.016 give 3.2 degrees
		// of push-back this frame.
		resistance = resistance * maxSpeed * calculatedAcceleration * RESISTANCE_MULTIPLE * Time.deltaTime;
	}	

	void CalculateActualSwingSpeed()
	{
		float calculatedAcceleration = acceleration * timeAcceleration;
		swingSpeed = speed * calculatedAcceleration * clockwiseRotation * Time.deltaTime;
	}

	void MoveSwing()
	{
		// Positive horizontal input lowers the rotation, working against swings in the positive
		// direction.
		rb2D.MoveRotation(rb2D.rotation + swingSpeed - resistance);
	}

	void CheckSwingLimits()
	{
		if(IsOutOfLimits())
		{
			StopSwing();
		}
	}

	bool IsOutOfLimits()
	{
		return joint.limitState == JointLimitState2D.LowerLimit || joint.limitState == JointLimitState2D.UpperLimit;
	}

	public void StopSwing()
	{
		isBalancing = false;
		// Also ends any running bird impulse, since both coroutines live on this component.
		StopAllCoroutines();

		GameManager.instance.StopGame();
		SwingState.instance.StopSwing();
	}
	
	void SwitchClockwiseRotation()
	{
		clockwiseRotation*=-1;
	}
#endregion

	void Update () 
	{
		Rotate();
		NotifyAboutChangeAngle();
	}

	void Rotate()
	{
		if(CanRotateWithAnimator())
		{
			float normalizedAngle = GetNormalizeAngle();
			CheckScream(normalizedAngle);
			skinAnim.SetFloat(ANIMATOR_FLOAT_LEAN_NAME, normalizedAngle);
		}
	}

	bool CanRotateWithAnimator()
	{
		return skinAnim != null;
	}

	float GetNormalizeAngle()
	{
		float swingStateNormalized = GetSwingStateNormalized();
        return Mathf.Clamp(swingStateNormalized, 0f, 1f);
	}

	float GetSwingStateNormalized()
	{
		// Maps the upper limit to 0 and the lower to 1: with limits -30 and 30, angles 30, 0 and
		// -30 give 0, 0.5 and 1.
		return (arcHalfLength - joint.jointAngle) / arcLength;
	}

	void CheckScream(float angleNormalized)
	{
		if(CanShout(angleNormalized))
        {
			shoutBehaviour.TryToShout();
        }
	}

	bool CanShout(float angleNormalized)
	{
	    // With the same limits, shouts are allowed within 6 degrees of either end, and only while
	    // SwingState is in PlayMode.
	    return (angleNormalized < 0.1f || angleNormalized > 0.9f) && SwingState.state == SwingActualState.PlayMode;
	}

	void NotifyAboutChangeAngle()
	{
		// Unclamped: with limits -30 and 30, angle 15 gives 0.5 and -30 gives -1.
		float angleNormalized = joint.jointAngle / joint.limits.max;
		
		if(OnUpdateSwingAngle != null)
		{
			OnUpdateSwingAngle(angleNormalized);
		}
	}

	public void SetSkinAnim(Animator anim)
	{
		skinAnim = anim;
	}

	public void SetSkinShoutSFX(AudioClip _shoutSFX)
	{
		shoutBehaviour.SetShoutSFX(_shoutSFX);
	}

	public void StartBirdImpulse(int _clockwisePower)
	{
		// Stopping by name first means a new bird push replaces a running one instead of stacking.
		StopCoroutine("BirdImpulseAsync");
		StartCoroutine("BirdImpulseAsync", _clockwisePower);
	}

	IEnumerator BirdImpulseAsync(int _clockwisePower)
	{
		// Only the sign counts, e.g. 3 becomes 1.
		_clockwisePower = Mathf.Clamp(_clockwisePower, -1, 1);
		float time = birdImpulseDuration;
		while(time > 0)
		{
			ApplyBirdImpulse(_clockwisePower);
			time -= Time.deltaTime;
			yield return null;
		}
	}

	void ApplyBirdImpulse(int clockwisePower)
	{
		rb2D.MoveRotation(rb2D.rotation + birdImpulse * acceleration * clockwisePower * Time.deltaTime);
	}

	public void IncreaseAcceleration(float increaseValue)
	{
		acceleration += increaseValue;
	}

	public void DecreaseAcceleration(float decreaseValue)
	{
		acceleration -= decreaseValue;
	}

	public void StopSwinging()
	{
		// Unlike StopSwing, this halts the coroutines without ending the game or changing
		// SwingState.
		isBalancing = false;
		StopAllCoroutines();
	}

	public void IncreaseSwingSensitiveByTime()
	{
		if(timeAcceleration < maxSwingSensitive)
		{
			// From 1 with step 0.4 and cap 2.5 it goes 1.4, 1.8, 2.2, 2.6, then stays;
			// ResetSwingBalancing returns it to 1.
			timeAcceleration+=timeAccelerationStep;
		}
	}
}
