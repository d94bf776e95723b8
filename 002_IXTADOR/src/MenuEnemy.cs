/*
 * Sets the run clip's playback speed at start, and crossfades into that clip when Run is called.
 */
using UnityEngine;

public class MenuEnemy : MonoBehaviour 
{
	public string runAnimName;
	public float runAnimSpeed = 1f;

	void Start () 
	{
		GetComponent<Animation>()[runAnimName].speed = runAnimSpeed;
	}

	public void Run () 
	{
		GetComponent<Animation>().CrossFade(runAnimName);
	}
}
