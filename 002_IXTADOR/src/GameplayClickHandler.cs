using UnityEngine;

public class GameplayClickHandler : MonoBehaviour {
	
	// Use this for initialization
	void Start () 
	{
	
	}

	string GetRateURL()
	{
		string url = string.Empty;

		if (Application.platform == RuntimePlatform.Android)
		{
			if (Controller.isAmazon == true)
			{
				url = "amzn://apps/android?p=" + Controller.amazonPackageName;
			}
			else
			{
				url = "market://details?id=" + Controller.googlePackageName;
			}
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (Controller.GetiOSVersion() >= 7.0f)
			{
				url = "itms-apps://itunes.apple.com/app/id" + Controller.appleId;
			}
			else
			{
				url = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=" + Controller.appleId;
			}
		}
		return url;
	}

	string GetShareURL ()
	{
		string url = string.Empty;

		if (Application.platform == RuntimePlatform.Android) {
			if (Controller.isAmazon == true) {
				url = "http://www.amazon.com/gp/mas/dl/android?p=" + Controller.amazonPackageName; 
			} else {
				url = "https://play.google.com/store/apps/details?id=" + Controller.googlePackageName;
			}
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			url = "https://itunes.apple.com/app/id" + Controller.appleId;
		}

		return url;
	}

	/// <summary>
	/// called when player clicks the Attack button
	/// </summary>
	public void AttackClicked ()
	{
		if (GameController.SharedController ().CanInteract && GameController.SharedController ().HasGameStarted) {
			GameController.SharedController ().player.Attack ();	
		}
	}

	public void PauseClicked()
	{
		if (GameController.SharedController().CanInteract && GameController.SharedController().HasGameStarted)
		{
			GameController.SharedController().PauseGame(true);
		}
	}

	public void HomeClicked()
	{
		GameController.SharedController().HomePressed();
	}

	public void RestartClicked()
	{
		GameController.SharedController().RestartPressed();
		Controller.UpdateRestartCount();
	}

	public void ResumeClicked()
	{
		if (!GameController.SharedController().CanInteract && GameController.SharedController().HasGameStarted)
		{
			GameController.SharedController().PauseGame(false);
		}
	}

	/// <summary>
	/// Adventures play clicked.
	/// </summary>
	public void AdventuresPlayClicked()
	{
		GameController.SharedController().AdventuresPlayClicked();
	}

	/// <summary>
	/// Called when the upgrades button is clicked.
	/// </summary>
	public void UpgradesClicked()
	{
		GameController.SharedController().UpgradesPressed();
	}

	/// <summary>
	/// Called when the camera button is clicked.
	/// </summary>
	public void CameraClicked()
	{
		Camera.main.GetComponent<KTCamera>().SwitchCamera();
	}

	/// <summary>
	/// Called when the call for help button is clicked.
	/// </summary>
	public void CallClicked()
	{
		GameController.SharedController().AskForHelp ();
	}

	/// <summary>
	/// Shows the more games
	/// </summary>
	public void ShowMoreGames ()
	{
		AdManager.ShowInterstial (true);
	}

	/// <summary>
	/// Goes to rate.
	/// </summary>
	public void GoToRate ()
	{
		Application.OpenURL (GetRateURL ());
	}

	/// <summary>
	/// Removes the ads pressed.
	/// </summary>
	public void RemoveAdsPressed()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (KTInApp.SharedController() != null)
			{
				KTInApp.SharedController().Purchase (Controller.removeAdsInApp, null);
			}
		}
	}

	/// <summary>
	/// Shows the rewarded video.
	/// </summary>
	public void ShowRewardedVideo()
	{
		GameController.SharedController().uiController.ShowRewardedVideo();
	}

	/// <summary>
	/// Upgrades the strength
	/// </summary>
	public void UpgradeStrength()
	{
		GameController.SharedController().uiController.UpgradeStength();
	}

	/// <summary>
	/// Upgrades the attack.
	/// </summary>
	public void UpgradeAttack()
	{
		GameController.SharedController().uiController.UpgradeAttack();
	}

	/// <summary>
	/// Upgrades the magic.
	/// </summary>
	public void UpgradeMagic()
	{
		GameController.SharedController().uiController.UpgradeMagic();
	}

	/// <summary>
	/// Called when the InvincibilityMenu's purchase button is pressed.
	/// </summary>
	public void InvincibilityMenuPressed()
	{
		GameController.SharedController().uiController.PurchaseInvicibility();
	}

	/// <summary>
	/// Called when the HealingMenu's purchase button is pressed.
	/// </summary>
	public void HealingMenuPressed()
	{
		GameController.SharedController().uiController.PurchaseHealing();
	}

	/// <summary>
	/// Called when the FireballMenu's purchase button is pressed.
	/// </summary>
	public void FireballMenuPressed()
	{
		GameController.SharedController().uiController.PurchaseFireball();
	}

	/// <summary>
	/// Called when the LighteningMenu's purchase button is pressed.
	/// </summary>
	public void LighteningMenuPressed()
	{
		GameController.SharedController().uiController.PurchaseLightening();
	}

	/// <summary>
	/// Called when the music slider changes value
	/// </summary>
	public void MusicValueChanged()
	{
		GameController.SharedController().uiController.MusicValueChanged();
	}

	/// <summary>
	/// Called when the sfx slider changes value
	/// </summary>
	public void SFXValueChanged()
	{
		GameController.SharedController().uiController.SFXValueChanged();
	}

	/// <summary>
	/// Handles the MenuPressed event.
	/// </summary>
	public void MenuPressed()
	{
		GameController.SharedController().MenuPressed();
	}

	public void PersistSoundValues()
	{
		GameController.SharedController().uiController.PersistSoundValues();
	}

    /// <summary>
    /// Called when the invincibility icon is pressed
    /// </summary>
    public void InvincibilityPressed ()
	{
		if (GameController.SharedController().CanInteract && GameController.SharedController().HasGameStarted)
		{
			GameController.SharedController().uiController.InvincibilityPressed();
		}
	}

    /// <summary>
    /// Called when the healing icon is pressed
    /// </summary>
    public void HealingPressed ()
	{
		if (GameController.SharedController().CanInteract && GameController.SharedController().HasGameStarted)
		{
			GameController.SharedController().uiController.GreenFireBallPressed();
		}
	}

    /// <summary>
    /// Called when the fireball icon is pressed
    /// </summary>
    public void FireballPressed ()
	{
		if (GameController.SharedController().CanInteract && GameController.SharedController().HasGameStarted)
		{
			GameController.SharedController().uiController.ShootFirePressed();
		}
	}

    /// <summary>
    /// Called when the lightening icon is pressed
    /// </summary>
    public void LighteningPressed ()
	{
		if (GameController.SharedController().CanInteract && GameController.SharedController().HasGameStarted)
		{
			GameController.SharedController().uiController.LighteningPressed();
		}
	}

    /// <summary>
    /// Menu close pressed
    /// </summary>
    public void MenuClosePressed ()
	{
		GameController.SharedController ().uiController.UpdateGameUI ();
	}

    /// <summary>
    /// Adventures: Double run pressed
    /// </summary>
    public void DoubleRunPressed ()
	{
		GameController.SharedController ().player.StartDoubleRun ();
	}

    /// <summary>
    /// Adventures: Double run released
    /// </summary>
    public void DoubleRunReleased ()
    {
		GameController.SharedController ().player.EndDoubleRun ();
    }

	/// <summary>
	/// Drinks button pressed.
	/// </summary>
	public void DrinkButtonPressed()
	{
		GameController.SharedController().uiController.DrinkButtonPressed();
	}

	/// <summary>
	/// Drinks button released.
	/// </summary>
	public void DrinkButtonReleased()
	{
		GameController.SharedController().uiController.DrinkButtonReleased();
	}

	public void LikeUsPressed()
	{
		Application.OpenURL (Controller.facebookPageURL);
	}

	public void SharePressed()
	{
		string message = Controller.shareMsg;
		string link = GetShareURL ();
		if (Application.platform == RuntimePlatform.Android)
		{
			ShareBunch.GetInstance().ShareText(message + link);
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			ShareController.SharedController().ShowView(message + link);
		}
	}

    public void PurchaseInApp1()
    {
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (KTInApp.SharedController() != null)
			{
				KTInApp.SharedController().Purchase (Controller.adventurePoints30000InApp, null);
			}
		}
    }

    public void PurchaseInApp2()
    {
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (KTInApp.SharedController() != null)
			{
				KTInApp.SharedController().Purchase (Controller.adventurePoints99000InApp, null);
			}
		}
    }
		
	public void RestorePurchasesPressed()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (KTInApp.SharedController() != null)
			{
				KTInApp.SharedController().RestorePurchases();
			}
		}
	}

    public void EditPressed ()
    {
        GameController.SharedController().ShowEditScreen ();
    }

    public void EditBackPressed ()
    {
        GameController.SharedController().HideEditScreen ();
    }

    public void FlyPressed ()
    {
        GameController.SharedController ().StartFly ();
    }

    public void FlyReleased ()
    {
        GameController.SharedController ().EndFly ();
    }
}
