using UnityEngine;

public class SpecialEffectMove : MonoBehaviour 
{
	Transform targetTransform;
	Transform myTransform;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (targetTransform != null)
		{
			myTransform.position = Vector3.MoveTowards(myTransform.position, targetTransform.position, Time.deltaTime * 50);
		}
	}

	// Initializes the script with specified values
	public void Init(Transform target)
	{
		myTransform = transform;
		myTransform.LookAt(target);

		targetTransform = target;
	}
}
