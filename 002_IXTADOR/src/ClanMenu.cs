/*
 * Refreshes a row of clan member objects: the player's own clan shows only unlocked members, while
 * an enemy clan cross-fades every member to the idle clip.
 */
using UnityEngine;

public class ClanMenu : MonoBehaviour {

	public GameObject[] clanMembers;

	public bool isEnemyClan;
	public string idleAnimName;
	public string deathAnimName;

	// Use this for initialization
	void Start () 
	{
	}
	
	public void UpdateMembersState()
	{
		if (isEnemyClan == false)
		{
			int numFamilyMembers = clanMembers.Length;
			for (int i = 0; i < numFamilyMembers; ++i)
			{
				// Members are numbered from 1, so element 0 is checked as member 1.
				clanMembers[i].SetActive(Controller.IsFamilyMemberUnlocked(i + 1));
			}
		}
		else
		{
			Invoke("AdjustAnimationsForEnemyClan", 0.25f);
		}
	}

	private void AdjustAnimationsForEnemyClan()
	{
		for (int i = 0; i < clanMembers.Length; ++i)
		{
			clanMembers[i].GetComponent<Animation>().CrossFade(idleAnimName);
		}
	}
}
