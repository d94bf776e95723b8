/*
 * Test screen for in-app purchases through the KTInApp shared controller. Four buttons buy one of
 * three product ids or restore earlier purchases, and results are only printed. OnEnable starts a
 * coroutine that waits one second, registers five product ids with their display names and then
 * subscribes the four result handlers; OnDisable unsubscribes them. The buttons are drawn from the
 * first frame, before that setup has run.
 */
using UnityEngine;
using System.Collections;

public class KTInAppTestCS : MonoBehaviour
{
	void Start () {
	}

	void OnGUI ()
	{

		if (GUI.Button(new Rect(100, 100, 100, 50), "Remove Ads"))
			KTInApp.SharedController().Purchase("com.exampledev.thedarkshadow.removeads");
		
		
			
			if (GUI.Button(new Rect(100, 200, 100, 50), "1200 KT"))
				KTInApp.SharedController().Purchase("com.exampledev.thedarkshadow.1200KTions", "testusername");
			
			
				
			if (GUI.Button(new Rect(100, 300, 100, 50), "Restore"))
				KTInApp.SharedController().RestorePurchases();
            
            if (GUI.Button(new Rect(100, 400, 100, 50), "550 KT"))
                KTInApp.SharedController().Purchase("com.exampledev.thedarkshadow.550KTions");
				
					
	}
	
	
	void OnEnable ()
	{
		// Setup runs in a coroutine so the delay inside it does not block enabling.
		StartCoroutine(SetupInAppIds());
	}
	
	
	void OnDisable ()
	{
		// Each handler added in SetupInAppIds is removed here, and a setup still waiting is stopped,
		// so a disabled component receives no results.
		StopAllCoroutines();
		KTInApp.SharedController().KTPurchaseSuccessful -= PurchaseSuccessful;
		KTInApp.SharedController().KTPurchaseFailed -= PurchaseFailed;
		KTInApp.SharedController().KTRestorePurchaseSuccessful -= RestoreSuccessful;
		KTInApp.SharedController().KTRestorePurchaseFailed -= RestoreFailed;
	}
	
	
	IEnumerator SetupInAppIds ()
	{
		yield return new WaitForSeconds(1);
		
		// ids and names are paired by index, and both arrays have five entries; for example ids[3]
		// is listed under names[3], "Weapon 2".
		string[] inappIds = new string[5] {"com.exampledev.thedarkshadow.removeads", "com.exampledev.thedarkshadow.1200KTions", "com.exampledev.thedarkshadow.200KTions", "com.exampledev.thedarkshadow.weapon2", "com.exampledev.thedarkshadow.550KTions" };
		string[] names = new string[5] {"Remove Ads", "1200 KTions", "200 KTions", "Weapon 2", "550 KTions"};
		

		/* Initialize inapps and set callbacks */
		KTInApp.SharedController().InitializeInApps(inappIds, names, true, true);
		
		// Handlers are attached only after InitializeInApps, so results from that call come before
		// any of them are subscribed.
		KTInApp.SharedController().KTPurchaseSuccessful += PurchaseSuccessful;
		KTInApp.SharedController().KTPurchaseFailed += PurchaseFailed;
		KTInApp.SharedController().KTRestorePurchaseSuccessful += RestoreSuccessful;
		KTInApp.SharedController().KTRestorePurchaseFailed += RestoreFailed;
	}
	
	
	/// <summary>
	/// Success callbacks receive a product id, while the failure callbacks below receive an error
	/// string.
	/// </summary>
	void PurchaseSuccessful (string productId)
	{
		print("purchase success of " + productId);
	}
	
	
	void PurchaseFailed (string error)
	{
		print("purchase failed with error " + error);
	}
	
	
	void RestoreFailed (string error)
	{
		print("restore failed with error " + error);
	}
	
	
	void RestoreSuccessful (string productId)
	{
		print("restore success of " + productId);
	}
}
