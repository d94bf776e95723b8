/*
 * Sets up bonfire scenery when the scene starts: the player's logs and fences, plus four family
 * sets whose bonfire, logs and fences appear only once Controller reports that family member
 * unlocked. A log already marked as touched is hidden and its fence is shown at once. An untouched
 * log gets a LogTouched handler, and its fence stays hidden until that event fires. Logs and
 * fences are paired by array index, so each fence array must match its log array in length and
 * order.
 */
using UnityEngine;
using Random=UnityEngine.Random;

public class BonfireController : MonoBehaviour {
	public GameObject[] clanBonefireObjects;
	public GameObject[] playerFences;
	public Log[] playerLogs;
	public GameObject[] clan1Fences;
	public Log[] clan1Logs;
	public GameObject[] clan2Fences;
	public Log[] clan2Logs;
	public GameObject[] clan3Fences;
	public Log[] clan3Logs;
	public GameObject[] clan4Fences;
	public Log[] clan4Logs;
	
	// Use this for initialization
	void Start () {
		//Show clan bonfire if its available
		for (int i = 0; i < 4; i++) {
			bool status=false;
			if(Controller.IsFamilyMemberUnlocked(i+1)){
				status=true;
			}
			clanBonefireObjects[i].SetActive(status);
		}
		
		
		for(int i=0;i<playerLogs.Length;i++){
			if(Controller.IsLogTouched(playerLogs[i].owner,playerLogs[i].logNumber,playerLogs[i].mateNumber))
			{
				playerLogs[i].gameObject.SetActive(false);
				LogTouched(playerLogs[i]);
			}else{
				playerLogs[i].LogTouched+=LogTouched;
				playerFences[i].SetActive(false);
			}
		}
		CheckFamilyScenario(1,clan1Logs,clan1Fences);
		CheckFamilyScenario(2,clan2Logs,clan2Fences);
		CheckFamilyScenario(3,clan3Logs,clan3Fences);
		CheckFamilyScenario(4,clan4Logs,clan4Fences);
	}
	
	void OnDestroy(){
		for(int i=0;i<playerLogs.Length;i++){
			playerLogs[i].LogTouched-=LogTouched;
		}
		foreach(Log[] familyLogs in new Log[][]{clan1Logs,clan2Logs,clan3Logs,clan4Logs}){
			for(int i=0;i<familyLogs.Length;i++){
				familyLogs[i].LogTouched-=LogTouched;
			}
		}
	}
	//Checks for a family and bonfire for that family based on the family
	void CheckFamilyScenario(int familyNum,Log[] familyLogs,GameObject[] familyFences){
		if(Controller.IsFamilyMemberUnlocked(familyNum)){
			for(int i=0;i<familyLogs.Length;i++)
			{
				if(Controller.IsLogTouched(familyLogs[i].owner,familyLogs[i].logNumber,familyLogs[i].mateNumber))
				{
					familyLogs[i].gameObject.SetActive(false);
					LogTouched(familyLogs[i]);
				}else{
					familyLogs[i].gameObject.SetActive(true);
					familyLogs[i].LogTouched+=LogTouched;
					familyFences[i].SetActive(false);
				}
			}
			clanBonefireObjects[familyNum-1].SetActive(true);
		}else{
			for(int i=0;i<familyLogs.Length;i++)
			{
				familyLogs[i].gameObject.SetActive(false);
				familyFences[i].SetActive(false);
			}
			clanBonefireObjects[familyNum-1].SetActive(false);
		}
	}
	
	/// <summary>
	/// Finds the fence from the log's position in its owning array, and for non-player logs
	/// mateNumber picks the clan arrays. For example, mateNumber 3 with the log at index 2 of
	/// clan3Logs shows clan3Fences[2]. A mateNumber outside 1 to 4 leaves targetLogs null, and
	/// Array.IndexOf then throws.
	/// </summary>
	void LogTouched(Log log){
		if(log.owner==Constants.LogOwner.kOwnerPlayer){
			int index=System.Array.IndexOf(playerLogs,log);
			playerFences[index].SetActive(true);
		}else{
			int mateNum = log.mateNumber;
			
			Log[] targetLogs=null;
			GameObject[] targetFences=null;
			switch(mateNum){
			case 1:
				targetLogs=clan1Logs;
				targetFences=clan1Fences;
				break;
				case 2:
				targetLogs=clan2Logs;
				targetFences=clan2Fences;
				break;
			case 3:
				targetLogs=clan3Logs;
				targetFences=clan3Fences;
				break;
			case 4:
				targetLogs=clan4Logs;
				targetFences=clan4Fences;
				break;
			default:
				break;
			}
			
			int index=System.Array.IndexOf(targetLogs,log);
			targetFences[index].SetActive(true);
		}
	}
	
	/// <summary>
	/// Family numbers outside 1 to 4 are ignored.
	/// </summary>
	public void ActivateItemsForFamily(int familyNum){
		//Activate items for  a family
		if(familyNum == 1)
		{
			CheckFamilyScenario(1,clan1Logs,clan1Fences);
		}
		else if(familyNum == 2)
		{
			CheckFamilyScenario(2,clan2Logs,clan2Fences);
		}
		else if(familyNum == 3)
		{
			CheckFamilyScenario(3,clan3Logs,clan3Fences);
		}
		else if(familyNum == 4)
		{
			CheckFamilyScenario(4,clan4Logs,clan4Fences);
		}
	}
}
