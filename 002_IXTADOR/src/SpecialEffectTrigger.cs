using UnityEngine;

public class SpecialEffectTrigger : MonoBehaviour 
{
	public SpecialEffectEnemy specialEnemy;

	// Use this for initialization
	void Start () 
	{
	
	}

	// Called when something collides with the trigger
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag("Player"))
		{
			if(specialEnemy)
			{
				specialEnemy.Init(other.gameObject.transform);
			}
		}
	}

	// Called when something stops colliding with the trigger
	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.CompareTag("Player"))
		{
			if (specialEnemy)
			{
				specialEnemy.Stop();
			}

		}
	}
}
