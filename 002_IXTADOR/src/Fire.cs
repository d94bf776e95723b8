/*
 * A fire zone: a sound plays when the player enters and damage is applied while the player stays
 * inside.
 */
using UnityEngine;

public class Fire : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.transform.CompareTag("Player"))
		{
			GameController.SharedController().soundManager.PlayFireSound();
		}
	}
	
	void OnTriggerStay (Collider other)
	{
		if (other.transform.CompareTag("Player")) {
			// Runs every physics step, so at 50 steps per second this is 250 damage per second.
			GameController.SharedController().ApplyPlayerDamage(5);
		}
	}
}
