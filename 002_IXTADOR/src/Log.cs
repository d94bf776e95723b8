/*
 * A log that the player touches. A touch records the log with Controller, plays a sound, adds 100
 * currency and game data, notifies LogTouched listeners, and then hides the log.
 */
using UnityEngine;

public class Log : MonoBehaviour {

	public Constants.LogOwner owner;
	public int mateNumber;
	public int logNumber;



	public delegate void LogDelegate(Log log);

	public event LogDelegate LogTouched;


	// Use this for initialization
	void Start () {
	
	}

	public void Touch ()
	{
		Controller.TouchLog(owner, logNumber, mateNumber);
		GameController.SharedController().soundManager.PlayLogTouchSound();
		Controller.UpdateCurrency(100);
		GameController.SharedController().UpdateData(100,Constants.EnemyType.kEnemyNone, Constants.ExtraType.kExtraNone);

		if(LogTouched != null)
		{
			// Listeners run before the object is deactivated, so they receive the log while it is
			// still active.
			LogTouched(this);
		}

		gameObject.SetActive(false);
	}


}
