/*
 * Moves the object forever between its starting local position and pointB, taking half a second
 * for each direction.
 */
using UnityEngine;
using System.Collections;

public class BackAndForth : MonoBehaviour {
	
	public Vector3 pointB;

	
	IEnumerator Start() {
		Vector3 pointA = transform.localPosition;
		while (true) {
			yield return StartCoroutine(MoveObject(transform, pointA, pointB, 0.5f));
			yield return StartCoroutine(MoveObject(transform, pointB, pointA, 0.5f));
		}
	}
	
	IEnumerator MoveObject(Transform thisTransform, Vector3 startPos, Vector3 endPos, float time) {
		float i = 0.0f;
		// i reaches 1 after "time" seconds. With 0.5 s the rate is 2, which is about 30 frames at
		// 60 fps. The last step may pass 1, but Vector3.Lerp clamps it to the end point.
		float rate = 1.0f/time;
		while (i < 1.0f) {
			i += Time.deltaTime * rate;
			thisTransform.localPosition = Vector3.Lerp(startPos, endPos, i);
			yield return null;
		}
	}
}
