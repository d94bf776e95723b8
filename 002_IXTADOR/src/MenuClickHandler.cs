using UnityEngine;

public class MenuClickHandler : MonoBehaviour
{
	public Menu menu;
	
	// Use this for initialization
	void Start ()
	{
		
	}

	/// <summary>
	/// Starts the game.
	/// </summary>
	public void StartGame()
	{
		menu.StartGame();
	}

	/// <summary>
	/// Shows the upgrades menu.
	/// </summary>
	public void ShowUpgradesMenu()
	{
		menu.ShowUpgradesMenu();
	}

	/// <summary>
	/// Hides the upgrades menu.
	/// </summary>
	public void HideUpgradesMenu()
	{
		menu.HideUpgradesMenu();
	}

	/// <summary>
	/// Shows the adventure points from main menu.
	/// </summary>
	public void ShowAdventurePointsFromMainMenu()
	{
		menu.ShowAdventurePointsMenu (true);
	}

	/// <summary>
	/// Hides the adventure points.
	/// </summary>
	public void HideAdventurePoints()
	{
		menu.HideAdventurePointsMenu ();
	}

	/// <summary>
	/// Shows the adventure points from upgrades menu.
	/// </summary>
	public void ShowAdventurePointsFromUpgradesMenu()
	{
		menu.ShowAdventurePointsMenu (false);
	}

	/// <summary>
	/// Upgrades the strength.
	/// </summary>
	public void UpgradeStrength()
	{
		menu.UpgradeStength();
	}

	/// <summary>
	/// Upgrades the magic.
	/// </summary>
	public void UpgradeMagic()
	{
		menu.UpgradeMagic();
	}

	/// <summary>
	/// Upgrades the attack.
	/// </summary>
	public void UpgradeAttack()
	{
		menu.UpgradeAttack();
	}
	
	/// <summary>
	/// Shows my clan.
	/// </summary>
	public void ShowMyClan()
	{
		menu.ShowMyClan();
	}

	/// <summary>
	/// Hides my clan.
	/// </summary>
	public void HideMyClan()
	{
		menu.HideMyClan();
	}

	/// <summary>
	/// Shows enemy clan.
	/// </summary>
	public void ShowEnemyClan()
	{
		menu.ShowEnemyClan();
	}

	/// <summary>
	/// Hides enemy clan.
	/// </summary>
	public void HideEnemyClan()
	{
		menu.HideEnemyClan();
	}

	/// <summary>
	/// Shows the settings.
	/// </summary>
	public void ShowSettings()
	{
		menu.ShowSettings();
	}


	/// <summary>
	/// Hides the settings.
	/// </summary>
	public void HideSettings()
	{
		menu.HideSettings();
	}

	/// <summary>
	/// Shows the bosses.
	/// </summary>
	public void ShowBosses()
	{
		menu.ShowBosses();
	}

	/// <summary>
	/// Hides the bosses.
	/// </summary>
	public void HideBosses()
	{
		menu.HideBosses();
	}

	/// <summary>
	/// Shows the super bosses.
	/// </summary>
	public void ShowSuperBosses()
	{
		menu.ShowSuperBosses();
	}

	/// <summary>
	/// Hides the super bosses.
	/// </summary>
	public void HideSuperBosses()
	{
		menu.HideSuperBosses();
	}

	/// <summary>
	/// Shows the more games button
	/// </summary>
	public void ShowMoreGames ()
	{
		AdManager.ShowMoreApps();
	}

	public void GoToRate ()
	{
	}
}
