// This script rotates an object around the Y axis.

using UnityEngine;

public class Rotate : MonoBehaviour {

	/// <summary>
	/// Degrees per second about the object's local Y axis. At 35 a full turn takes about 10.3
	/// seconds (360 / 35).
	/// </summary>
	public int speed = 35;
	
	void Update () {		
	
	transform.Rotate(Vector3.up * Time.deltaTime * speed);
	}
}
