/*
 * Drives the main menu scene. It slides panels with iTween, shows upgrade levels and prices from
 * Controller, spends currency on upgrades, and handles rewarded videos and a delayed start ad.
 * Move is the only path for panel changes: it ignores calls while a popup is showing or a slide is
 * running. MovementComplete then clears that busy state and loads any scene queued by StartGame.
 * Start initializes Controller before any data is read from it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Menu : MonoBehaviour 
{
	/// <summary>
	/// These are off-screen local offsets; the sign of each one chooses which side a panel slides
	/// out to.
	/// </summary>
	public float XNegValue;
	public float XPosValue;
	public float YNegValue;
	public float YPosValue;

	[Header("Screens")]
	public Transform mainMenuTransform;
	public Transform upgradesMenuTransform;
	public Transform adventurePointsMenuTransform;
	public Transform loadingMenuTransform;
	public Transform settingsMenuTransform;

	[Header("Labels")]
	public Text adventurePointsText;
	public Text attackUpgradeText;
	public Text strengthUpgradeText;
	public Text magicUpgradeText;

	[Header("Sliders")]
	public Slider strengthSlider;
	public Slider attackSlider;
	public Slider magicSlider;

	[Header("Popups")]
	public Popup popup;

	[Header("ClanMenus")]
	public ClanMenu myClanMenu;
	public ClanMenu enemyClanMenu;

	[Header("Buttons")]
	public QualityButton qualityButton;

	/// <summary>
	/// Set by StartGame and consumed once by MovementComplete, so the scene loads only after the
	/// loading panel has slid in.
	/// </summary>
	private string sceneToLoad;
	private bool isMoving;

	/// <summary>
	/// Remembers which panel opened the adventure points menu, so hiding it slides that same panel
	/// back.
	/// </summary>
	private bool isAdventuresShownFromMain;

	private void Start () 
	{
		Resources.UnloadUnusedAssets();

		Controller.Init();

		// Reapplies the saved quality setting each time the menu loads.
		Controller.SetQuality(Controller.GetQuality());

		isMoving = false;
		sceneToLoad = null;

		UpdateData();


		// Returns straight to the upgrades panel, with no tween, and clears the flag so this
		// happens only once.
		if(Controller.shouldSwitchToUpgrades)
		{
			Controller.shouldSwitchToUpgrades = false;
			Move(mainMenuTransform, upgradesMenuTransform, new Vector2(0,YPosValue), Vector2.zero, true);
		}
		// Invoke delays the start-ad check by one second after the scene starts.
		Invoke("CheckForStartingAd",1f);

	}

	private void Update () 
	{
		// On Android the back button arrives as Escape, so it also quits from any panel.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}

	private void CheckForStartingAd () 
	{
		if(!Controller.isProVersion)
		{
			if(Controller.canPlayStartingAd)
			{
				AdManager.ShowInterstial();
			}
		}
	}

	private void UpdateData () 
	{
		adventurePointsText.text = Controller.GetCurrency().ToString();

		attackSlider.value = Controller.GetAttackPoints();
		strengthSlider.value = Controller.GetStrengthPoints();
		magicSlider.value = Controller.GetMagicPoints();

		strengthUpgradeText.text = Controller.GetStrengthUpgradePrice().ToString();
		attackUpgradeText.text = Controller.GetAttackUpgradePrice().ToString();
		magicUpgradeText.text = Controller.GetMagicUpgradePrice().ToString();

		// A level of 10 or more hides the price label's parent button; nothing here shows it
		// again.
		if(attackSlider.value>=10)
		{
			attackUpgradeText.transform.parent.gameObject.SetActive(false);
		}

		if(strengthSlider.value>=10)
		{
			strengthUpgradeText.transform.parent.gameObject.SetActive(false);
		}

		if(magicSlider.value>=10)
		{
			magicUpgradeText.transform.parent.gameObject.SetActive(false);
		}

	}

	private void Move (Transform panel1, Transform panel2, Vector2 panel1TargetPos, Vector2 panel2TargetPos, bool isInstant = false) 
	{
		if(!IsPopupShowing())
		{
			// A second request during a slide is dropped rather than queued.
			if(isMoving)
			{
				return;
			}
			isMoving = true;

			if(isInstant)
			{
				panel1.transform.localPosition = panel1TargetPos;
				panel2.transform.localPosition = panel2TargetPos;

				// The instant path still calls MovementComplete, so the busy flag and any queued
				// scene behave the same as after a tween.
				MovementComplete();
			}
			else
			{
			
				// Both tweens call MovementComplete. The first one to finish clears isMoving and
				// starts the scene load.
				iTween.MoveTo(panel1.gameObject, iTween.Hash("time", 0.5f, 
					"islocal", true, "x", panel1TargetPos.x, "y", panel1TargetPos.y, "easetype", iTween.EaseType.easeInOutQuad, "onCompleteTarget", gameObject, "onComplete", "MovementComplete"));
				
				iTween.MoveTo(panel2.gameObject, iTween.Hash("time", 0.5f, 
					"islocal", true, "x", panel2TargetPos.x, "y", panel2TargetPos.y, "easetype", iTween.EaseType.easeInOutQuad, "onCompleteTarget", gameObject, "onComplete", "MovementComplete"));
			}
		}
	}

	private void MovementComplete () 
	{
		isMoving = false;
		
		if(sceneToLoad != null)
		{
			string scene = sceneToLoad;
			// The queued scene is cleared before loading, so the second tween's completion cannot
			// load it again.
			sceneToLoad = null;
			Resources.UnloadUnusedAssets();
			SceneManager.LoadScene(scene);
			
		}
		

	}

	private bool CanUpdate (int price) 
	{
		int currentValue = Controller.GetCurrency();


		// Currency is deducted only when it covers the price: 300 with a price of 250 leaves 50
		// and returns true, while a price of 350 returns false and spends nothing.
		if(currentValue >= price)
		{
			Controller.UpdateCurrency(-price);
			return true;
		}
		else
		{
			return false;
		}
	}

	private void PlayUpgradeSound () 
	{
		// The sound plays only if this object has an AudioSource.
		if(GetComponent<AudioSource>())
		{
			GetComponent<AudioSource>().Play();
		}
	}
		
	private void RewardedVideoComplete () 
	{
		// Grants the current reward, then advances the reward value, so the next video can pay a
		// different amount.
		Controller.UpdateCurrency(Controller.GetRewardVideoValue());
		Controller.UpdateRewardVideoValue();
		UpdateData();
		// Unregisters so that one completion does not pay out again on a later video.
		AdManager.UnRegisterRewardVideoCompletion();
	}

	#region popups
	private bool IsPopupShowing () 
	{
		return popup.IsPopupActive();
	}

	private void ShowLowCurrencyPopup () 
	{
		popup.Init("Not enough Adventure\nPoints to Upgrade.", HidePopup);
	}

	private void HidePopup () 
	{
		popup.Hide();
	}

	#endregion


	#region UI hooks
	public void ShowRewardedVideo () 
	{
		if(!IsPopupShowing())
		{
			bool showAd = AdManager.ShowRewardedVideo();
			
			if(showAd)
			{
				// The completion handler is registered only when AdManager reports the video as
				// shown.
				AdManager.RegisterRewardVideoCompletion(RewardedVideoComplete);
				
				// fake it on platforms other than Android and iOS
				if(Application.platform != RuntimePlatform.Android &&
					Application.platform != RuntimePlatform.IPhonePlayer)
				{
					RewardedVideoComplete();
				}
			}
		}
	}

	public void ShowUpgradesMenu () 
	{
		Move(mainMenuTransform, upgradesMenuTransform, new Vector2(0,YPosValue), Vector2.zero);
	}

	public void HideUpgradesMenu () 
	{
		Move(mainMenuTransform, upgradesMenuTransform, Vector2.zero, new Vector2(0,YNegValue));
		
	}

	public void ShowAdventurePointsMenu (bool isMainMenu) 
	{
		isAdventuresShownFromMain = isMainMenu;
		Transform startTransform = upgradesMenuTransform;

		// Chooses which panel slides up out of view as the adventure points menu comes in.
		if(isMainMenu)
		{
			startTransform = mainMenuTransform;
		}

		Move(startTransform, adventurePointsMenuTransform, new Vector2(0,YPosValue), Vector2.zero);
	}


	
	public void HideAdventurePointsMenu () 
	{
		Transform startTransform = upgradesMenuTransform;
		
		if(isAdventuresShownFromMain)
		{
			startTransform = mainMenuTransform;
		}

		Move(startTransform, adventurePointsMenuTransform, Vector2.zero, new Vector2(0,YNegValue));
	}

	public void UpgradeStength () 
	{
		// Each upgrade charges the price read before upgrading, then refreshes the labels and
		// sliders to show the new level and price.
		if(CanUpdate(Controller.GetStrengthUpgradePrice()))
		{
			Controller.UpdateStrength();
			UpdateData();
			PlayUpgradeSound();
		}
		else
		{
			ShowLowCurrencyPopup();
		}
	}

	public void UpgradeAttack () 
	{
		if(CanUpdate(Controller.GetAttackUpgradePrice()))
		{
			Controller.UpdateAttack();
			UpdateData();
			PlayUpgradeSound();
		}
		else
		{
			ShowLowCurrencyPopup();
		}
	}

	public void UpgradeMagic () 
	{
		if(CanUpdate(Controller.GetMagicUpgradePrice()))
		{
			Controller.UpdateMagic();
			UpdateData();
			PlayUpgradeSound();
		}
		else
		{
			ShowLowCurrencyPopup();
		}
	}
	
	public void StartGame () 
	{
		sceneToLoad = "GamePlayScene";

		Move(mainMenuTransform, loadingMenuTransform, new Vector2(0,YPosValue), Vector2.zero);
	}

	public void ShowMyClan () 
	{
		// Refreshes member states before the panel slides in from the right.
		myClanMenu.UpdateMembersState();

		Move(mainMenuTransform, myClanMenu.transform, new Vector2(XNegValue,0), Vector2.zero);
	}
	
	public void HideMyClan () 
	{
		Move(mainMenuTransform, myClanMenu.transform, Vector2.zero, new Vector2(XPosValue,0));
	}

	public void ShowEnemyClan () 
	{
		enemyClanMenu.UpdateMembersState();

		Move(mainMenuTransform, enemyClanMenu.transform, new Vector2(XNegValue,0), Vector2.zero);
	}
	
	public void HideEnemyClan () 
	{
		Move(mainMenuTransform, enemyClanMenu.transform, Vector2.zero, new Vector2(XPosValue,0));
	}

	public void ShowSettings () 
	{
		qualityButton.SetQualityLevel();

		// Settings slides in from the opposite side to the clan panels, and HideSettings mirrors
		// this.
		Move(mainMenuTransform, settingsMenuTransform, new Vector2(XPosValue,0), Vector2.zero);
	}
	
	public void HideSettings () 
	{
		Move(mainMenuTransform, settingsMenuTransform, Vector2.zero, new Vector2(XNegValue,0));
	}


	public void ShowSuperBosses () 
	{

	}

	public void HideSuperBosses () 
	{

	}

	public void ShowBosses () 
	{

	}

	public void HideBosses () 
	{

	}
	#endregion
}
