/*
 * A UI panel for family members 1 and 2, each with two eggs counting down to hatching.
 * CheckForVisibleMembers must run first: it turns on updates, rebuilds the countdown arrays and
 * works out remaining time from Controller's stored hatch times against the current time. Eggs
 * that are already overdue hatch at once. Update then counts down each frame, shows mm:ss labels
 * and hatches eggs that reach zero. Egg slots are 1-2 for family 1 and 3-4 for family 2, and -1
 * marks an egg with no countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class FamilyPanel : MonoBehaviour
{
	public GameObject familyMember1;
	public GameObject familyMember2;
	public GameObject[] family1Eggs;
	public GameObject[] family2Eggs;
	public GameObject[] family1Babbies;
	public GameObject[] family2Babbies;
	public string normalAnim;
	public string deathAnim;
	public Text[] family1TimeLabels;
	public Text[] family2TimeLabels;
	/// <summary>
	/// False until CheckForVisibleMembers runs; CancelUpdate turns it off again.
	/// </summary>
	bool canUpdate;
	/// <summary>
	/// Remaining time per egg; -1 means no countdown.
	/// </summary>
	float[] family1EggsTime;
	float[] family2EggsTime;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (canUpdate) {
			CheckForFamily1();
			CheckForFamily2();
		}
	}

	void OnApplicationFocus(bool focus) {
		// On regaining focus, everything is worked out again from the stored hatch times and the
		// current time.
		if (focus && canUpdate) {
			CheckForVisibleMembers();
		}
	}

	void CheckForFamily1()
	{
		if (Controller.IsFamilyMemberUnlocked(1)) {
			for (int i=0; i<2; i++) {
				bool isHatched = Controller.GetEggHatched(i+1);
				if (!isHatched) {
					if (family1EggsTime[i] > 0) {
						// Counts down in real seconds; 125.7 shows as "02:05".
						family1EggsTime[i] -= Time.deltaTime * 1;
						int minutes = (int)(family1EggsTime[i] / 60);
						int seconds = (int)(family1EggsTime[i] % 60);
						family1TimeLabels[i].text = minutes.ToString("D2") + ":" + seconds.ToString("D2");
					}
					else if (family1EggsTime[i] != -1) {
						print ("time up hatch family 1 the egg");
						if (i == 0) {
							Controller.SetEggHatched(i+1);
							// Hatching the first egg sets the next slot's lay time from the
							// leftover time, cut to an int.
							Controller.SetEggLayTime(i+1+1, (int)family1EggsTime[i]);
						}
						else {
							Controller.SetEggHatched(i+1);
						}
						// Rebuilds both arrays and the visibility; this egg now reads as hatched
						// and is skipped.
						CheckForVisibleMembers();
					}
				}
			}
		}
	}
	
	void CheckForFamily2()
	{
		if (Controller.IsFamilyMemberUnlocked(2)) {
			for (int i=0; i<2; i++) {
				// Family 2's eggs use slots 3 and 4.
				bool isHatched = Controller.GetEggHatched(i+1+2);
				if (!isHatched) {
					if (family2EggsTime[i] > 0) {
						family2EggsTime[i] -= Time.deltaTime * 1;
						int minutes = (int)(family2EggsTime[i] / 60);
						int seconds = (int)(family2EggsTime[i] % 60);
						family2TimeLabels[i].text = minutes.ToString("D2") + ":" + seconds.ToString("D2");
					}
					else if (family2EggsTime[i] != -1) {
						print ("time up hatch family 2 the egg");
						if (i == 0) {
							Controller.SetEggHatched(i+1+2);
							Controller.SetEggLayTime(i+1+1+2, (int)family2EggsTime[i]);
						}
						else {
							Controller.SetEggHatched(i+1+2);
						}
						CheckForVisibleMembers();
					}
				}
			}
		}
	}
	
	void DoFamily1Calculations()
	{
		if (Controller.IsFamilyMemberUnlocked(1)) {
			if (Controller.IsFamilyMemberKilled(1)) {
				familyMember1.GetComponent<Animation>().Play(deathAnim);
			}
			else {
				familyMember1.GetComponent<Animation>().Play(normalAnim);
			}
			
			for (int i=0; i<2; i++) {
				bool isHatched = Controller.GetEggHatched(i+1);
				if (isHatched) {
					family1Eggs[i].SetActive(false);
					family1Babbies[i].SetActive(true);
					family1TimeLabels[i].gameObject.SetActive(false);
				}
				else {
					family1Babbies[i].SetActive(false);
					
					int eggLayTime = Controller.GetEggLayTime(i+1);
					// A lay time of 0 means no egg was laid, so both the egg and its label are
					// hidden.
					if (eggLayTime == 0) {
						family1TimeLabels[i].gameObject.SetActive(false);
						family1Eggs[i].SetActive(false);
					}
					else {
						family1TimeLabels[i].gameObject.SetActive(true);
						family1Eggs[i].SetActive(true);
					}
				}
			}
		}
		else {
			familyMember1.SetActive(false);
			for (int i=0; i<2; i++) {
				family1Eggs[i].SetActive(false);
				family1Babbies[i].SetActive(false);
				family1TimeLabels[i].gameObject.SetActive(false);
			}
		}
	}
	
	void DoFamily2Calculations()
	{
		if (Controller.IsFamilyMemberUnlocked(2)) {
			if (Controller.IsFamilyMemberKilled(2)) {
				familyMember2.GetComponent<Animation>().Play(deathAnim);
			}
			else {
				familyMember2.GetComponent<Animation>().Play(normalAnim);
			}
			
			for (int i=0; i<2; i++) {
				bool isHatched = Controller.GetEggHatched(i+1+2);
				if (isHatched) {
					family2Eggs[i].SetActive(false);
					family2Babbies[i].SetActive(true);
					family2TimeLabels[i].gameObject.SetActive(false);
				}
				else {
					family2Babbies[i].SetActive(false);
					
					int eggLayTime = Controller.GetEggLayTime(i+1+2);
					if (eggLayTime == 0) {
						family2TimeLabels[i].gameObject.SetActive(false);
						family2Eggs[i].SetActive(false);
					}
					else {
						family2TimeLabels[i].gameObject.SetActive(true);
						family2Eggs[i].SetActive(true);
					}
				}
			}
		}
		else {
			familyMember2.SetActive(false);
			for (int i=0; i<2; i++) {
				family2Eggs[i].SetActive(false);
				family2Babbies[i].SetActive(false);
				family2TimeLabels[i].gameObject.SetActive(false);
			}
		}
	}
	
	public void CheckForVisibleMembers()
	{
		canUpdate = true;
		
		// Times are Controller integers; a hatch time of 0 means no egg is scheduled.
		int currTime = Controller.GetCurrentTime();
		family1EggsTime = new float[2];
		family2EggsTime = new float[2];
		
		for (int i=0; i<2; i++) {
			family1EggsTime[i] = -1;
			family2EggsTime[i] = -1;
		}
		
		DoFamily1Calculations();
		DoFamily2Calculations();
		
		for (int i=0; i<2; i++) {
			if (Controller.GetEggHatchTime(i+1) != 0) {
				family1EggsTime[i] = Controller.GetEggHatchTime(i+1) - currTime;
				
				// An egg whose time has already passed hatches now, and the family's objects are
				// refreshed.
				if (family1EggsTime[i] < 0 && !Controller.GetEggHatched(i+1)) {
					print ("family 1 hatched");
					if (i == 0) {
						Controller.SetEggHatched(i+1);
						Controller.SetEggLayTime(i+1+1, (int)family1EggsTime[i]);
					}
					else {
						Controller.SetEggHatched(i+1);
					}
					DoFamily1Calculations();
				}
			}
			else {
				family1EggsTime[i] = -1;
			}
			
			if (Controller.GetEggHatchTime(i+1+2) != 0) {
				family2EggsTime[i] = Controller.GetEggHatchTime(i+1+2) - currTime;
				
				if (family2EggsTime[i] < 0 && !Controller.GetEggHatched(i+1+2)) {
					print ("family 2 hatched");
					if (i == 0) {
						Controller.SetEggHatched(i+1+2);
						Controller.SetEggLayTime(i+1+1+2, (int)family2EggsTime[i]);
					}
					else {
						Controller.SetEggHatched(i+1+2);
					}
					DoFamily2Calculations();
				}
			}
			else {
				family2EggsTime[i] = -1;
			}
		}
	}
	
	public void CancelUpdate()
	{
		canUpdate = false;
	}
}
