using UnityEngine;

public class SpecialEffectEnemy : MonoBehaviour {

	public Transform specialEffectOriginator;
	public GameObject specialEffect;
	public float specialEffectRepeatInterval = 2.0f;
	public float releaseEffectMultiplier = 0.5f;
	public float goToIdleMultiplier = 0.75f;
	public AudioClip specialEffectClip;

	Transform targetTransform;
	Transform myTransform;
	AudioSource specialEffectSource;

	// Use this for initialization
	void Start () 
	{
		if (specialEffectClip != null && specialEffectSource == null)
		{
			specialEffectSource = GetAudioSource(specialEffectClip, Controller.GetSFXValue());
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if (targetTransform != null)
		{
			Quaternion dir = Quaternion.LookRotation(targetTransform.position - myTransform.position);
			dir.eulerAngles = new Vector3(myTransform.eulerAngles.x, dir.eulerAngles.y, myTransform.eulerAngles.z);
			myTransform.rotation = Quaternion.Slerp(myTransform.rotation, dir, Time.deltaTime * 25.0f);
		}
	}

	// Returns configured audio source
	AudioSource GetAudioSource(AudioClip clip, float volume = 0.75f)
	{
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.playOnAwake = false;
		source.rolloffMode = AudioRolloffMode.Linear;
		source.loop = false;
		source.volume = volume;

		return source;
	}

	// Applies special effect on enemy
	void PerformSpecialEffect()
	{
		float animTime = GetComponent<Enemy>().PlayAttackAnim();
		Invoke("ReleaseEffect", animTime * releaseEffectMultiplier);
		Invoke ("GoToIdle", animTime * goToIdleMultiplier);
	}

	// Makes this enemy come back to normal state by playing idle animation
	void GoToIdle()
	{
		GetComponent<Enemy>().PlayIdleAnim();
	}

	// Releases the special effect towards the player
	void ReleaseEffect()
	{
		GameObject effect = GameObject.Instantiate(specialEffect);
		effect.transform.localScale = Vector3.one;
		effect.transform.position = specialEffectOriginator.position;
		effect.transform.LookAt(targetTransform);
		effect.GetComponent<EffectSettings>().Target = targetTransform.GetComponent<KTPlayer>().effectHitTarget;

		if (specialEffectSource != null)
		{
			specialEffectSource.Play();
		}
	}

	// Initializes the special enemy with the given target
	public void Init(Transform target)
	{
		if(!gameObject.activeSelf)
		{
			return;
		}
		if (GetComponent<Enemy>().IsIdle())
		{
			if (myTransform == null)
			{
				myTransform = transform;
			}
			targetTransform = target;
			InvokeRepeating("PerformSpecialEffect", specialEffectRepeatInterval, specialEffectRepeatInterval);
		}
	}

	// Stops this enemy from performing any special effect
	public void Stop()
	{
		CancelInvoke();
		GoToIdle();
		targetTransform = null;
	}
}
