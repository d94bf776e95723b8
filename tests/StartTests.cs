/*
 * Drives the game end to end through host commands and checks both live scene state and values
 * saved to the preferences file. The constructor gives each test a fresh preferences file, resets
 * the host, clears the player's start flag, seeds Random, sets the platform to Android and
 * installs the scenes once per process. Console output is collected in log so tests can search it,
 * and Dispose puts the console back. Tests run one at a time because they share static state such
 * as Controller, Input, Application, PlayerPrefs and the active scene. Most tests start with Play
 * and then issue command lines through Do, each split on spaces for Program.Command.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game's jobs, run from the start example's scenes and commands.</summary>
public class StartTests : IDisposable
{
    /// <summary>
    /// Static because xUnit builds a new instance for every test, while Scenes.Install must run
    /// only once per test process.
    /// </summary>
    static bool installed;
    /// <summary>
    /// Collects everything written to Console during a test; the purchase and share tests search it
    /// for their messages.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    /// <summary>
    /// Kept so Dispose can restore the real console output after the test.
    /// </summary>
    readonly TextWriter console = Console.Out;

    public StartTests()
    {
        // A file name with a new GUID for each test, so values one test saves are never read by
        // another.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
        // Reads from the new path, so Controller starts from this test's own file and not from an
        // earlier one.
        PlayerPrefs.Load();
        Host.Reset();
        // Goes by the private field's name through reflection; if that field is renamed, GetField
        // returns null and SetValue throws a NullReferenceException in every test.
        typeof(Controller).GetField("isInitialized", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false); // a fresh start of the player
        // A fixed seed, so the random draws the game makes repeat from run to run.
        UnityEngine.Random.InitState(7);
        // Application.platform is static, and some tests switch it with the platform command;
        // setting it here keeps that switch from reaching the next test.
        Application.platform = RuntimePlatform.Android;
        if (!installed) Scenes.Install();
        installed = true;
        // Redirected last, so output from installing the scenes still goes to the real console.
        Console.SetOut(log);
    }

    public void Dispose() => Console.SetOut(console);

    /// <summary>
    /// Each line is split on single spaces, so no argument can hold a space: "click
    /// MatButtonPressed 2" becomes the three words click, MatButtonPressed and 2.
    /// </summary>
    static void Do(params string[] lines)
    {
        foreach (var line in lines) Program.Command(line.Split(' '));
    }

    /// <summary>
    /// Seconds to run after resuming. Tests that only walk the player through the level pass 1, and
    /// the rest keep 8.
    /// </summary>
    static void Play(float seconds = 8)
    {
        SceneManager.LoadScene("Splash");
        Do("run 2", "click ResumeClicked", "run " + seconds); // the menu pauses the game half a second in; the camera then turns in and enemies come about 6 s on
    }

    /// <summary>
    /// Reads the value of the UI Slider on the same object as the KTSlider.
    /// </summary>
    static float Value(KTSlider slider) => slider.GetComponent<UnityEngine.UI.Slider>().value;

    /// <summary>
    /// Moves the object straight to that spot at height 0. Triggers only respond once the next run
    /// command steps the frames.
    /// </summary>
    static void Put(Component who, float x, float z) => who.transform.position = new Vector3(x, 0, z);

    /// <summary>
    /// Gives null when no popup is showing, so a StartsWith check on it fails instead of matching
    /// stale text.
    /// </summary>
    static string PopupText()
    {
        var popup = Scenes.Find<Popup>();
        return popup.IsPopupActive() ? popup.messageLabel.text : null;
    }

    [Fact]
    public void SplashLoadsGamePlaySceneAfterOneSecondWithTheLevelSetUp()
    {
        SceneManager.LoadScene("Splash");
        // 0.9 s still shows the splash and 1.1 s in total shows the game scene, which brackets the
        // one second switch.
        Host.Run(0.9f);
        Assert.Equal("Splash", SceneManager.GetActiveScene().name);
        Host.Run(0.2f);
        Assert.Equal("GamePlayScene", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Controller.GetLevel());
        Assert.Equal(250, Controller.GetStrength());
        Assert.True(GameController.SharedController().HasGameStarted || Scenes.Find<KTPlayer>() != null);
    }

    [Fact]
    public void UpgradeIsRefusedWhenCurrencyIsShortAndBoughtWhenItIsNot()
    {
        Play();
        Do("click UpgradeStrength");
        Assert.Equal(250, Controller.GetStrength());
        Assert.StartsWith("Not enough Adventure", PopupText());
        Do("click OkButtonClicked");

        // Currency is set to exactly the price, so a successful purchase must leave 0. The next
        // price is then checked to be double: 100 would become 200.
        int price = Controller.GetStrengthUpgradePrice();
        Controller.UpdateCurrency(price);
        Do("click UpgradeStrength");
        Assert.True(Controller.GetStrength() > 250);
        Assert.Equal(0, Controller.GetCurrency());
        Assert.Equal(price * 2, Controller.GetStrengthUpgradePrice());
    }

    [Fact]
    public void AKilledEnemyIsCountedAndSavedAcrossARestart()
    {
        Play();
        var player = Scenes.Find<KTPlayer>();
        var enemies = Scenes.Find<EnemyGenerator>().enemyPool.GetComponentsInChildren<Enemy>();
        Assert.NotEmpty(enemies);
        // Every enemy is put one unit in front of the player so the two attacks can reach them.
        foreach (var enemy in enemies) enemy.transform.position = player.transform.position + Vector3.forward;
        Do("run 0.1", "click AttackClicked", "run 1", "click AttackClicked", "run 1");

        int dead = enemies.Count(e => e.State == Constants.EnemyState.kEnemyDead);
        Assert.True(dead > 0);
        // Assumes every enemy pays the rewardValue of the first one: 3 dead at 10 each would give
        // 30.
        Assert.Equal(dead * enemies[0].rewardValue, Controller.GetCurrency());
        Assert.Equal(dead, Controller.GetTotalKills());

        // Host.Reset leaves PlayerPrefs.path unchanged, so Load reads the same file back. Equal
        // values prove the kills and currency were written to it.
        Host.Reset();
        PlayerPrefs.Load();
        Assert.Equal(dead * enemies[0].rewardValue, Controller.GetCurrency());
        Assert.Equal(dead, Controller.GetTotalKills());
    }

    [Fact]
    public void APowerIsBoughtWithCurrencyAndUsed()
    {
        Play();
        // Gives exactly the power's price, so buying it must leave 0 currency.
        Controller.UpdateCurrency(Controller.invincibilityPrice);
        Do("click InvincibilityMenuPressed");
        Assert.Equal(1, Controller.GetInvincibilities());
        Assert.Equal(0, Controller.GetCurrency());
        Do("click InvincibilityPressed");
        Assert.Equal(0, Controller.GetInvincibilities());
        Assert.True(Scenes.Find<KTPlayer>().IsInvincible);

        var enemies = Scenes.Find<EnemyGenerator>().enemyPool.GetComponentsInChildren<Enemy>();
        // Health is summed over all enemies, so harm to any of them lowers the total.
        int before = enemies.Sum(e => e.energyBar.valueCurrent);
        Do("click FireballPressed", "run 3"); // it lands, bounces, explodes and harms the enemies about
        Assert.True(enemies.Sum(e => e.energyBar.valueCurrent) < before);
    }

    [Fact]
    public void APlayerLeftAmongEnemiesDiesTheGameEndsAndRestartReloadsTheScene()
    {
        Play();
        var ui = Scenes.Find<UIController>();
        Assert.False(ui.gameOverItems.activeSelf);
        // Sixty seconds with no input leaves the player among the enemies until it dies.
        Do("run 60");
        Assert.Equal(Constants.PlayerState.kPlayerDead, Scenes.Find<KTPlayer>().State);
        Assert.Equal(0, ui.healthSlider.GetComponent<UnityEngine.UI.Slider>().value);
        Assert.True(ui.gameOverItems.activeSelf);
        var camera = Camera.main.transform;
        var ragdoll = new GameObject("Ragdoll").transform;
        // Measured before SetupForRagdoll, so the camera must keep this same offset after the
        // ragdoll moves to (3, 0, 4).
        Vector3 offset = camera.position - ragdoll.position;
        camera.GetComponent<KTCamera>().SetupForRagdoll(ragdoll);
        ragdoll.position = new Vector3(3, 0, 4);
        Do("run 0.1");
        Assert.Equal(ragdoll.position + offset, camera.position); // the camera follows the ragdoll
        Do("click RestartClicked", "run 1");
        // A Unity object tests as false once destroyed, so this proves the restart reloaded the
        // scene and dropped the old UIController.
        Assert.False(ui);
        Assert.Equal(250, Scenes.Find<UIController>().healthSlider.GetComponent<UnityEngine.UI.Slider>().value);
        Assert.False(Scenes.Find<UIController>().gameOverItems.activeSelf);
        Do("click PauseClicked", "click RestartClicked", "run 3"); // a restart from the paused game runs again
        Assert.True(GameController.SharedController().HasGameStarted);
    }

    /// <summary>
    /// Music 0.25 and sfx 0.5 are saved by PersistSoundValues, and the quality toggle is set to
    /// low. Reloading the file afterwards proves all three were written, compared to three
    /// decimals.
    /// </summary>
    [Fact]
    public void VolumeAndQualityArePersisted()
    {
        Play();
        Do("slider musicSlider 0.25", "slider sfxSlider 0.5", "click PersistSoundValues", "toggle lowToggle");
        PlayerPrefs.Load();
        Assert.Equal(0.25f, Controller.GetMusicValue(), 3);
        Assert.Equal(0.5f, Controller.GetSFXValue(), 3);
        Assert.Equal(Constants.Quality.kQualityLow, Controller.GetQuality());
    }

    [Fact]
    public void PurchasesAnswerUnpaidAndRestoreFails()
    {
        Play();
        // The iPhone platform sends both the purchase and the restore down their store path. The
        // test expects both to fail in the log and grant nothing.
        Do("platform IPhonePlayer", "click PurchaseInApp1", "click RemoveAdsPressed", "click RestorePurchasesPressed");
        Assert.Contains("purchase failed", log.ToString());
        Assert.Contains("restore failed", log.ToString());
        Assert.False(Controller.IsRemoveAdsPurchased());
        Assert.Equal(0, Controller.GetCurrency());
    }

    /// <summary>
    /// With no video available, the popup must show and pay nothing. After dismissing it, an attack
    /// must still start, so the game has not stayed blocked.
    /// </summary>
    [Fact]
    public void NoRewardedVideoIsShownAndTheGameGoesOn()
    {
        Play();
        Do("click ShowRewardedVideo");
        Assert.StartsWith("No Video Available", PopupText());
        Assert.Equal(0, Controller.GetCurrency());
        Do("click OkButtonClicked", "click AttackClicked");
        Assert.Equal(Constants.PlayerState.kPlayerAttacking, Scenes.Find<KTPlayer>().State);
    }

    /// <summary>
    /// Only the log line is checked, since sharing in this run just writes its text to the console.
    /// </summary>
    [Fact]
    public void ShareLogsTheShareText()
    {
        Play();
        Do("click SharePressed");
        Assert.Contains("Share: ", log.ToString());
    }

    [Fact]
    public void RatingOpensTheStorePageForTheDevicesSystemVersion()
    {
        Play();
        SystemInfo.operatingSystem = "iPhone OS 10.3.1";
        Do("platform IPhonePlayer", "click GoToRate");
        Assert.StartsWith("itms-apps://itunes.apple.com/app/id", Application.openedURL); // 10, not 1: the store page of iOS 7 and later
    }

    [Fact]
    public void InAdventuresPlayStartsTheCurrentAdventureOnceTheMenuHasPausedTheGame()
    {
        Controller.SetGameType(Constants.GameType.kGameTypeAdventures);
        // The game type is set back in finally, so it is restored even when an assert fails.
        try
        {
            SceneManager.LoadScene("Splash");
            Do("run 2");
            int adventure = Controller.adventureNumber;
            Do("click AdventuresPlayClicked");
            Assert.Equal(adventure, Controller.adventureNumber);
            Assert.True(GameController.SharedController().CanInteract);
            Assert.Equal(1, Time.timeScale);
        }
        finally { Controller.SetGameType(Constants.GameType.kGameTypeNormal); }
    }

    [Fact]
    public void AnEggHatchesAfterItsMinutesFromTheLayTime()
    {
        Controller.SetEggLayTime(1);
        Assert.Equal(Controller.GetEggLayTime(1) + Controller.egg1HatchTimeInMinutes * 60, Controller.GetEggHatchTime(1));
        // Lay time is set 100 s before now. The hatch time must be that plus the egg's minutes
        // times 60, and the window of -2 to 0 allows for the clock moving between the calls. At
        // now 1000 with 10 minutes, hatch is 900 + 600 = 1500.
        Controller.SetEggLayTime(4, -100);
        Assert.InRange(Controller.GetEggHatchTime(4) - (Controller.GetCurrentTime() - 100 + Controller.egg4HatchTimeInMinutes * 60), -2, 0);
    }

    /// <summary>
    /// Write then reload, so the value comes back from the file. A key never written reads as 0.
    /// </summary>
    [Fact]
    public void KTPlayerPrefsReadsBackAfterReloadAndAMissingKeyIsZero()
    {
        KTPlayerPrefs.SetInt("currency", 250);
        PlayerPrefs.Load();
        Assert.Equal(250, KTPlayerPrefs.GetInt("currency"));
        Assert.Equal(0, KTPlayerPrefs.GetInt("never set"));
    }

    [Fact]
    public void AnEnemyDiesOnceItsHealthIsGoneAndPaysOnce()
    {
        Play();
        var enemy = Scenes.Find<EnemyGenerator>().enemyPool.GetComponentsInChildren<Enemy>().First(e => e.State != Constants.EnemyState.kEnemyFree);
        // maxHealth - 1 leaves one point, so the hit is not fatal. The next single point kills and
        // returns true.
        Assert.False(enemy.ApplyDamage(enemy.maxHealth - 1));
        Assert.False(enemy.IsHealthZero);
        Assert.True(enemy.ApplyDamage(1));
        Assert.Equal(Constants.EnemyState.kEnemyDead, enemy.State);
        // A hit on a dead enemy returns false and pays nothing more, so currency stays at one
        // reward.
        Assert.False(enemy.ApplyDamage(1));
        Assert.Equal(enemy.rewardValue, Controller.GetCurrency());
    }

    [Fact]
    public void AnEggHatchesInTheFamilyPanelWhenItsTimeRunsOutAndTheNextEggIsLaid()
    {
        Controller.UnlockFamilyMember(1);
        // Lay time is now + 3 - minutes × 60, so the hatch time works out to now + 3 s.
        Controller.SetEggLayTime(1, 3 - Controller.egg1HatchTimeInMinutes * 60); // due in 3 s of the wall clock, counted down in frames once shown
        SceneManager.LoadScene("MenuScene");
        Do("run 1", "click ShowMyClan", "click CheckForVisibleMembers", "run 1");
        Assert.False(Controller.GetEggHatched(1));
        // Two seconds have run since the panel opened, and 2.5 more takes the total past the three
        // seconds, so the egg must hatch by now.
        Do("run 2.5");
        Assert.True(Controller.GetEggHatched(1));
        // Hatching lays egg 2 at once, so its lay time falls within the last 2 s and it has not
        // hatched.
        Assert.InRange(Controller.GetEggLayTime(2), Controller.GetCurrentTime() - 2, Controller.GetCurrentTime());
        Assert.False(Controller.GetEggHatched(2));
    }

    [Fact]
    public void TheChosenAvatarMaterialIsSavedAndWornAfterEditing()
    {
        Play();
        Do("click EditPressed");
        var edit = GameController.SharedController().editUI.GetComponent<EditPanel>();
        bool done = false;
        // Plays the avatar clip in a coroutine. The callback sets done, so the test can time the
        // one second clip against 0.5 s and 1.5 s of run time.
        edit.StartCoroutine(edit.avatarAnimation.Play(edit.avatarAnimName, true, () => done = true));
        Do("run 0.5");
        Assert.False(done);
        Do("run 1");
        Assert.True(done); // the one second clip has played in scaled time

        // Picks material 2 and leaves the editor. Index 2 must be saved and its wings material
        // must sit in slot 1 of the player's renderer.
        Do("click MatButtonPressed 2", "click EditBackPressed");
        Assert.Equal(2, Controller.GetAvatarMatIndex());
        Assert.Same(edit.mats[2].wingsMat, Scenes.Find<KTPlayer>().myRenderer.mainRenderer.materials[1]);
    }

    [Fact]
    public void TheBookLogAndTaskAreTakenWhenThePlayerWalksIntoThemAndSaved()
    {
        Play();
        var player = Scenes.Find<KTPlayer>();
        // Three spots, each held for 0.2 s, walk the player into the book, the log and the task in
        // turn.
        foreach (var place in new[] { new Vector3(0, 0, 3), new Vector3(3, 0, 0), new Vector3(-3, 0, 0) })
        {
            player.transform.position = place;
            Do("run 0.2");
        }
        Assert.True(Controller.IsBookPicked(Constants.BookType.kBookNature));
        Assert.False(Scenes.Find<Book>("Book").gameObject.activeSelf);
        Assert.True(Controller.IsLogTouched(Constants.LogOwner.kOwnerPlayer, 1, -1));
        Assert.True(Controller.IsTaskCompleted(1));
        // The three pickups together must bring currency from 0 to 1100.
        Assert.Equal(100 + 1000, Controller.GetCurrency());
    }

    [Fact]
    public void WalkingIntoAFamilyMemberFindsItLaysItsEggAndItComesWhenCalledFarFromTheStart()
    {
        Play();
        var player = Scenes.Find<KTPlayer>();
        player.transform.position = player.familyMembers[0].transform.position;
        Do("run 0.2");
        Assert.True(Controller.IsFamilyMemberUnlocked(1));
        Assert.False(Controller.IsFamilyMemberUnlocked(2));
        Assert.InRange(Controller.GetEggLayTime(1), Controller.GetCurrentTime() - 2, Controller.GetCurrentTime());
        // A joystick push of (0, -20) for 4 s, then release and 2 s to settle. The player must end
        // 15 to 40 units from the origin.
        Do("joystick 0 -20", "run 4", "release", "run 2"); // walks away and comes to rest; the camera follows, so the enemies about the player are in view
        Assert.InRange(Vector3.Distance(player.transform.position, Vector3.zero), 15, 40);
        // Precision 0 rounds to whole numbers, so any speed under 0.5 passes as at rest.
        Assert.Equal(0, player.GetComponent<Rigidbody>().velocity.magnitude, 0);
        Do("click CallClicked");
        Assert.True(player.familyMembers[0].IsHelping);
        Assert.False(player.familyMembers[1].IsHelping);
    }

    [Fact]
    public void TheCameraTurnsOverThePlayerAndBackAndFlyingLiftsThePlayerUntilItIsReleased()
    {
        Play();
        var player = Scenes.Find<KTPlayer>();
        Do("click CameraClicked", "run 5");
        // After the first camera click and 5 s, the camera sits straight above the player at a
        // height of 30.
        Assert.Equal(player.transform.position + new Vector3(0, 30, 0), Camera.main.transform.position);
        Do("click CameraClicked", "run 5");
        // A second click brings it back to the player's local point (0, 40, -100), so the offset
        // turns with the player.
        Assert.Equal(player.transform.TransformPoint(new Vector3(0, 40, -100)), Camera.main.transform.position);

        // Fly is held for 5 s while moving forward, and the player must be lifted to a height of
        // 35 to 45.
        Do("joystick 0 20", "run 0.5", "click FlyPressed", "run 5");
        Assert.InRange(player.transform.position.y, 35, 45);
        // After letting go and 15 s, the player must be back within 0.1 of the ground. Precision 1
        // accepts a speed under 0.05.
        Do("click FlyReleased", "release", "run 15");
        Assert.InRange(player.transform.position.y, 0, 0.1f);
        Assert.Equal(0, player.GetComponent<Rigidbody>().velocity.magnitude, 1);
    }

    [Fact]
    public void KillingTheBossRecordsItShowsItsTaskAndLaterTheEnemyClan()
    {
        Play();
        var boss = Scenes.Find<EnemyBoss>("Boss").GetComponent<Enemy>();
        Scenes.Find<KTPlayer>().transform.position = boss.transform.position + new Vector3(0, 0, 3); // into the boss's trigger: it comes to fight
        Do("run 0.5");
        // At most 8 rounds of attack and one second of running, stopping as soon as the boss is
        // dead.
        for (int i = 0; i < 8 && boss.State != Constants.EnemyState.kEnemyDead; i++) Do("click AttackClicked", "run 1");
        Assert.True(Controller.IsBossKilled(Constants.EnemyBossType.kBossHorse));
        Assert.True(Scenes.Find<Task>("Boss Task").gameObject.activeSelf);
        Assert.False(Scenes.Find<EnemyClanBoss>("Enemy Clan Boss").gameObject.activeInHierarchy);
        // Another 31 s must pass before the enemy clan boss shows.
        Do("run 31");
        Assert.True(Scenes.Find<EnemyClanBoss>("Enemy Clan Boss").gameObject.activeInHierarchy);
        var colours = Scenes.Find<EnemyClanMatIndex>(); // in its clan's colours
        Assert.Same(GameController.SharedController().editUI.GetComponent<EditPanel>().mats[colours.matIndex].bodyMat, colours.myRenderer.mainRenderer.materials[0]);
    }

    [Fact]
    public void WaterShowsTheDrinkButtonDrinkingFillsItAndTheMushroomRefillsEverything()
    {
        Play(1);
        var ui = Scenes.Find<UIController>();
        var player = Scenes.Find<KTPlayer>();
        // z 11 is water, where the drink button appears. z 0, used below, is away from it.
        Put(player, 0, 11);
        Do("run 0.2");
        Assert.True(ui.drinkButton.gameObject.activeSelf);
        float water = Value(ui.waterSlider);
        Do("click DrinkButtonPressed", "run 2");
        // One drink must add 0.1 to the water slider, within 0.01 either way.
        Assert.InRange(Value(ui.waterSlider), water + 0.09f, water + 0.11f);
        Assert.NotEqual(0, Scenes.Find<ScrollingUVs_Layers>().GetComponent<Renderer>().sharedMaterial.mainTextureOffset.x);
        Put(player, 0, 0);
        Do("run 0.2");
        Assert.False(ui.drinkButton.gameObject.activeSelf);

        // Health is lowered by 100 and water by 0.5 first, so the mushroom at z 17 has to refill
        // both, to 250 and to 1.
        ui.healthSlider.DecrementSliderValue(100);
        ui.waterSlider.DecrementSliderValue(0.5f);
        Put(player, 0, 17);
        Do("run 0.2");
        Assert.False(Scenes.Find<BoxCollider>("Mushroom").gameObject.activeSelf);
        Assert.Equal(250, Value(ui.healthSlider));
        Assert.Equal(1, Value(ui.waterSlider), 2);
    }

    [Fact]
    public void StandingInFireAndASpecialEnemysEffectWoundThePlayer()
    {
        Play(1);
        var ui = Scenes.Find<UIController>();
        var player = Scenes.Find<KTPlayer>();
        Put(player, 0, 15);
        Do("run 0.1");
        Put(player, 0, 0);
        Do("run 0.1");
        float health = Value(ui.healthSlider);
        // 5 per step over about 0.1 s allows 4 to 7 steps: 250 - 35 = 215 up to 250 - 20 = 230.
        Assert.InRange(health, 250 - 5 * 7, 250 - 5 * 4); // 5 each physics step inside

        Put(player, 0, 33); // into the special enemy's area: its effect comes every 2 s
        Do("run 2");
        // After 2 s the effect has not landed yet. By 3 s exactly one effect has taken 10 health.
        Assert.Equal(health, Value(ui.healthSlider));
        Do("run 1");
        Assert.Equal(health - 10, Value(ui.healthSlider));
        Assert.Equal(Constants.PlayerState.kPlayerTakingDamage, player.State);
        Put(player, 0, 0);
        Do("run 0.1");
        // Leaving the area must cancel the repeating PerformSpecialEffect call.
        Assert.False(Scenes.Find<SpecialEffectEnemy>().IsInvoking("PerformSpecialEffect"));
    }

    [Fact]
    public void TheCaveTurnsItsFogOnAndOffAndTheWiseCatTellsItsTipsInTurn()
    {
        Play(1);
        var player = Scenes.Find<KTPlayer>();
        var fog = Scenes.Find<CaveArea>().innerFogEffects;
        Assert.DoesNotContain(fog, f => f.activeSelf);
        Put(player, 0, 23);
        Do("run 0.1");
        // z 23 is the cave. The first entry turns every fog object on.
        Assert.All(fog, f => Assert.True(f.activeSelf));
        Put(player, 0, 0);
        Do("run 0.1");
        Put(player, 0, 23);
        Do("run 0.1");
        // Leaving and entering again turns them all off, so each entry toggles the fog.
        Assert.DoesNotContain(fog, f => f.activeSelf);

        var message = Scenes.Find<UIController>().msgText;
        var tips = Scenes.Find<WiseObject>().tips;
        // z 28 is the wise cat, whose first visit shows tip 0.
        Put(player, 0, 28);
        Do("run 0.1");
        Assert.Equal(tips[0], message.text);
        // The message is hidden again 5 s later.
        Do("run 5");
        Assert.False(message.gameObject.activeSelf);
        Put(player, 0, 0);
        Do("run 0.1");
        Put(player, 0, 28);
        Do("run 0.1");
        // A second visit shows the next tip, tip 1.
        Assert.Equal(tips[1], message.text);
        Assert.True(message.gameObject.activeSelf);
    }

    [Fact]
    public void AMemberTurnsAsideAtTheTrunkThePlayerBumpsItAndWakesTheCrateWhoseFragmentsGoOutOfView()
    {
        Play(1);
        var player = Scenes.Find<KTPlayer>();
        var member = player.familyMembers[1];
        // Reads the member's private state field by reflection; a renamed field makes GetField
        // return null.
        var state = typeof(FamilyMember).GetField("state", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        Put(player, 0, 6); // finds member 2, which runs home past the trunk
        bool turned = false;
        // Polls the state once per frame for 90 frames. OR-ing the result keeps a change of
        // direction that lasts only a frame or two.
        for (int i = 0; i < 90; i++, Host.Frame()) turned |= (Constants.FamilyMemberState)state.GetValue(member) == Constants.FamilyMemberState.kFamilyMemberChangingDirection;
        Assert.True(turned);
        var trunk = Scenes.Find<Trunk>();
        Put(player, -1.65f, -3);
        Do("run 0.1");
        Assert.True(trunk.GetComponent<AudioSource>().isPlaying);

        var crate = Scenes.Find<WakeOnTouch>();
        var fragments = crate.GetComponentsInChildren<BreakableFragment>();
        Assert.True(crate.GetComponent<Rigidbody>().isKinematic);
        Put(player, 0, 37.45f);
        Do("run 0.5");
        Assert.False(crate.GetComponent<Rigidbody>().isKinematic);
        Assert.True(crate.transform.position.z > 38.5f);
        // A Unity object tests as true while it exists, so the fragments must survive as long as
        // they are in view.
        Assert.All(fragments, f => Assert.True(f));
        Put(player, 0, 100); // the camera looks away from the fragments and is far from the crate
        Do("run 0.1");
        // With the player moved to z 100, every fragment must be destroyed.
        Assert.All(fragments, f => Assert.False(f));
        Assert.True(trunk.GetComponent<Rigidbody>().isKinematic); // out of view
        Do("run 16");
        // Sixteen seconds on, the crate must be back at its start (0, 0, 38).
        Assert.Equal(new Vector3(0, 0, 38), crate.transform.position);
    }

    [Fact]
    public void AnEnemyRunningIntoTheWorldsEdgeDies()
    {
        Play();
        var enemy = Scenes.Find<EnemyGenerator>().enemyPool.GetComponentsInChildren<Enemy>().First(e => e.State != Constants.EnemyState.kEnemyFree);
        // z 999 lies past the edge of the world.
        Put(enemy, 0, 999);
        Do("run 0.1");
        Assert.False(enemy.gameObject.activeSelf); // dead and removed
    }

    [Fact]
    public void EnemiesFarFromThePlayerAreRemovedAndTheGeneratorPlacesAsManyAgain()
    {
        Play();
        var generator = Scenes.Find<EnemyGenerator>();
        var enemies = generator.enemyPool.GetComponentsInChildren<Enemy>(true);
        var placed = enemies.Where(e => e.State != Constants.EnemyState.kEnemyFree).ToArray();
        Assert.Equal(3, placed.Length); // all the stags there are
        // Invoke with delay 0 runs the placement on a later frame. While all 3 enemies are out,
        // two placements must add none.
        for (int i = 0; i < 2; i++) { generator.Invoke("PlaceRegularEnemies", 0); Do("run 0.1"); } // placements that find no free enemy to add
        foreach (var enemy in placed) Put(enemy, 0, -600);
        // z -600 is far from the player. After 5 s each enemy must be freed and inactive.
        Do("run 5");
        Assert.All(placed, e => Assert.Equal(Constants.EnemyState.kEnemyFree, e.State));
        Assert.All(placed, e => Assert.False(e.gameObject.activeSelf));
        generator.Invoke("PlaceRegularEnemies", 0);
        Do("run 0.1");
        // One placement must put out 3 enemies again.
        Assert.Equal(3, enemies.Count(e => e.State != Constants.EnemyState.kEnemyFree));
    }

    [Fact]
    public void TheFlareShowsInViewAModelPartHoldsItsPlaceAndEachStartSwitchesOnTheNextLiveCombination()
    {
        Play(1);
        var flare = Scenes.Find<LensFlare>().gameObject;
        Assert.True(flare.activeSelf);
        Put(Scenes.Find<KTPlayer>(), 0, 100); // the camera looks away from it
        Do("run 0.1");
        Assert.False(flare.activeSelf);
        var part = Scenes.Find<AnimMovementStopper>().transform;
        part.localPosition = Vector3.one;
        Do("run 0.1");
        Assert.Equal(Vector3.zero, part.localPosition);

        // The first start switches on combination 0. After a restart, combination 1 is on instead.
        Assert.Equal(new[] { true, false }, Scenes.Find<LiveSceneHandler>().liveCombinations.Select(c => c.activeSelf));
        Do("click RestartClicked", "run 0.5");
        Assert.Equal(new[] { false, true }, Scenes.Find<LiveSceneHandler>().liveCombinations.Select(c => c.activeSelf));
    }

    [Fact]
    public void TheMenuCameraMovesInOverASecondThenFollowsThePlayerAndTheAvatarPlaysItsClipsInTurn()
    {
        SceneManager.LoadScene("MenuScene");
        var camera = Scenes.Find<CameraMove>();
        var follow = camera.GetComponent<SmoothFollow>();
        Do("run 0.5");
        Assert.False(camera.IsAnimDone);
        Assert.False(follow.enabled);
        // Half a second into the one second move, the camera's z must lie between -15 and -11.
        Assert.InRange(camera.transform.position.z, -15, -11); // half way in
        Do("run 0.6");
        Assert.True(camera.IsAnimDone);
        Assert.True(follow.enabled);
        var player = Scenes.Find<MenuPlayer>().transform;
        // After the move, SmoothFollow places the camera distance behind and height above the menu
        // player.
        Assert.Equal(player.position - player.forward * follow.distance + Vector3.up * follow.height, camera.transform.position);

        var avatar = Scenes.Find<MenuAvatar>().myAnimation;
        Assert.Equal("Idle", avatar.playing);
        // Runs 3.6 s in total: 0.5 + 0.6 + 2.5, past the 3 s of two Idle clips, so Roar must be
        // playing.
        Do("run 2.5"); // Idle twice over, 1.5 s each
        Assert.Equal("Roar", avatar.playing);
    }

    [Fact]
    public void TheModelViewerShowsOneModelAtATimeTurningAndTheMouseTurnsTheViewUnlessFIsHeld()
    {
        SceneManager.LoadScene("ModelViewer");
        Do("run 0.1", "gui Modello 1", "gui Modello 10", "run 1");
        // Pressing two model buttons must leave only one object tagged Finish, the last one
        // chosen.
        var shown = Assert.Single(GameObject.FindGameObjectsWithTag("Finish"));
        Assert.StartsWith("Modello 10", shown.name);
        Assert.InRange(shown.transform.eulerAngles.y, 30, 40);
        // A drag of 2 across must leave the camera's yaw at 30, compared to one decimal.
        Do("drag 2 0");
        Assert.Equal(30, Camera.main.transform.eulerAngles.y, 1);
        Input.Press("f");
        Do("drag 2 0");
        Input.Release("f");
        Assert.Equal(30, Camera.main.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void TheDragonsPartsTakeTheBodyColourChosenInTheDemo()
    {
        SceneManager.LoadScene("DragonDemo");
        Do("run 0.2", "click BodyHue 0.3", "click BodyLightness 0.6", "click RebuildTexturesBody", "run 0.1");
        // Each part's material is read through the name of its MeshRenderer.
        var parts = Scenes.Find<dragonAnimationDemo>().GetComponentsInChildren<MeshRenderer>().ToDictionary(r => r.name, r => (ProceduralMaterial)r.sharedMaterial);
        Assert.Equal(0.3f, parts["Spikes"].GetProceduralFloat("SpikesHue"));
        Assert.Equal(0.3f, parts["Head_A"].GetProceduralFloat("RidgesHue"));
        Assert.Equal(0.6f, parts["Tail_B"].GetProceduralFloat("TailSpikeLightness"));
        Assert.Empty(parts["Saddle"].Inputs()); // the saddle follows the weathering alone
    }

    [Fact]
    public void TheDemoPlaysTheNamedAnimationsAndTheCameraOrbits()
    {
        SceneManager.LoadScene("DragonDemo");
        var dragon = Scenes.Find<dragonAnimationDemo>();
        var animator = dragon.GetComponent<Animator>();
        Do("run 0.2", "click Walk");
        Assert.Equal("walk", animator.state);
        Do("key f");
        Assert.Equal("startFlying", animator.state);
        Do("run 5");
        Assert.True(animator.GetBool("gliding"));
        Do("click SwitchToFlying", "run 2");
        Assert.Equal(2f, dragon.transform.position.y, 2);
        var camera = Scenes.Find<cameraViewObject>().transform;
        var before = camera.position;
        Do("drag 4 0");
        Assert.NotEqual(before.x, camera.position.x);
        // The camera's distance from the origin stays the same while its x changes, so the drag
        // orbits it around the origin.
        Assert.Equal(before.magnitude, camera.position.magnitude, 2);
    }

    [Fact]
    public void TheLevelFollowsAllCurrencyEverEarnedAndUpgradePointsStopAtTen()
    {
        Assert.Equal(1, Controller.GetLevel());
        // With levelIncrementScore L, earning 2L + 1 and then spending 2L leaves 1 currency but
        // level 3, so the level counts all currency ever earned.
        Controller.UpdateCurrency(Controller.levelIncrementScore * 2 + 1);
        Controller.UpdateCurrency(-Controller.levelIncrementScore * 2); // spending keeps the level
        Assert.Equal(3, Controller.GetLevel());
        Assert.Equal(1, Controller.GetCurrency());

        Controller.Init();
        // Twelve upgrades add 20 each: 250 + 240 = 490. The upgrade points must stop at 10.
        for (int i = 0; i < 12; i++) Controller.UpdateStrength();
        Assert.Equal(250 + 12 * 20, Controller.GetStrength());
        Assert.Equal(10, Controller.GetStrengthPoints());
    }
}
