/*
 * Runs one gameplay scene: it sets up quality, per-round counters and adventure goals in Start,
 * tracks collected currency and kill progress, and decides when the round ends. Rewards enter
 * through UpdateData, which refreshes the UI, checks for a level-up and passes progress to either
 * the battle counter or the adventure goal tracker. Both of those paths end in ShowGameOverItems,
 * which acts only once per round because it checks for the ended state. Timed messages (blinking
 * notifications, help text, low energy, the ad countdown) count down shared counters through
 * Invoke and coroutines. In-app purchase events are subscribed in OnEnable, removed in OnDisable
 * and handled by CheckForReward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public KTPlayer         player;
    public EnemyGenerator   enemyGenerator;
    public SoundManager     soundManager;
    public UIController     uiController;
    public GameObject       joystick;
    public GameObject       fireObjects;
    public GameObject[]     eggs;
    public float            maxTerrainXPos;
    public float            maxTerrainZPos;
    /// <summary>
    /// Both the first delay and the repeat interval of the CheckForAds timer started in Start.
    /// </summary>
    public float            adShowTimeInSeconds;
    public float            mateAttackTimeInSeconds;
    public  GameObject      terrain;
    public  Light           shadowsLight;
    public  GameObject      miniMap;
    public  GameObject      fullMiniMap;
    public  BonfireController   bonfireController;
    public  EffectsHandler  effectsHandler;
    public  Transform       menuUITransform;
    public  Transform       miniMapUITransform;
    public  Transform       gameUITransform;
    public  Transform       gameOverUITransform;
    public bl_MiniMap       smallMiniMap;
    public BackAndForth     arrow;
    
    public RectTransform    removeAdsButtonRectTransform;
    public RectTransform    restartButtonRectTransform;
    public RectTransform    moreGamesButtonRectTransform;
    public float            gameOverNormalYPos = 60f;
    public float            gameOverSpecialYPos = 140f;
    public GameObject       defaultUI;
    public GameObject       editUI;
    public GameObject       menuUI;
    public GameObject       gameUI;
    
    public DependentUnlocker dependentUnlocker;
    public delegate void MateDelegate ();  
		public event MateDelegate MateKilled;
    
    /// <summary>
    /// Set by the first instance to run Awake; later instances do not replace it.
    /// </summary>
    private static GameController   sharedInstance = null;
    private bool                    isUsingControls;
    private bool                    mateAttackEnabled;
    private bool                    canAttackMate;
    private bool                    isShowingMap;
    /// <summary>
    /// Per-round sum of every value passed to UpdateData. Start resets it to 0, and it is what the
    /// gameplay currency text shows.
    /// </summary>
    private int                     collectedCurrency;
    /// <summary>
    /// Counts positive rewards in battle mode; the battle is won when it equals
    /// Controller.battleEnemyCount.
    /// </summary>
    private int                     battleWonCount;
    private int                     adventuresCompleteBonus;
    /// <summary>
    /// Remaining 0.25 s show/hide toggles of the blinking message text; ShowLabel decrements it.
    /// </summary>
    private int                     achLabelShowCount;
    private int                     helpLabelShowCount;
    /// <summary>
    /// Remaining low-energy blink cycles; SliderLessThan20 sets it to 6 and HideLowEnergyLabel
    /// decrements it.
    /// </summary>
    private int                     lowEnergyShowCount;
    /// <summary>
    /// Seconds left in the on-screen ad countdown before the interstitial is requested.
    /// </summary>
    private int                     adShowCounter;
    /// <summary>
    /// Last level seen by UpdateData; a level above it triggers the level-up sound and
    /// notification.
    /// </summary>
    private int                     prevLevel;
    
    /// <summary>
    /// Moves from NotStarted (Start) to Started (after loading, or after the mobile message delay,
    /// or via PauseGame(false)), toggles with Paused, and becomes Ended once in ShowGameOverItems.
    /// </summary>
    private Constants.GameState     state;
    private Constants.ExtraType     adventuresExtra;
    /// <summary>
    /// Parallel to adventuresCompleteValues: slot i holds a target enemy type, and the same slot
    /// there holds the kills still needed.
    /// </summary>
    private Constants.EnemyType[]   adventuresEnemyTypes;
    private Constants.EnemyType     adventuresEnemyParent;
    private int[]                   adventuresCompleteValues;
    private int                     extraCount;

	void Awake () 
	{
		// Only the first instance registers itself, so SharedController keeps returning it.
		if (sharedInstance == null)
			sharedInstance = this;
	}
	
	// Use this for initialization
	void Start () 
	{
        Resources.UnloadUnusedAssets ();
        Controller.Init ();
        Controller.SetQuality (Controller.GetQuality ());
        if (editUI)
            editUI.SetActive (false);
        ChangeQuality (true);
        isUsingControls = false;
        
        int level = Controller.GetLevel ();
        if (level > 30)
            level = 30;
        collectedCurrency = 0;
        battleWonCount = 0;
        adventuresCompleteBonus = 0;
        achLabelShowCount = 0;
        helpLabelShowCount = 0;
        extraCount = 0;

        int currentLevel = Controller.GetLevel ();
        uiController.UpdateGameplayLevel ();
        
        // Syncs the level before the UpdateData(0) call below, so that call does not report a
        // level-up.
        prevLevel = currentLevel;
        
        // With a value of 0, this only refreshes the currency text (now 0) and the level display.
        // No battle or adventure progress is counted.
        UpdateData (0);
        
        state = Constants.GameState.kGameStateNotStarted;
        
        Constants.ExtraType ext = Constants.ExtraType.kExtraNone;
        adventuresExtra = ext;
        // Only non-adventure rounds add to the play count, which ShowGameOverItems uses to show an
        // interstitial on every second game.
        if (Controller.GetGameType () != Constants.GameType.kGameTypeAdventures)
        {
		    Controller.UpdateGamePlayCount ();
        }
        else
        {
            Constants.AdventuresData data = Controller.GetAdventuresData ();
            adventuresCompleteBonus = data.BonusValue ();
            
            ext = data.Extra ();
            extraCount = data.ExtraCount ();
            
            adventuresEnemyParent = Constants.EnemyType.kEnemyNone;
            adventuresExtra = ext;
            // The copy loop indexes both data arrays with the kill-count length. TargetType must
            // therefore have at least that many entries, and at least one for the [0] read.
            adventuresCompleteValues = new int [data.KillCount ().Length];
            adventuresEnemyTypes = new Constants.EnemyType [data.TargetType ().Length];
            
            // The first target type becomes the enemy parent that CallEnemyGenerator passes to the
            // generator.
            adventuresEnemyParent = data.TargetType ()[0];
            for (int i = 0; i < adventuresCompleteValues.Length; i++)
            {
                adventuresCompleteValues[i] = data.KillCount ()[i];
                adventuresEnemyTypes[i] = data.TargetType ()[i];
            }
        }
        terrain.SetActive (true);

        StartCoroutine (HideLoadingPanel ());

        // Checks for an ad every adShowTimeInSeconds. The timer is cancelled when the round ends
        // or when remove-ads is bought.
        if (!Controller.isProVersion)
            InvokeRepeating ("CheckForAds", adShowTimeInSeconds, adShowTimeInSeconds);

        // If the menu is still open half a second after Start, the game is frozen with timeScale 0
        // until play resumes.
        Invoke ("PauseGameAfterDelay", 0.5f);
	}
    
    void OnEnable ()
    {
        // Skipped entirely when there is no in-app controller, so no purchase events reach this
        // object.
        if (KTInApp.SharedController ())
        {
            string[] productIds = new string [3] {Controller.removeAdsInApp, 
                                                  Controller.adventurePoints30000InApp, 
                                                  Controller.adventurePoints99000InApp
                                                 };
            string[] productNames = new string [3] {"Remove Ads", "30000 Adventure Points", "990000 Adventure Points"};
            KTInApp.SharedController ().InitializeInApps (productIds, productNames, false, true);

            // Each += here is matched by a -= in OnDisable, so a disabled or destroyed controller
            // stops receiving purchase callbacks.
            KTInApp.SharedController ().KTPurchaseSuccessful += PurchaseSuccessful;
            KTInApp.SharedController ().KTPurchaseFailed += PurchaseFailed;
            KTInApp.SharedController ().KTRestorePurchaseSuccessful += RestoreSuccessful;
            KTInApp.SharedController ().KTRestorePurchaseFailed += RestoreFailed;
        }
    }
    
    void OnDisable ()
    {
        if (KTInApp.SharedController ())
        {
            KTInApp.SharedController ().KTPurchaseSuccessful -= PurchaseSuccessful;
            KTInApp.SharedController ().KTPurchaseFailed -= PurchaseFailed;
            KTInApp.SharedController ().KTRestorePurchaseSuccessful -= RestoreSuccessful;
            KTInApp.SharedController ().KTRestorePurchaseFailed -= RestoreFailed;
        }
    }
    
    void PurchaseSuccessful (string productId)
    {
        print ("purchase success of " + productId);
        CheckForReward (productId);
    }
    
    void PurchaseFailed (string error)
    {
        print ("purchase failed with error " + error);
    }
    
    void RestoreFailed (string error)
    {
        print ("restore failed with error " + error);
    }
    
    void RestoreSuccessful (string productId)
    {
        print ("restore success of " + productId);
        CheckForReward (productId);
    }
    
    /// <summary>
    /// Purchase and restore both end here. Remove-ads sets the pro flag, records the purchase,
    /// stops the ad timer and rearranges the game-over buttons if they are visible. The point packs
    /// add currency and then call UpdateData(0), which refreshes the text and level check without
    /// counting a kill.
    /// </summary>
    void CheckForReward (string productId)
    {
        if (productId.Equals (Controller.removeAdsInApp))
        {
            Controller.isProVersion = true;
            Controller.PurchaseRemoveAds ();
            CancelInvoke ("CheckForAds");
            if (uiController.gameOverItems.activeSelf)
            {
                UpdateGameOverUI ();
            }
        }
        else if (productId.Equals(Controller.adventurePoints30000InApp))
        {
            Controller.UpdateCurrency (Controller.inApp1Points);
            uiController.UpdateMenuUI ();
            UpdateData (0);
        }
        else if (productId.Equals (Controller.adventurePoints99000InApp))
        {
            Controller.UpdateCurrency (Controller.inApp2Points);
            uiController.UpdateMenuUI ();
            UpdateData (0);
        }
    }
    
    /// <summary>
    /// Invoked once from Start.
    /// </summary>
    void PauseGameAfterDelay ()
    {
        if (menuUITransform.gameObject.activeSelf)
        {
            PauseGame (true);
        }
    }
    
    /// <summary>
    /// One second after Start this enables the joystick. In non-adventure modes, mobile builds wait
    /// another 4.5 s in HideMessagePanel before the state becomes Started, while other platforms
    /// start at once. In adventures the state stays NotStarted until AdventuresPlayClicked resumes
    /// play.
    /// </summary>
    IEnumerator HideLoadingPanel ()
    {
        yield return new WaitForSeconds (1); 
        
        joystick.SetActive (true);
        
        if (Controller.GetGameType () != Constants.GameType.kGameTypeAdventures)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.Android)
            {
                StartCoroutine (HideMessagePanel ());
            }
            else
            {
                state = Constants.GameState.kGameStateStarted;
            }
            
            if (Controller.GetGameType () == Constants.GameType.kGameTypeBattles)
            {
                soundManager.PlayBattleStartSound ();
            }
        }
        
        miniMap.SetActive (true);
    
        //Reset the constraints
        player.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeRotation |
                                                        RigidbodyConstraints.FreezeRotationX |
                                                        RigidbodyConstraints.FreezeRotationZ;
        // The follow camera is switched on half a second after the player is set up.
        StartCoroutine (EnableComps ());
        
        StartCoroutine (player.SetupStartingSound ());
    }
    
    IEnumerator EnableComps ()
    {
        yield return new WaitForSeconds (0.5f);
        Camera.main.GetComponent<KTCamera> ().enabled = true;
    }
    
	// Update is called once per frame
	void Update () 
	{
        // Escape, which is also the Android back button, quits the application immediately.
        if (Input.GetKeyDown (KeyCode.Escape))
        {
            Application.Quit ();
        }
	}
    
    void OnDestroy ()
    {
        // Drops every pending Invoke on this object (ad countdown, label blinking, help removal)
        // so none of them fires after destruction.
        CancelInvoke ();
        if (sharedInstance != null)
        {
            Destroy (sharedInstance);
        }
    }
    
    /// <summary>
    /// Called when health runs out. Passing -1 stars ends the round without the adventure reward,
    /// which needs exactly 3.
    /// </summary>
    public void SliderEmpty ()
    {
        player.Die ();
        ShowGameOverItems (-1);
    }
    
    public void SliderLessThan20 (string text)
    {
        soundManager.PlayLowEnergySound ();
        // With 6 cycles of 0.5 s shown and 0.5 s hidden, the label flashes six times over about
        // six seconds.
        lowEnergyShowCount = 6;
        uiController.SetMessageText (text);
        ShowLowEnergyLabel ();
    }
    
    void HideMessageLabel ()
    {
        uiController.HideMessageText ();
        if (arrow.enabled)
        {
            arrow.gameObject.SetActive (false);
            arrow.enabled = false;
        }
    }
    
    void ShowLowEnergyLabel ()
    {
        uiController.ShowMessageText ();
        
        Invoke ("HideLowEnergyLabel", 0.5f);
    }

    /// <summary>
    /// Trace: the count goes 6→5 on the first hide, and so on until 0, when no new show is
    /// scheduled and the label stays hidden.
    /// </summary>
    void HideLowEnergyLabel ()
    {
        lowEnergyShowCount--;
        
        uiController.HideMessageText ();
        
        if (lowEnergyShowCount > 0)
        {
            Invoke ("ShowLowEnergyLabel", 0.5f);
        }
    }
    
    void BattleWon ()
    {
        ShowGameOverItems ();
    }
    
    /// <summary>
    /// The guard makes repeat calls (for example, death right after a win) do nothing. In
    /// adventures, only stars == 3 grants the bonus to both the round total and saved currency,
    /// unlocks the next adventure and stores 3 stars. Other modes rearrange the game-over buttons
    /// instead.
    /// </summary>
    void ShowGameOverItems (int stars = -1)
    {
        if (state != Constants.GameState.kGameStateEnded)
        {
            state = Constants.GameState.kGameStateEnded;
            
            enemyGenerator.StopGeneration ();
            
            if (Controller.GetGameType () == Constants.GameType.kGameTypeAdventures)
            {
                if (stars == 3)
                {
                    UpdateData (adventuresCompleteBonus);
                    Controller.UpdateCurrency (adventuresCompleteBonus);
                    Controller.UnlockAdventure (Controller.adventureNumber + 1);
                    Controller.SetAventureStars (Controller.adventureNumber, 3);
                    player.BecomeIdle (true);
                }
            }
            else
            {
                UpdateGameOverUI ();
            }
            
            int val = Controller.GetGamePlayCount ();
            // An interstitial is requested when the play count is even and above 1, for example on
            // games 2, 4 and 6.
            if (val % 2 == 0 && val > 1)
            {
                AdManager.ShowInterstial (false);
            }
            
            // Stops the pending low-energy and ad timers so none of them shows text over the
            // game-over screen.
            CancelInvoke ("ShowLowEnergyLabel");
            CancelInvoke ("HideLowEnergyLabel");
            CancelInvoke ("CheckForAds");

            uiController.HideMessageText ();
            uiController.ShowGameOverItems ();
            soundManager.PlayGameOverSound ();
        }
    }
    
    /// <summary>
    /// Hides remove-ads and moves restart and more-games up by 113 units. The move is relative to
    /// the current position, so every call shifts them by another 113.
    /// </summary>
    void UpdateGameOverUI ()
    {
        if (Controller.IsRemoveAdsPurchased () || 
             Application.platform == RuntimePlatform.Android)
        {
            removeAdsButtonRectTransform.gameObject.SetActive (false);
            moreGamesButtonRectTransform.anchoredPosition = new Vector2 (moreGamesButtonRectTransform.anchoredPosition.x, 
                                                                         moreGamesButtonRectTransform.anchoredPosition.y + 113);
            restartButtonRectTransform.anchoredPosition = new Vector2 (restartButtonRectTransform.anchoredPosition.x, 
                                                                         restartButtonRectTransform.anchoredPosition.y + 113);
            
        }
    }
    
    void LoadLevel (string levelName)
    {
        Resources.UnloadUnusedAssets ();
        // Time.timeScale is global and is 0 while paused, so it is reset before the scene loads.
        Time.timeScale = 1;
        SceneManager.LoadScene (levelName);
    }
    
    /// <summary>
    /// The later assignments override the earlier ones. A show count of 6 or less gives the
    /// mini-map tip with the arrow, and 7–12 gives the family tip. Above 12 the goal text is used:
    /// find the family first, then the bosses. If there is no goal left, the text stays empty and
    /// nothing is shown.
    /// </summary>
    IEnumerator HideMessagePanel ()
    {
        yield return new WaitForSeconds (4.5f); 
        
        state = Constants.GameState.kGameStateStarted;
        
        string text = string.Empty;
        
        if (Controller.AreAllMatesFound ())
        {
            if (!Controller.AreAllBossesDefeated () || !Controller.AreAllSuperBossesDefeated ())
            {
                text = "Defeat all the Bosses";
            }
        }
        if (!Controller.AreAllMatesFound ())
        {
            text = "Find all 4 Members of your Family";
        }
        
        if (Controller.GetInitialMessageShowCount () <= 6)
        {
            text = "Use the Mini Map\nM = Family Members\nB = Bosses";
            arrow.gameObject.SetActive (true);
            arrow.enabled = true;
        }
        else if (Controller.GetInitialMessageShowCount () <= 12)
        {
            text = "You must learn to use\nyour family to win the game";
        }
        
        if (!text.Equals (string.Empty))
        {
            uiController.SetMessageText (text);
            uiController.ShowMessageText ();
            // HideMessageLabel also hides the mini-map arrow if it was switched on above.
            Invoke ("HideMessageLabel", 5);
        }
    }
    
    void On_JoystickMoveStart (MovingJoystick move)
    {
        // Input counts only while the state is Started, so joystick events during pause, before
        // start or after the round ends are ignored.
        if (CanInteract && HasGameStarted)
        {
            Move (new Vector2 (move.joystickValue.x, move.joystickValue.y), move.joystickAxis.y);
            // Marks active steering; UsingControls exposes this flag to other code.
            isUsingControls = true;
        }
    }

    void On_JoystickMove(MovingJoystick move)
    {
        if (CanInteract && HasGameStarted)
        {
            Move(new Vector2(move.joystickValue.x, move.joystickValue.y), move.joystickAxis.y);
        }
    }

    void On_JoystickMoveEnd (MovingJoystick move)
    {
        if (CanInteract && HasGameStarted)
        {
            // Releasing the stick makes the player idle in place.
            player.Move(Vector2.zero, Constants.PlayerState.kPlayerIdle);
            isUsingControls = false;
        }
    }
    
    /// <summary>
    /// The vertical axis picks the gait: for example, 0.7 gives running, while 0.3 or a negative
    /// value gives walking.
    /// </summary>
    void Move (Vector2 movingVal, float yAxis)
    {
        Constants.PlayerState state = Constants.PlayerState.kPlayerWalking;
        if (yAxis >= 0.5)
        {
            state = Constants.PlayerState.kPlayerRunning;
        }

        player.Move(movingVal, state);
    }
    
    void CheckKeyboardControls ()
    {
    }
    
    public static GameController SharedController ()
    {
        return (sharedInstance);
    }

    public bool UsingControls
    {
        get
        {
            return (isUsingControls);
        }
    }
    
    public int GetEnemyTypeNumber (Constants.EnemyType type)
    {
        // Returns the underlying integer value of the enum.
        int number = (int)type;
        return (number);
    }
    
    public string GetEnemyTag (Constants.EnemyType type)
    {
        string tag = "Untagged";
        return (tag);
    }
    
    /// <summary>
    /// The value is added to the round total before the level check. For example, with prevLevel 4
    /// and a current level of 5, the level-up sound plays and "Level Up" blinks for 5 toggles.
    /// Progress is counted only when the value is above 0.
    /// </summary>
    public void UpdateData (int val,
                            Constants.EnemyType type = Constants.EnemyType.kEnemyNone, 
                            Constants.ExtraType extra = Constants.ExtraType.kExtraNone)
    {
        collectedCurrency += val;
        uiController.UpdateGameplayCurrencyText (collectedCurrency);
        int currentLevel = Controller.GetLevel ();
        uiController.UpdateGameplayLevel ();
        
        if (currentLevel > prevLevel)
        {
            prevLevel = currentLevel;
            soundManager.PlayLevelUpSound ();
            int time = 5;
            string txt = "Level Up";
            ShowAchNotification (txt, time);
        }
        
        if (val > 0)
        {
            if (Controller.GetGameType () == Constants.GameType.kGameTypeBattles)
            {
                UpdateBattleWonCount ();
            }
            else if (Controller.GetGameType () == Constants.GameType.kGameTypeAdventures)
            {
                UpdateAdventuresCount (type, extra);
            }
        }
    }
    
    public void ReduceEnemies (Enemy enemy)
    {
        enemyGenerator.ReduceEnemies (enemy);
    }
    
    public void PauseGame (bool isPaused)
    {
        if (isPaused)
        {
            state = Constants.GameState.kGameStatePaused;
            Time.timeScale = 0;
        }
        else
        {
            state = Constants.GameState.kGameStateStarted;
            Time.timeScale = 1;
        }
    }
    
    public void HomePressed ()
    {
        LoadLevel ("MenuScene");
    }
    
    public void RestartPressed ()
    {
        LoadLevel (SceneManager.GetActiveScene ().name);
    }
    
    public void ApplyPlayerDamage (int damageValue)
    {
        if (!player.IsInvincible)
            uiController.ReduceHealth (damageValue);
    }
    
    public void HealPlayer (float healVal)
    {
        uiController.HealPlayerHealth (healVal);
    }
    
    void UpdateBattleWonCount ()
    {
        battleWonCount++;
        // Exact equality, so the battle ends on the kill that reaches the count. Later kills are
        // ignored by the guard in ShowGameOverItems.
        if (battleWonCount == Controller.battleEnemyCount)
        {
            BattleWon ();
        }
    }
    
    /// <summary>
    /// Credits the first slot whose type matches and whose extra also matches, or any extra when
    /// the goal is kExtraCount. The break makes one kill count once even if a type is listed twice.
    /// </summary>
    void UpdateAdventuresCount (Constants.EnemyType type, 
                                Constants.ExtraType extra)
    {
        for (int i = 0; i < adventuresEnemyTypes.Length; i++)
        {
            if (adventuresEnemyTypes[i] == type)
            {
                if (extra == adventuresExtra || adventuresExtra == Constants.ExtraType.kExtraCount)
                {
                    RegisterAdventure (type, i);
                    break;
                }
            }
        }
    }
    
    /// <summary>
    /// Counts stop at 0, and the adventure ends when they sum to zero. For example, with [2, 1],
    /// three matching kills give [0, 0] and the game-over screen with 3 stars.
    /// </summary>
    void RegisterAdventure (Constants.EnemyType type, int index)
    {
        if (adventuresCompleteValues[index] > 0)
        {
            adventuresCompleteValues[index]--;
        }
        if (ShouldEndAdventure ())
        {
            ShowGameOverItems (3);
        }
    }
    
    bool ShouldEndAdventure ()
    {
        int val = 0;
        for (int i = 0; i < adventuresCompleteValues.Length; i++)
        {
            val += adventuresCompleteValues[i];
        }
        
        if (val == 0)
            return true;
        
        return false;
    }
    
    /// <summary>
    /// The first press, or a press while paused, resumes play. A press in any other state moves to
    /// the next adventure (capped at maxAdventures) and reloads the scene.
    /// </summary>
    public void AdventuresPlayClicked ()
    {
        if (!HasGameStarted || state == Constants.GameState.kGameStatePaused)
        {
            PauseGame (false);
        }
        else
        {
            if (Controller.adventureNumber < Controller.maxAdventures)
            {
                Controller.adventureNumber++;
            }
            RestartPressed ();
        }
    }
    
    public void PlayBackgroundSound (bool isDay)
    {
        soundManager.PlayBackgroundSound (isDay);
    }
    
    public void CallEnemyGenerator ()
    {
        // Uses the extra type, extra count and enemy parent stored in Start; outside adventures
        // these keep the values Start left them with.
        enemyGenerator.Init (adventuresExtra, extraCount, adventuresEnemyParent);
    }
    
    public void UpgradesPressed ()
    {
        // Sets this flag before returning to MenuScene.
        Controller.shouldSwitchToUpgrades = true;
        HomePressed ();
    }
    
    public void AskForHelp ()
    {
        Constants.HelpState state = player.CallFamilyMembers ();
        
        // Nothing is shown when the player is dead or the call returned kHelpNoEnemy. kHelpOn
        // shows the help message and any other result shows the no-family message.
        if (player.State != Constants.PlayerState.kPlayerDead &&
            state != Constants.HelpState.kHelpNoEnemy)
        {
            string helpText = "You don't have any Family yet";
            if (state == Constants.HelpState.kHelpOn)
            {
                helpText = "Help is on the Way";
            }
            soundManager.PlayCallSound ();
            uiController.SetHelpText (helpText);
            uiController.ShowHelpText ();
            // Cancelling before the new Invoke restarts the 2 s timer, so repeated presses keep
            // the text up.
            CancelInvoke ("RemoveHelpLabel");
            Invoke ("RemoveHelpLabel", 2);
        }
    }
    
    void RemoveHelpLabel ()
    {
        CancelInvoke ("RemoveHelpLabel");
        uiController.HideHelpText ();
    }
    
    public void ShowFamilyAlert ()
    {
        soundManager.PlayFamilySound ();
        ShowAchNotification ("You found a\nfamily member!!", 5);
    }
    
    public void ShowBossAlert ()
    {
        soundManager.PlayBossSound ();
        ShowAchNotification ("Boss Defeated", 5);
    }
    
    public void ShowSuperBossAlert ()
    {
        soundManager.PlayBossSound ();
        ShowAchNotification ("Super Boss Defeated", 5);
    }
    
    public void ShowEnemyClanAlert ()
    {
        soundManager.PlayBossSound ();
        ShowAchNotification ("Enemy Clan Defeated", 5);
    }
    
    public void ShowGameWonAlert ()
    {
        // After a 1 s delay, the win message blinks for 40 toggles of 0.25 s, about 10 seconds.
        Invoke ("ShowGameWon", 1);
    }

    void ShowGameWon ()
    {
        soundManager.PlayGameWonSound ();
        ShowAchNotification ("You Won The Game!!!!", 40);
    }
    
    /// <summary>
    /// Alternates the message every 0.25 s until the counter runs out. Trace for 5: hide(4),
    /// show(3), hide(2), show(1), hide(0), then stop. That takes 1.25 s and always ends hidden.
    /// </summary>
    IEnumerator ShowLabel (bool show)
    {
        yield return new WaitForSeconds (0.25f);
        
        if (show)
        {
            uiController.ShowMessageText ();
        }
        else
        {
            uiController.HideMessageText ();
        }
        
        achLabelShowCount--;
        if (achLabelShowCount <= 0)
        {
            achLabelShowCount = 0;
            uiController.HideMessageText ();
        }
        else
        {
            CallLabelAgain (!show);
        }
    }
    
    void CallLabelAgain (bool show)
    {
        StartCoroutine (ShowLabel (show));
    }
    
    /// <summary>
    /// Same alternating pattern as ShowLabel, but for the help text and its own counter.
    /// </summary>
    IEnumerator ShowHelpLabel (bool show)
    {
        yield return new WaitForSeconds (0.25f);
        
        if (show)
        {
            uiController.ShowHelpText ();
        }
        else
        {
            uiController.HideHelpText ();
        }
        
        helpLabelShowCount--;
        if (helpLabelShowCount <= 0)
        {
            helpLabelShowCount = 0;
            uiController.HideHelpText ();
        }
        else
        {
            CallHelpLabelAgain (!show);
        }
    }
    
    void CallHelpLabelAgain (bool show)
    {
        StartCoroutine (ShowHelpLabel (show));
    }
    
    /// <summary>
    /// Uses the message text, which is shared with the low-energy and tip messages, and starts the
    /// blinking by hiding it first.
    /// </summary>
    void ShowAchNotification (string text, int val = 5)
    {
        achLabelShowCount = val;
        uiController.SetMessageText (text);
        uiController.ShowMessageText ();
        StartCoroutine (ShowLabel (false));
    }
    
    /// <summary>
    /// Help-text counterpart of ShowAchNotification, driven by helpLabelShowCount.
    /// </summary>
    void ShowTaskNotification (string text, int val = 5)
    {
        helpLabelShowCount = val;
        
        uiController.SetHelpText (text);
        uiController.ShowHelpText ();
        StartCoroutine (ShowHelpLabel (false));
    }
    
    /// <summary>
    /// Starts a five-second visible countdown only when an interstitial is ready; otherwise this
    /// timer tick does nothing.
    /// </summary>
    void CheckForAds ()
    {
        if (AdManager.IsInterstitialAvailable ())
        {
            adShowCounter = 5;
            ShowAdLabel ();
        }
    }
    
    void CheckForMateAttack ()
    {
        canAttackMate = true;
    }
    
    void ShowAdLabel ()
    {
        uiController.SetAdText ("Ad will be shown in\n" + adShowCounter + " seconds");
        uiController.ShowAdText ();
        Invoke ("DecreaseCounter", 1);
    }
    
    /// <summary>
    /// The label reads 5, 4, 3, 2, 1 at one-second steps. When the count reaches 0, the
    /// interstitial is requested with the during-gameplay flag set and the label is hidden.
    /// </summary>
    void DecreaseCounter ()
    {
        adShowCounter--;
        if (adShowCounter > 0)
        {
            ShowAdLabel ();
        }
        else
        {
            AdManager.duringGamePlay = true;
            AdManager.ShowInterstial (false);
            uiController.HideAdText ();
        }
    }
    
    public void RefillEnergy ()
    {
        uiController.RefillHealth ();
        soundManager.PlayHealthRechargeSound ();
    }
    
    public void ResetJoystick ()
    {
        // Looks up the joystick component on the stored joystick object each time and resets its
        // touch index.
        EasyJoystick joystick = this.joystick.GetComponent<EasyJoystick> ();
        joystick.ResetTouchIndex ();
    }
    
    public void ShowTaskText (string text)
    {
        ShowTaskNotification (text);
    }
    
    public void ShowMateAttackText ()
    {
        ShowAchNotification ("Your Mate Is Under Attack\nreturn home");
    }
    
    public void ShowMessage (string text)
    {
        ShowAchNotification (text);
    }
    
    public void StopSaveTimer ()
    {
    }
    
    public void StartFly ()
    {
        player.StartHighFly ();
    }
    
    public void EndFly ()
    {
        player.EndHighFly ();
    }
    
    /// <summary>
    /// Stops the running sound, swaps the game UI for the menu and freezes time. If the map was
    /// open, the full map is shown too.
    /// </summary>
    public void MenuPressed ()
    {
        player.StopRunningSound ();
        menuUI.SetActive (true);
        gameUI.SetActive (false);
        PauseGame (true);
        if (ShowingMap)
        {
            fullMiniMap.SetActive (true);
        }
    }
    
    public void RefillEverything ()
    {
        RefillEnergy ();
        uiController.RefillWater ();
        uiController.RefillStamina ();
    }
    
    public void ShowTipText (string text, float delay = 5)
    {
        uiController.SetMessageText (text);
        uiController.ShowMessageText ();
        // Hidden after the delay by HideMessageLabel, which also removes the mini-map arrow if it
        // is active.
        Invoke ("HideMessageLabel", delay);
    }
    
    public void ChangeQuality (bool reScaleUI)
    {
        // Soft shadows are used only on high quality and never on Android.
        if (Controller.GetQuality () != Constants.Quality.kQualityHigh ||
            Application.platform == RuntimePlatform.Android)
        {
            shadowsLight.shadows = LightShadows.None;
        }
        else
        {
            shadowsLight.shadows = LightShadows.Soft;
        }
        
        if (Application.platform == RuntimePlatform.Android && reScaleUI)
        {
            float scaleVal = 1.0f;
            switch (Controller.GetQuality ())
            {
                case Constants.Quality.kQualityHigh:
                {
                    scaleVal = 1.0f;
                }
                    break;
                case Constants.Quality.kQualityMedium:
                {
                    scaleVal = 0.75f;
                }
                    break;
                case Constants.Quality.kQualityLow:
                {
                    scaleVal = 0.5f;
                }
                    break;
            }
        }
    }
    
    public void ShowEditScreen ()
    {
        defaultUI.SetActive (false);
        editUI.SetActive (true);
        miniMap.SetActive (false);
    }
    
    /// <summary>
    /// Restores the normal UI and mini-map, then refreshes the player material so edits made on the
    /// edit screen appear.
    /// </summary>
    public void HideEditScreen ()
    {
        defaultUI.SetActive (true);
        editUI.SetActive (false);
        miniMap.SetActive (true);
        player.UpdateMaterial ();
    }
    
    public bool CanInteract
    {
        get
        {
            // Only the Started state allows input; NotStarted, Paused and Ended all return false.
            if (state == Constants.GameState.kGameStateStarted)
            {
                return (true);
            }
            return (false);
        }
    }
    
    /// <summary>
    /// Set by CheckForMateAttack and open to outside code through the setter.
    /// </summary>
    public bool CanAttackMate
    {
        get
        {
            return (canAttackMate);
        }
        set
        {
            canAttackMate = value;
        }
    }
    
    public bool HasGameStarted
    {
        get
        {
            // Any state other than NotStarted counts as started, including Paused and Ended.
            if (state == Constants.GameState.kGameStateNotStarted)
            {
                return (false);
            }
            return (true);
        }
    }
    
    /// <summary>
    /// Set by outside code; MenuPressed reads it to keep the full map visible.
    /// </summary>
    public bool ShowingMap
    {
        get
        {
            return (isShowingMap);
        }
        
        set
        {
            isShowingMap = value;
        }
    }
}
