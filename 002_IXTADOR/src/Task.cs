/*
 * Marks a scene object as a whole task (miniTaskNumber -1) or as one mini task of taskNumber, with
 * progress kept in Controller. Start finds out whether contact arrives as a trigger or a
 * collision, and hides anything Controller already records as done. Player contact goes to
 * CheckCompletionTask, which records the mini task. Once every mini task is recorded, it completes
 * the whole task, and CompleteTask then pays rewardValue, shows taskText and disables this
 * component.
 */
using UnityEngine;
using System;

public class Task : MonoBehaviour
{
	public GameObject particleEffect;
	public GameObject mainObject;
	public int taskNumber;
	public int miniTaskNumber;
	public string taskText;
	/// <summary>
	/// Mini tasks 1 to maxMiniTasks are all checked before the whole task completes; with 4, mini
	/// tasks 1, 2, 3 and 4 must be recorded.
	/// </summary>
	public int maxMiniTasks = 4;
	public AudioClip taskClip;
	public bool hideGameObjectOnCompletion;

	public int rewardValue = 1000;
	public bool canPlaySound = true;

	/// <summary>
	/// True lets only OnTriggerEnter count, false only OnCollisionEnter; stays false when
	/// mainObject has none of the three collider types.
	/// </summary>
	private bool isTriggered;

	private void Start ()
	{
		if (mainObject == null)
		{
			mainObject = gameObject;
		}

		if (mainObject.GetComponent<BoxCollider> ())
		{
			isTriggered = mainObject.GetComponent<BoxCollider> ().isTrigger;
		}
		else if (mainObject.GetComponent<SphereCollider> ())
		{
			isTriggered = mainObject.GetComponent<SphereCollider> ().isTrigger;
		}
		else if (mainObject.GetComponent<MeshCollider> ())
		{
			isTriggered = false;
		}

		// A finished whole task disables this script, while a finished mini task only hides
		// mainObject, which is this object when none was assigned.
		if (miniTaskNumber == -1 && Controller.IsTaskCompleted (taskNumber))
		{
			particleEffect.gameObject.SetActive (false);
			HideMapIcon ();
			if (hideGameObjectOnCompletion)
			{
				gameObject.SetActive (false);
			}
			GetComponent<Task> ().enabled = false;
		}
		else if (Controller.IsMiniTaskCompleted (taskNumber, miniTaskNumber))
		{
			particleEffect.gameObject.SetActive (false);
			mainObject.SetActive (false);
		}
	}

	private void OnTriggerEnter (Collider other)
	{
		if (isTriggered)
		{
			CheckCompletionTask (other.tag);
		}
	}

	private void OnCollisionEnter (Collision other)
	{
		if (!isTriggered)
		{
			CheckCompletionTask (other.transform.tag);
		}
	}

	private void CompleteTask ()
	{
		Controller.CompleteTask (taskNumber);
		GameController.SharedController ().ShowTaskText (taskText);
		Controller.UpdateCurrency (rewardValue);
		GameController.SharedController ().UpdateData (rewardValue, Constants.EnemyType.kEnemyNone, Constants.ExtraType.kExtraNone);
		GetComponent<Task> ().enabled = false;
		HideMapIcon ();
		if (hideGameObjectOnCompletion)
		{
			if (GetComponent<BoxCollider> ())
			{
				GetComponent<BoxCollider> ().enabled = false;
			}
		}
	}

	void HideMapIcon ()
	{
		if (GetComponent<bl_MiniMapItem>())
		{
			GetComponent<bl_MiniMapItem> ().DestroyItem (true);
		}	
	}

	void CheckCompletionTask (string tag)
	{
		// Any Player contact turns the particle effect off, even when nothing is left to complete.
		if (tag.Equals ("Player"))
		{
			particleEffect.gameObject.SetActive (false);

			if (miniTaskNumber == -1)
			{
				if (!Controller.IsTaskCompleted (taskNumber))
				{
					if (canPlaySound)
					{
						GameController.SharedController ().soundManager.PlayTaskSound (taskClip);
					}
					CompleteTask ();
				}
			}
			else
			{
				if (!Controller.IsMiniTaskCompleted (taskNumber, miniTaskNumber))
				{
					Controller.CompleteMiniTask (taskNumber, miniTaskNumber);
					if (hideGameObjectOnCompletion)
					{
						if (GetComponent<BoxCollider> ())
						{
							GetComponent<BoxCollider> ().enabled = false;
						}
					}

					// check if all mini tasks are complete
					bool allDone = true;
					for (int i = 1; i <= maxMiniTasks; i++)
					{
						if (!Controller.IsMiniTaskCompleted (taskNumber, i))
						{
							allDone = false;
							break;
						}
					}

					if (allDone)
					{
						if (canPlaySound)
						{
							GameController.SharedController ().soundManager.PlayTaskSound (taskClip);
						}
						CompleteTask ();
					}
				}
			}
		}
	}

	public void Activate ()
	{
		// Shows the object again only while the whole task is still unrecorded.
		if (!Controller.IsTaskCompleted (taskNumber))
		{
			gameObject.SetActive (true);
		}
	}

}
