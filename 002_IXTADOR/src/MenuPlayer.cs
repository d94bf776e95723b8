/*
 * Plays a menu chase: after chaseStartDelay the player starts its run clip, and callEnemyDelay
 * seconds later the enemy runs. With the defaults, the enemy starts 3.5 s after Start.
 */
using UnityEngine;
using System.Collections;

public class MenuPlayer : MonoBehaviour 
{
	public MenuEnemy enemy;
	public string runAnimName;

	public float chaseStartDelay = 0.5f;
	public float callEnemyDelay = 3f;
	public float runSpeed = 1f;



	void Start () 
	{
		// The clip speed is set before the first Play so that the run begins at runSpeed.
		GetComponent<Animation>()[runAnimName].speed = runSpeed;

		StartCoroutine(Chase());

	}

	private IEnumerator Chase () 
	{ 
		yield return new WaitForSeconds(chaseStartDelay);
		GetComponent<Animation>().Play(runAnimName);
		StartCoroutine(CallEnemy());
	}

	private IEnumerator CallEnemy () 
	{ 
		yield return new WaitForSeconds(callEnemyDelay);
		enemy.Run();
	}
}
