/*
 * Records the local position at Start and writes it back on every physics step whenever the object
 * has moved from it.
 */
using UnityEngine;



public class AnimMovementStopper : MonoBehaviour
{
	private Vector3 targetPos;
	private Transform myTransform;
	// Use this for initialization
	void Start () {
		myTransform = transform;
		targetPos = myTransform.localPosition;
		print("targetPos= "+targetPos);
	}
	
	void FixedUpdate()
	{
		if(myTransform.localPosition!=targetPos){
			myTransform.localPosition = targetPos;
		}
	}
}
