/*
 * Drives both the main menu and the gameplay HUD from values stored in Controller. Awake
 * initialises Controller before anything reads it, sets up the health and water bars and forwards
 * their low and empty events to GameController. Each frame the water bar fills or drains depending
 * on the drink button, and stamina regenerates. UpdateMenuUI rebuilds every menu panel, and it is
 * rerun after each purchase, upgrade or rewarded video. Purchases deduct currency through
 * CanPurchase, and in-game item buttons spend one stored charge before telling the player object
 * to act.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class UIController : MonoBehaviour 
{
	/// <summary>
	/// Indexed in step with myClanMembers and playerClanNames; slot i shows family member i + 1, so
	/// each array needs at least as many entries as myClanMembers.
	/// </summary>
	public Sprite[] myClanIcons;
	public Sprite[] enemyClanIcons;
	public Sprite darkLordIcon;
	public Sprite flyingMonsterIcon;
	public Sprite plantMonsterIcon;
	public Sprite horseIcon;
	public Sprite elementalIcon;
	public Sprite cerebusIcon;

	public InputField nameField;

	public Text levelText;
	/// <summary>
	/// Every text in this array receives the same currency value.
	/// </summary>
	public Text[] adventurePointsText;
	public Text currencyText;
	public Text helpText;
	public Text msgText;
	public Text adShowText;
	public Text levelTextGameplay;
	public Text attackUpgradeText;
	public Text strengthUpgradeText;
	public Text magicUpgradeText;
	public Text invincibilityButtonText;
	public Text healingButtonText;
	public Text fireballButtonText;
	public Text lighteningButtonText;
	public Text currentInvincibilitiesText;
	public Text currentHealingsText;
	public Text currentFireballsText;
	public Text currentLighteningBoltsText;
	public Text removeAdsBonusPointsText;
	public Text freeVideoBonusPointsText;
	public Text inApp1PointsText;
	public Text inApp2PointsText;
	public Text musicText;
	public Text sfxText;
	public Text booksText;
	public Text gameOverMessageText;

	public Slider musicSlider;
	public Slider sfxSlider;
	public Slider strengthSlider;
	public Slider attackSlider;
	public Slider magicSlider;
	public Slider levelProgressSlider;
	public Slider gameMenuMagicSlider;
	public Slider gameMenuStaminaSlider;

	public Button drinkButton;
	public Button invincibilityButton;
	public Button healButton;
	public Button fireballButton;
	public Button lighteningButton;
	public Button runButton;

	public EnableDisableButton menuLighteningButton;
	public EnableDisableButton menuInvincibilityButton;
	public EnableDisableButton menuHealButton;
	public EnableDisableButton menuFireballButton;

	public KTSlider healthSlider;
	public KTSlider waterSlider;

	public Avatar[] myClanMembers;
	public Avatar[] enemyClanMembers;

	public Avatar darkLordBoss;
	public Avatar flyingMonsterBoss;
	public Avatar plantMonsterBoss;
	public Avatar horseBoss;
	public Avatar elementalBoss;
	public Avatar cerebusBoss;

	public Avatar darkLordSuperBoss;
	public Avatar flyingMonsterSuperBoss;
	public Avatar plantMonsterSuperBoss;
	public Avatar horseSuperBoss;
	public Avatar elementalSuperBoss;
	public Avatar cerebusSuperBoss;

	public Popup popup;
	public QualityButton qualityButton;
	public AudioSource upgradeSource;

	public GameObject gameOverItems;
	public GameObject paidItems;
	public GameObject freeItems;
	public GameObject restorePurchasesButton;
	public GameObject removeAdsButton;

	/// <summary>
	/// Set and cleared by the drink button handlers and read every frame by CheckWaterCondition.
	/// </summary>
	bool isDrinkButtonPressed;

	string[] playerClanNames = new string[]
	{"Clawbird", "Leatherneck", "Danielle", "Shayna"};

	string[] enemyClanNames = new string[]
	{"Alexia", "Yerma", "Orinto", "Featherhead"};


	/// <summary>
	/// Controller.Init runs first because UpdateHealth reads the stored strength from it.
	/// </summary>
	void Awake ()
	{	
		// Init Controller
		Controller.Init ();
		UpdateHealth ();
		// The water bar is initialised with 1 and then decremented by 0.25 before play begins.
		waterSlider.Init (1f);
		waterSlider.DecrementSliderValue (0.25f);
		// Both bars share SliderEmpty, so emptying either one reaches GameController the same way.
		healthSlider.SliderEmpty += new KTSlider.KTSliderDelegate (SliderEmpty);
		healthSlider.SliderLessThan20 += new KTSlider.KTSliderDelegate (HealthSliderLessThan20);
		waterSlider.SliderEmpty += new KTSlider.KTSliderDelegate (SliderEmpty);
		waterSlider.SliderLessThan20 += new KTSlider.KTSliderDelegate (WaterSliderLessThan20);
		// Hiding the button also runs DrinkButtonReleased, which starts the water bar in draining
		// mode.
		ShowDrinkButton (false);
		menuFireballButton.Init ();
		menuLighteningButton.Init ();
		menuInvincibilityButton.Init ();
		menuHealButton.Init ();
	}

	void Start ()
	{
		// Runs after every Awake, so all panels are built from data Controller has already loaded.
		UpdateMenuUI ();
	}

	void OnDestroy ()
	{
		// Removing a freshly created delegate works because delegates with the same target and
		// method compare equal.
		healthSlider.SliderEmpty -= new KTSlider.KTSliderDelegate (SliderEmpty);
		healthSlider.SliderLessThan20 -= new KTSlider.KTSliderDelegate (HealthSliderLessThan20);
		waterSlider.SliderEmpty -= new KTSlider.KTSliderDelegate (SliderEmpty);
		waterSlider.SliderLessThan20 -= new KTSlider.KTSliderDelegate (WaterSliderLessThan20);
	}
	
	void Update ()
	{
		CheckWaterCondition ();
		IncreaseStamina ();
	}

	// Private methods

	void UpdateHealth ()
	{
		int strength = Controller.GetStrength ();
		healthSlider.Init (strength);
	}

	void SliderEmpty ()
	{
		GameController.SharedController ().SliderEmpty ();
	}

	void HealthSliderLessThan20 ()
	{
		GameController.SharedController ().SliderLessThan20 ("Energy Low,\nHunt Now!");
	}

	void WaterSliderLessThan20 ()
	{
		GameController.SharedController ().SliderLessThan20 ("Water Level Low!");
	}

	void IncreaseStamina ()
	{
		// Rises 0.05 per second until reaching 1; an empty bar refills in 20 seconds.
		if (gameMenuStaminaSlider.value < 1f)
		{
			gameMenuStaminaSlider.value += (Time.deltaTime * 0.05f);
		}
	}

	void CheckWaterCondition ()
	{
		// While drinking the bar fills at 0.05 per second; otherwise it drains at 0.001, fifty
		// times slower.
		if (isDrinkButtonPressed)
		{
			waterSlider.IncrementSliderValue (Time.deltaTime * 0.05f);
		}
		else
		{
			waterSlider.DecrementSliderValue (Time.deltaTime * 0.001f);
		}
	}

	/// <summary>
	/// Deducts the price as a side effect when affordable; an equal balance passes. With 1200
	/// points and price 1000, 200 remain and it returns true. When unaffordable, nothing changes.
	/// </summary>
	bool CanPurchase (int price)
	{
		int myPoints = Controller.GetCurrency ();
		if (myPoints >= price)
		{
			Controller.UpdateCurrency (-price);
			return true;
		}

		return false;
	}

	void PlayUpgradeSound ()
	{
		if (upgradeSource)
		{
			upgradeSource.volume = Controller.GetSFXValue ();
			upgradeSource.Play ();
		}
	}

	// Show Popups
	void ShowLowCurrencyPopup ()
	{
		ShowPopup ("Not enough Adventure\nPoints to purchase this item.", HidePopup);
	}

	void ShowVideoNotAvailablePopup ()
	{
		ShowPopup ("No Video Available\nTry Again Later.", HidePopup);
	}

	void ShowVideoCompletePopup ()
	{
		// Reads the current reward value, so RewardedVideoComplete must call this before advancing
		// that value.
		ShowPopup ("Video Complete.\nYou earned " + Controller.GetRewardVideoValue () + ".", HidePopup);
	}

	void ShowPopup (string text, Popup.PopupDelegate buttonCallback)
	{
		// Every popup in this class passes HidePopup, so its button simply closes it.
		popup.Init (text, buttonCallback);
	}

	void HidePopup ()
	{
		popup.Hide ();
	}
	// End: Show popups

	void UpdatePlayerUI ()
	{
		// Player
		string name = Controller.GetUserName ();
		nameField.text = name;

		// Level
		levelText.text = Controller.GetLevel ().ToString ();

		// Ap
		for (int i=0; i<adventurePointsText.Length; i++)
		{
			// "n0" gives whole numbers with group separators, for example 12345 as "12,345" under
			// an English culture.
			adventurePointsText [i].text = Controller.GetCurrency ().ToString ("n0");
		}

		// Clan Members
		for (int i=0; i<myClanMembers.Length; i++)
		{
			// Locked members are hidden rather than left blank.
			if (Controller.IsFamilyMemberUnlocked (i + 1))
			{
				myClanMembers [i].SetItems (myClanIcons [i], playerClanNames [i]);
			}
			else
			{
				myClanMembers [i].gameObject.SetActive (false);
			}
		}

		// Books
		string allBooks = string.Empty;
		// Walks the four book enum values 0 to 3, joining the picked ones with ", ". If two are
		// picked, the text reads "first, second" in enum order, with no leading comma.
		for (int i=0; i<4; i++)
		{
			bool isPicked = Controller.IsBookPicked ((Constants.BookType)i);
			if (isPicked)
			{
				string newName = string.Empty;
				string bookName = GetBookName ((Constants.BookType)i);
				if (!allBooks.Equals (string.Empty))
				{
					newName = ", " + bookName;
				}
				else
				{
					newName = bookName;
				}
				allBooks += newName;
			}
		}

		booksText.text = allBooks;
	}

	void UpdateBossesUI ()
	{
		// Clan Bosses
		for (int i=0; i<enemyClanMembers.Length; i++)
		{  
			// Enemy clan slot i maps to clan number i + 1, shown only once killed.
			bool status = Controller.IsEnemyClanKilled (i + 1);
			if (status)
			{
				enemyClanMembers [i].SetItems (enemyClanIcons [i], enemyClanNames [i]);
			}
			else
			{
				enemyClanMembers [i].gameObject.SetActive (false);
			}
		}

		// Levels Bosses
		bool dlStatus = Controller.IsBossKilled (Constants.EnemyBossType.kBossDarkLord);
		bool pmStatus = Controller.IsBossKilled (Constants.EnemyBossType.kBossPlantMonster);
		bool eStatus = Controller.IsBossKilled (Constants.EnemyBossType.kBossElemental);
		bool fmStatus = Controller.IsBossKilled (Constants.EnemyBossType.kBossFlyingMonster);
		bool hStatus = Controller.IsBossKilled (Constants.EnemyBossType.kBossHorse);
		bool cStatus = Controller.IsBossKilled (Constants.EnemyBossType.kBossCerebus);

		// Super bosses reuse the normal boss icons and names and have their own slots.
		bool dlSupStatus = Controller.IsSuperBossKilled (Constants.EnemyBossType.kBossDarkLord);
		bool pmSupStatus = Controller.IsSuperBossKilled (Constants.EnemyBossType.kBossPlantMonster);
		bool eSupStatus = Controller.IsSuperBossKilled (Constants.EnemyBossType.kBossElemental);
		bool fmSupStatus = Controller.IsSuperBossKilled (Constants.EnemyBossType.kBossFlyingMonster);
		bool hSupStatus = Controller.IsSuperBossKilled (Constants.EnemyBossType.kBossHorse);
		bool cSupStatus = Controller.IsSuperBossKilled (Constants.EnemyBossType.kBossCerebus);

		if (dlStatus)
		{
			darkLordBoss.SetItems (darkLordIcon, "Dark Lord");
		}
		else
		{
			darkLordBoss.gameObject.SetActive (false);
		}

		if (pmStatus)
		{
			plantMonsterBoss.SetItems (plantMonsterIcon, "Plant Monster");
		}
		else
		{
			plantMonsterBoss.gameObject.SetActive (false);
		}

		if (eStatus)
		{
			elementalBoss.SetItems (elementalIcon, "Elemental");
		}
		else
		{
			elementalBoss.gameObject.SetActive (false);
		}

		if (fmStatus)
		{
			flyingMonsterBoss.SetItems (flyingMonsterIcon, "Flying Monster");
		}
		else
		{
			flyingMonsterBoss.gameObject.SetActive (false);
		}

		if (hStatus)
		{
			horseBoss.SetItems (horseIcon, "Horse");
		}
		else
		{
			horseBoss.gameObject.SetActive (false);
		}

		if (cStatus)
		{
			cerebusBoss.SetItems (cerebusIcon, "Cerebus");
		}
		else
		{
			cerebusBoss.gameObject.SetActive (false);
		}

		// Super Bosses
		if (dlSupStatus)
		{
			darkLordSuperBoss.SetItems (darkLordIcon, "Dark Lord");
		}
		else
		{
			darkLordSuperBoss.gameObject.SetActive (false);
		}

		if (pmSupStatus)
		{
			plantMonsterSuperBoss.SetItems (plantMonsterIcon, "Plant Monster");
		}
		else
		{
			plantMonsterSuperBoss.gameObject.SetActive (false);
		}

		if (eSupStatus)
		{
			elementalSuperBoss.SetItems (elementalIcon, "Elemental");
		}
		else
		{
			elementalSuperBoss.gameObject.SetActive (false);
		}

		if (fmSupStatus)
		{
			flyingMonsterSuperBoss.SetItems (flyingMonsterIcon, "Flying Monster");
		}
		else
		{
			flyingMonsterSuperBoss.gameObject.SetActive (false);
		}

		if (hSupStatus)
		{
			horseSuperBoss.SetItems (horseIcon, "Horse");
		}
		else
		{
			horseSuperBoss.gameObject.SetActive (false);
		}

		if (cSupStatus)
		{
			cerebusSuperBoss.SetItems (cerebusIcon, "Cerebus");
		}
		else
		{
			cerebusSuperBoss.gameObject.SetActive (false);
		}
	}

	void UpdateUpgradesUI ()
	{
		attackSlider.value = Controller.GetAttackPoints ();
		strengthSlider.value = Controller.GetStrengthPoints ();
		magicSlider.value = Controller.GetMagicPoints ();

		strengthUpgradeText.text = (Controller.GetStrengthUpgradePrice ()).ToString ();
		attackUpgradeText.text = (Controller.GetAttackUpgradePrice ()).ToString ();
		magicUpgradeText.text = (Controller.GetMagicUpgradePrice ()).ToString ();

		// At 10 points or more a stat is treated as maxed, and the price text's parent, its buy
		// control, is hidden.
		if (attackSlider.value >= 10f)
		{
			attackUpgradeText.transform.parent.gameObject.SetActive (false);
		}

		if (strengthSlider.value >= 10f)
		{
			strengthUpgradeText.transform.parent.gameObject.SetActive (false);
		}

		if (magicSlider.value >= 10f)
		{
			magicUpgradeText.transform.parent.gameObject.SetActive (false);
		}

		invincibilityButtonText.text = (Controller.invincibilityPrice).ToString ();
		fireballButtonText.text = Controller.fireballPrice.ToString ();
		healingButtonText.text = (Controller.healingPrice).ToString ();
		lighteningButtonText.text = (Controller.lighteningBoltPrice).ToString ();

		// AP
		removeAdsBonusPointsText.text = Controller.removeAdsBonusPoints + " AP";
		freeVideoBonusPointsText.text = Controller.GetRewardVideoValue() + " AP";
		inApp1PointsText.text = Controller.inApp1Points + " AP";
		inApp2PointsText.text = Controller.inApp2Points + " AP";

		// Player Items
		int inv =  Controller.GetInvincibilities ();
		int heal = Controller.GetHealings ();
		int fire = Controller.GetFireballs ();
		int lite = Controller.GetLightenings ();

		// Each owned-item badge is visible only while its count is above zero.
		if (inv > 0)
		{
			currentInvincibilitiesText.text = inv.ToString ();
			currentInvincibilitiesText.transform.parent.gameObject.SetActive (true);
		}
		else
		{
			currentInvincibilitiesText.transform.parent.gameObject.SetActive (false);
		}

		if (heal > 0)
		{
			currentHealingsText.text = heal.ToString ();
			currentHealingsText.transform.parent.gameObject.SetActive (true);
		}
		else
		{
			currentHealingsText.transform.parent.gameObject.SetActive (false);
		}

		if (fire > 0)
		{
			currentFireballsText.text = fire.ToString ();
			currentFireballsText.transform.parent.gameObject.SetActive (true);
		}
		else
		{
			currentFireballsText.transform.parent.gameObject.SetActive (false);
		}

		if (lite > 0)
		{
			currentLighteningBoltsText.text = lite.ToString ();
			currentLighteningBoltsText.transform.parent.gameObject.SetActive (true);
		}
		else
		{
			currentLighteningBoltsText.transform.parent.gameObject.SetActive (false);
		}

		// Each picked book unlocks one spell button: lightning book to lightening, light to
		// invincibility, nature to heal, earth to fireball.
		bool lightenings = false;
		bool lights = false;
		bool nature = false;
		bool earth = false;

		if (Controller.IsBookPicked (Constants.BookType.kBookLightning))
			lightenings = true;
		if (Controller.IsBookPicked (Constants.BookType.kBookLight))
			lights = true;
		if (Controller.IsBookPicked (Constants.BookType.kBookNature))
			nature = true;
		if (Controller.IsBookPicked (Constants.BookType.kBookEarth))
			earth = true;

		menuLighteningButton.Enable (lightenings);
		menuInvincibilityButton.Enable (lights);
		menuHealButton.Enable (nature);
		menuFireballButton.Enable (earth);

		// No player may exist while in the menu. When one does, its damage is refreshed after
		// upgrades, and UpdateHealth rebuilds the health bar from the current strength.
		if (GameController.SharedController ().player)
		{
			GameController.SharedController ().player.UpdateDamageValue ();
		}
		UpdateHealth ();

	}

	void UpdateSettingsUI ()
	{
		qualityButton.SetQualityLevel ();
		musicSlider.value = Controller.GetMusicValue ();
		sfxSlider.value = Controller.GetSFXValue ();
	}

	void UpdateGetAPUI ()
	{
		paidItems.SetActive (false);
		// With paid items hidden, the free items move to x = 0, keeping their y and z.
		freeItems.transform.localPosition = new Vector3 (0f, freeItems.transform.localPosition.y, freeItems.transform.localPosition.z);

		restorePurchasesButton.SetActive (false);
		removeAdsButton.SetActive (false);
	}

	string GetBookName (Constants.BookType type)
	{
		string name = string.Empty;
		// Any value outside the four books yields an empty name.
		switch (type)
		{
		case Constants.BookType.kBookEarth:
			name = "Earth Book";
			break;
		case Constants.BookType.kBookLight:
			name = "Light Book";
			break;
		case Constants.BookType.kBookLightning:
			name = "Electricity Book";
			break;
		case Constants.BookType.kBookNature:
			name = "Nature Book";
			break;
		default:
			break;
		}

		return name;
	}

	void RewardedVideoComplete ()
	{
		// Order matters: pay the current reward, show it, then advance the value for the next
		// video, refresh the menu and unregister this callback from AdManager.
		Controller.UpdateCurrency (Controller.GetRewardVideoValue ());
		ShowVideoCompletePopup ();
		Controller.UpdateRewardVideoValue ();
		UpdateMenuUI ();

		AdManager.UnRegisterRewardVideoCompletion ();
	}

	// Public UI methods

	public void OnEndEditName (string name)
	{
		// An empty name is ignored, leaving the stored name unchanged.
		if (!name.Equals (string.Empty) && name != null)
		{
			Controller.SetUserName (name);
		}
	}

	public void UpdateMenuUI ()
	{
		UpdatePlayerUI ();
		UpdateBossesUI ();
		UpdateUpgradesUI ();
		UpdateSettingsUI ();
		UpdateGetAPUI ();
	}

	public void UpdateGameUI ()
	{
		// Item buttons in the HUD appear only while their charge count is above zero.
		gameMenuMagicSlider.value = Controller.GetMagicPoints ();
		int inv =  Controller.GetInvincibilities ();
		int heal = Controller.GetHealings ();
		int fire = Controller.GetFireballs ();
		int lite = Controller.GetLightenings ();

		bool hasInvincibility = false;
		bool hasHeal = false;
		bool hasFireball = false;
		bool hasLighting = false;

		if (inv > 0)
			hasInvincibility = true;
		if (heal > 0)
			hasHeal = true;
		if (fire > 0)
			hasFireball = true;
		if (lite > 0)
			hasLighting = true;

		invincibilityButton.gameObject.SetActive (hasInvincibility);
		healButton.gameObject.SetActive (hasHeal);
		fireballButton.gameObject.SetActive (hasFireball);
		lighteningButton.gameObject.SetActive (hasLighting);
	}

	public void UpdateGameplayLevel ()
	{
		levelTextGameplay.text = Controller.GetLevel ().ToString ();
	}

	public void UpdateGameplayCurrencyText (int collectedCurrency)
	{
		int overallCurrency = Controller.GetTotalCurrency ();
		// The level goal is level times 1000. At level 3 the slider spans 2000 to 3000, so a total
		// of 2500 reads "2500/3000" with the bar half full.
		int minimum = (Controller.GetLevel () * 1000);
		currencyText.text = overallCurrency + "/" + minimum;

		levelProgressSlider.minValue = minimum - 1000;
		levelProgressSlider.maxValue = minimum;
		levelProgressSlider.value = overallCurrency;
	}

	public void SetMessageText (string text)
	{
		msgText.text = text;
	}

	public void ShowMessageText ()
	{
		msgText.gameObject.SetActive (true);
	}

	public void HideMessageText ()
	{
		msgText.gameObject.SetActive (false);
	}

	public void SetHelpText (string text)
	{
		helpText.text = text;
	}

	public void ShowHelpText ()
	{
		helpText.gameObject.SetActive (true);
	}

	public void HideHelpText ()
	{
		helpText.gameObject.SetActive (false);
	}

	public void SetAdText (string text)
	{
		adShowText.text = text;
	}

	public void ShowAdText ()
	{
		adShowText.gameObject.SetActive (true);
	}

	public void HideAdText ()
	{
		adShowText.gameObject.SetActive (false);
	}

	public void ReduceHealth (int decValue)
	{
		healthSlider.DecrementSliderValue (decValue);
	}

	public void RefillHealth ()
	{
		healthSlider.Refill ();
	}

	public void RefillWater ()
	{
		waterSlider.Refill ();
	}

	public void RefillStamina ()
	{
		// Uses the slider's own maxValue rather than 1.
		gameMenuStaminaSlider.value = gameMenuStaminaSlider.maxValue;
	}

	// Upgrades
	public void UpgradeStength ()
	{
		// CanPurchase deducts before the stat rises. The menu rebuild then also rebuilds health
		// from the new strength. A failed check deducts nothing and shows the low-currency popup.
		if (CanPurchase (Controller.GetStrengthUpgradePrice ()))
		{
			Controller.UpdateStrength ();
			UpdateMenuUI ();
			PlayUpgradeSound ();
		}
		else
		{
			ShowLowCurrencyPopup ();
		}
	}

	public void UpgradeAttack ()
	{
		if (CanPurchase (Controller.GetAttackUpgradePrice ()))
		{
			Controller.UpdateAttack ();
			UpdateMenuUI ();
			PlayUpgradeSound ();
		}
		else
		{
			ShowLowCurrencyPopup ();
		}
	}

	public void UpgradeMagic ()
	{
		if (CanPurchase (Controller.GetMagicUpgradePrice ()))
		{
			Controller.UpdateMagic ();
			UpdateMenuUI ();
			PlayUpgradeSound ();
		}
		else
		{
			ShowLowCurrencyPopup ();
		}
	}

	public void PurchaseInvicibility ()
	{
		if (CanPurchase (Controller.invincibilityPrice))
		{
			// Invincibility and healing add one charge per purchase, while fireball and lightening
			// add three.
			Controller.UpdateInvincibilities (1);
			UpdateMenuUI ();
			PlayUpgradeSound ();
		}
		else
		{
			ShowLowCurrencyPopup ();
		}
	}

	public void PurchaseHealing ()
	{
		if (CanPurchase (Controller.healingPrice))
		{
			Controller.UpdateHealings (1);
			UpdateMenuUI ();
			PlayUpgradeSound ();
		}
		else
		{
			ShowLowCurrencyPopup ();
		}
	}

	public void PurchaseFireball ()
	{
		if (CanPurchase (Controller.fireballPrice))
		{
			Controller.UpdateFireballs (3);
			UpdateMenuUI ();
			PlayUpgradeSound ();
		}
		else
		{
			ShowLowCurrencyPopup ();
		}
	}

	public void PurchaseLightening ()
	{
		if (CanPurchase (Controller.lighteningBoltPrice))
		{
			Controller.UpdateLightenings (3);
			UpdateMenuUI ();
			PlayUpgradeSound ();
		}
		else
		{
			ShowLowCurrencyPopup ();
		}
	}
	// End: Upgrades

	public void MusicValueChanged ()
	{
		// Truncates toward zero, so 0.456 shows "45 %". Music volume applies live, while SFX
		// volume only updates its text until PersistSoundValues.
		float normalized = musicSlider.value * 100f;
		musicText.text = (int) normalized + " %";
		GameController.SharedController ().soundManager.AdjustBackgroundVolume (musicSlider.value);
	}

	public void SFXValueChanged ()
	{
		float normalized = sfxSlider.value * 100f;
		sfxText.text = (int) normalized + " %";
	}

	public void PersistSoundValues ()
	{
		// Stores both values first so ApplyVolume can pick up the stored settings.
		Controller.SetSFXValue (sfxSlider.value);
		Controller.SetMusicValue (musicSlider.value);
		GameController.SharedController ().soundManager.ApplyVolume ();
	}

	public void HealPlayerHealth (float healVal)
	{
		healthSlider.IncrementCurrentHealth (healVal);
	}

	public void ShowDrinkButton (bool show)
	{
		drinkButton.gameObject.SetActive (show);
		// Hiding the button while it is held would otherwise leave water filling with no way to
		// release.
		if (!show)
		{
			DrinkButtonReleased ();
		}
	}

	public void DrinkButtonPressed ()
	{
		isDrinkButtonPressed = true;
		GameController.SharedController ().soundManager.PlayDrinkSound ();
		GameController.SharedController ().player.StartDrink ();
	}

	public void DrinkButtonReleased ()
	{
		isDrinkButtonPressed = false;
		// Lets this run from Awake, through ShowDrinkButton(false), without touching the sound
		// manager or player when SharedController() yields nothing.
		if (GameController.SharedController ())
		{
			GameController.SharedController ().soundManager.StopDrinkSound ();
			GameController.SharedController ().player.EndDrink ();
		}
	}

	public void ShowGameOverItems ()
	{
		gameOverItems.SetActive (true);
		gameOverMessageText.gameObject.SetActive (true);
	}

	// Player Items
	public void InvincibilityPressed ()
	{
		// Each item press spends one charge, refreshes the HUD buttons so a count reaching zero
		// hides its button, and then triggers the effect. The green fireball spends a healing
		// charge.
		Controller.UpdateInvincibilities (-1);
		UpdateGameUI ();
		GameController.SharedController ().player.ApplyInvincibility ();

	}	

	public void GreenFireBallPressed ()
	{
		Controller.UpdateHealings (-1);
		UpdateGameUI ();
		GameController.SharedController ().player.ThrowGreenFireBall ();
	}	

	public void ShootFirePressed ()
	{
		Controller.UpdateFireballs (-1);
		UpdateGameUI ();
		GameController.SharedController ().player.ShootFire ();
	}		

	public void LighteningPressed ()
	{
		Controller.UpdateLightenings (-1);
		UpdateGameUI ();
		GameController.SharedController ().player.ApplyThunderbolt ();
	}	
	// End: Player Items

	// Get AP
	public void ShowRewardedVideo ()
	{
		// The completion callback is registered only when a video can be shown. On platforms other
		// than Android and iPhone the reward is granted at once.
		bool canShowVideo = AdManager.ShowRewardedVideo ();
		if (canShowVideo)
		{
			// Register Rewarded Video completion
			AdManager.RegisterRewardVideoCompletion (RewardedVideoComplete);

			if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
			{
				RewardedVideoComplete ();
			}
		}
		else
		{
			ShowVideoNotAvailablePopup ();
		}
	}
	// End: Get AP

	// Stamina
	public bool DepleteStaminaBar ()
	{
		// Drains at 0.15 per second, three times the regeneration rate, so a full bar of 1 lasts
		// about 6.7 seconds. It returns false once the bar reaches zero.
		gameMenuStaminaSlider.value -= (Time.deltaTime * 0.15f);
		if (gameMenuStaminaSlider.value <= 0f)
		{
			return false;
		}
		return true;
	}
}
