using System;
using System.Reflection;
using UnityEngine;

/*
 * Controller script holds the state data of the application. All PlayerPrefs are defined in this 
 * script.
 */ 
public static class Controller  
{
	public static int adventureNumber = 0;//tells which adventure to play

	static string strengthKey = "Sqwedas";
	static string speedKey = "Spdddasdsadas";
	static string magicKey = "St;sadlwpadoasp";
	static string attackKey = "AKldkasldkasldkwlke";
	static string firstRunKey = "Frjasdksajdaskjkj";

	static string killsKey = "Kkalsdklasdkasl";
	static string currencyKey = "Mlksdlasksalklk";
	static string totalCurrencyKey = "Tkasldasjdasj";

	static string strengthUpgradePriceKey = "Spdasl;dsalksadkl";
	static string speedUpgradePriceKey = "St;dsalksadkl";
	static string magicUpgradePriceKey = "Sm;dsalksadkl";
	static string attackUpgradePriceKey = "AGDLalsk-popo";

	static string rainKey = "Rkawldsak";

	static string playerAttackKey = "PAalsdkasldjsa";
	static string dayTimeKey = "dKTlwadjkasjaskjd";
	static string levelKey = "Llaskdladaslj";

	static string combinationKey = "CKsakdlaslx;;;;";
	static string gamePlayCountKey = "GPKaldlwl;llk";
	static string restartCountKey = "RSdkasldlPKaldlwl;llk";
	static string rewardVideoKey = "RVKlasdpqwell;;l;l";
	static string familyKey = "FLKasdpwpwoeop";
	static string familyDeathKey = "fDDLKSalsdalsk";
	static string enemyClanDeathKey = "ECLdklasdklakalsdklasdkasldkl";
	static string bossDeathKey = "BKDLKas2oepweqwe@@!#@!#";
	static string superBossDeathKey = "SBKDLKao2pe12op21pwqoeqqWEQWOpoppo";
	static string avatarMatIndexKey = "AMIKdlsa-wepqoewpopqo";

	static string gameWonKey = "GEWLEKW";




	static string startClipKey = "SCKLskdalsk";
	static string attackClipKey = "ACLKasldkldksl";

	static string taskKey = "TKldkaskdlskeowqpop-0-";
	static string miniTaskKey = "MTKldkaskdlskeowqpop-0-";
	static string eggTimeKey = "E!3pdf4oplekr";
	static string eggHatchKey = "EHLSKdas;ld;l";
	static string eggHatchTimeKey = "k2EHLSKdas;ld;l";
	static string qualityKey = "qkla-2eowpq";
	static string invincibilityKey = "IKLdksaldksaldkasldkaslk";
	static string healingKey = "HKLksllIKLdksaldksaldkasldkaslk";
	static string lighteningBoltKey = "LKVKLVBBBIKLdksaldksaldkasldkaslk";
	static string fireballKey = "FBLksldsklIKLdksaldksaldkasldkaslk";
	static string musicKey = "Music";
	static string sfxKey = "SFX";
	static string nameKey = "NKJDkasdoasidqwowioi";
	static string logKey = "Lkalskd2oewqoeiqwoeiwoqei";
	static string bookKey = "BKlfkslkdapodpoeqpwewoi";
	static string wiseMessageKey = "WMKSDaspdoa-0-0-";
	static string removeAdsKey = "RKklsadksaapoda";
	static string initialMessageKey = "IMLKdlaskdsaok";
	static string deathMessageKey = "DLKlsaIMLKdlaskdsaok";

	public static int battleEnemyCount = 3;
	private static Constants.GameType gameType;
	private static Constants.EnemyType battleType;
	public static bool isProVersion = false;
	private static string appleBundleId = "com.quatalin.clan.of.unicorn";
	public static string removeAdsInApp = appleBundleId + ".removeads";
	public static string adventurePoints30000InApp = appleBundleId + ".adventurepoints30000";
	public static string adventurePoints99000InApp = appleBundleId + ".adventurepoints99000";
	public static string facebookPageURL = "https://www.facebook.com/quatalingames/";

	public static bool isAmazon = false;//false means that google is now active
	public static string googlePackageName = "com.quatalin.clan.of.unicorn";
	public static string amazonPackageName = googlePackageName + ".amazon";

	public static string appleId = "YOUR_APPLE_APP_ID";
	public static string shareMsg = "Come check out Clan of Unicorn. Build your family, Defeat Bosses and Super Bosses. Elementals, Dark Lords, Plant Monsters. Huge Open World. Free Free Free!! ";

	public static bool canPlayStartingAd = false;

	public static int maxAdventures = 12;
	public static int egg1HatchTimeInMinutes = 6;
	public static int egg2HatchTimeInMinutes = 45;
	public static int egg3HatchTimeInMinutes = 30;
	public static int egg4HatchTimeInMinutes = 90;
	public static bool shouldSwitchToUpgrades = false;
	private static int originalWidth = 0;
	private static int originalHeight = 0;
	public static int levelIncrementScore = 1000;//1K dollars is the difference between two levels

	public static int invincibilityPrice = 2000;
	public static int lighteningBoltPrice = 4000;
	public static int healingPrice = 2000;
	public static int fireballPrice = 2000;

	public static int removeAdsBonusPoints = 2000;



	public static int inApp1Points = 30000;
	public static int inApp2Points = 99000;

	/*These values are the defaults*/
	private static int strengthIncreaseValue = 20;
	private static int speedIncreaseValue = 2;
	private static int magicIncreaseValue = 2;
	private static int attackIncreaseValue = 10;

	private static int strengthStartingValue = 250;
	private static int speedStartingValue = 10;
	private static int magicStartingValue = 10;
	public static int attackStartingValue = 70;

	private static int upgradesStartingPrice = 100;

	private static bool isInitialized = false;

	/*
	 * Usage: Stores the current index of player mat. This will then be retrieved at game scene and 
	 * and the proper material will be assigned to the player.
	 */ 
	public static void SetAvatarMatIndex(int index)
	{
		KTPlayerPrefs.SetInt(avatarMatIndexKey,index);
	}

	/*
	 * Usage: Returns the current index of player mat
	 */ 
	public static int GetAvatarMatIndex()
	{
		return KTPlayerPrefs.GetInt(avatarMatIndexKey);		
	}

	/*
	 * Usage: Returns the number of times the initial suggestion message has been shown
	 */ 
	public static int GetInitialMessageShowCount()
	{
		int count = KTPlayerPrefs.GetInt (initialMessageKey);
		count = count + 1;
		KTPlayerPrefs.SetInt (initialMessageKey, count);

		return count;
	}

	/*
	 * Usage: Returns the status whether or not the death message suggestion can be shown
	 */ 
	public static bool CanShowDeathMessage()
	{
		int count = KTPlayerPrefs.GetInt (deathMessageKey);
		count = count + 1;

		bool canShow = false;

		if(count <= 6)
		{
			canShow = true;
		}
		else
		{
			canShow = false;
		}


		KTPlayerPrefs.SetInt(deathMessageKey, count);

		return canShow;
	}

	/*
	 * Usage: Used to check whether or not the remove ads in app is purchase
	 */ 
	public static bool IsRemoveAdsPurchased()
	{
		int radsval = KTPlayerPrefs.GetInt (removeAdsKey);
		if (radsval == 0) {
			return false;
		} 
		else 
		{
			return true;
		}
	}
		
	/*
	 * Usage: This function persists the purchase of remove ads in app.
	 */ 
	public static void PurchaseRemoveAds()
	{
		KTPlayerPrefs.SetInt (removeAdsKey, 123);
	}

	/*
	 * Usage: Returns the player's name
	 */ 
	public static string GetUserName()
	{
		string name = KTPlayerPrefs.GetString (nameKey);
		if (name == null) {
			name = string.Empty;
		}

		return name;
	}

	/*
	 * Usage: Sets the user name
	 */ 
	public static void SetUserName(string name)
	{
		KTPlayerPrefs.SetString (nameKey, name);
	}



	/*
	 * Usage: Returns the persisted message index and advances it. When it finally gets to the last
	 * message, the number will now be reset
	 */ 
	public static int GetWiseIndex(int maxCount)
	{
		int index = KTPlayerPrefs.GetInt (wiseMessageKey);

		int tempIndex = index + 1;

		if(tempIndex > maxCount-1)
		{
			tempIndex = 0;
		}

		KTPlayerPrefs.SetInt (wiseMessageKey, tempIndex);

		return index;
	}

	/*
	 * Usage: Used to check if all bosses has been defeated and all enemy clans has been defeated
	 */ 
	public static bool CanShowSuperBosses()
	{
		return (AreAllBossesDefeated() && AreAllEnemyClansDefeated());
	}

	/*
	 * Usage: checks if all family member mates has been unlocked
	 */ 
	public static bool AreAllMatesFound()
	{
		return IsFamilyMemberUnlocked (1) && IsFamilyMemberUnlocked (2) && IsFamilyMemberUnlocked (3) && IsFamilyMemberUnlocked (4);
	}

	/*
	 * Usage: sets the log as touched
	 */ 
	public static void TouchLog(Constants.LogOwner owner, int logNum, int familyNumber)
	{
		KTPlayerPrefs.SetString (logKey + "_" + owner + "_$" + logNum + "_@"  + familyNumber, "alsd;sa");

		if (AreAllLogsTouched () && GameController.SharedController()) {
			GameController.SharedController ().ShowTipText ("Your Home Base is Complete!",3);
			GameController.SharedController().soundManager.PlayHomeCompleteSound();
		}
	}

	/*
	 * Usage: Checks if all logs has been touched
	 */ 
	private static bool AreAllLogsTouched()
	{
		bool allLogsTouched = true;

		for(int i = 0; i < 4; i++)
		{
			if(!IsLogTouched(Constants.LogOwner.kOwnerPlayer, (i+1), -1))
			{
				allLogsTouched = false;
				break;
			}
		}

		if (allLogsTouched == true) {
			for (int j = 0; j < 4; j++) {
				for (int k = 0; k < 4; k++) {
					if(!IsLogTouched(Constants.LogOwner.kOwnerPlayerMate, (j+1), (k+1)))
					{
						allLogsTouched = false;
						break;
					}
				}
			}
		}

		return allLogsTouched;
	}
	/*
	 * Usage: Returns the status whether or not the log was touched
	 */ 
	public static bool IsLogTouched(Constants.LogOwner owner, int logNum, int familyNumber)
	{
		string ret = KTPlayerPrefs.GetString (logKey + "_" + owner + "_$" + logNum + "_@"  + familyNumber);
		if (ret != null && !ret.Equals (string.Empty)) {
			return true;
		} else {
			return false;
		}

	}

	/*
	 * Usage: Sets the book as touched
	 */ 
	public static bool BookPicked(Constants.BookType type)
	{
		KTPlayerPrefs.SetString (bookKey+type, "saldslak");

		return AreAllBooksFound ();
	}

	/*
	 * Usage: Checks if all the book case has been touched
	 */ 
	private static bool AreAllBooksFound()
	{
		return (IsBookPicked (Constants.BookType.kBookEarth) && IsBookPicked (Constants.BookType.kBookLight) && IsBookPicked (Constants.BookType.kBookLightning) && IsBookPicked (Constants.BookType.kBookNature));
	}

	/*
	 * Usage: Check if the specific type of book case was touched
	 */ 
	public static bool IsBookPicked(Constants.BookType type)
	{
		string ret = KTPlayerPrefs.GetString (bookKey+type);
		if(ret.Equals(string.Empty) || ret == null)
		{
			return false;
		}

		return true;
	}

	/*
	 * Usage: Checks if all enemy boss types are defeated
	 */ 
	public static bool AreAllBossesDefeated()
	{
		System.Array arr = System.Enum.GetValues (typeof(Constants.EnemyBossType));

		bool isAllBossDead = true;

		foreach(Constants.EnemyBossType type in arr)
		{
			if(!IsBossKilled(type) && type != Constants.EnemyBossType.kBossNone)
			{
				isAllBossDead = false;
				break;
			}
		}

		return isAllBossDead;
	}

	/*
	 * Usage: Checks if all super boss types are defeated
	 */ 
	public static bool AreAllSuperBossesDefeated()
	{
		System.Array arr = System.Enum.GetValues (typeof(Constants.EnemyBossType));

		bool isAllBossDead = true;

		foreach(Constants.EnemyBossType type in arr)
		{
			if(!IsSuperBossKilled(type) && type != Constants.EnemyBossType.kBossNone)
			{
				isAllBossDead = false;
				break;
			}
		}

		return isAllBossDead;
	}

	/*
	 * Usage: checks if all enemy enemy clan leader has been defeated
	 */ 
	public static bool AreAllEnemyClansDefeated()
	{
		return (IsEnemyClanKilled(1) && IsEnemyClanKilled(2) && IsEnemyClanKilled(3) && IsEnemyClanKilled(4));
	}

	/*
	 * Usage: Returns the current music value as set by user
	 */ 
	public static float GetMusicValue()
	{
		return PlayerPrefs.GetFloat (musicKey);
	}

	/*
	 * Usage: Persists the user set music value
	 */ 
	public static void SetMusicValue(float val)
	{
		PlayerPrefs.SetFloat (musicKey, val);
		PlayerPrefs.Save ();
	}

	/*
	 * Usage: Returns the current sfx value as set by user
	 */ 
	public static float GetSFXValue()
	{
		return PlayerPrefs.GetFloat (sfxKey);

	}

	/*
	 * Usage: Persists the user set sfx value
	 */ 
	public static void SetSFXValue(float val)
	{
		PlayerPrefs.SetFloat (sfxKey, val);
		PlayerPrefs.Save ();
	}

	/*
	 * Usage: Gives the current player invincibility power status
	 */ 
	public static int GetInvincibilities()
	{
		return KTPlayerPrefs.GetInt (invincibilityKey);
	}

	/*
	 * Usage: Updates the number of invincibility powers available with the player 
	 */ 
	public static void UpdateInvincibilities(int val)
	{
		KTPlayerPrefs.SetInt (invincibilityKey, val + GetInvincibilities ());
	}

	/*
	 * Usage: Gives the current player healing power status
	 */ 
	public static int GetHealings()
	{
		return KTPlayerPrefs.GetInt (healingKey);
	}

	/*
	 * Usage: Updates the number of healing powers available with the player
	 */ 
	public static void UpdateHealings(int val)
	{
		KTPlayerPrefs.SetInt (healingKey, val + GetHealings ());
	}

	/*
	 * Usage: Gives the current player fireball power status
	 */ 
	public static int GetFireballs()
	{
		return KTPlayerPrefs.GetInt (fireballKey);
	}

	/*
	 * Usage: Updates the number of fireballs/protection powers available with the player
	 */ 
	public static void UpdateFireballs(int val)
	{
		KTPlayerPrefs.SetInt (fireballKey, val + GetFireballs ());
	}

	/*
	 * Usage: Gives the current player lightening power status
	 */ 
	public static int GetLightenings()
	{
		return KTPlayerPrefs.GetInt (lighteningBoltKey);
	}

	/*
	 * Usage: Updates the number of lightenings powers available with the player
	 */ 
	public static void UpdateLightenings(int val)
	{
		KTPlayerPrefs.SetInt (lighteningBoltKey, val + GetLightenings ());
	}

	/*
	 * Usage: Returns which type of quality is currently active
	 */ 
	public static Constants.Quality GetQuality()
	{
		int val = GetValue (qualityKey);

		Constants.Quality quality = Constants.Quality.kQualityHigh;

		switch(val)
		{
		case 0:
			quality = Constants.Quality.kQualityHigh;
			break;
		case 1:
			quality = Constants.Quality.kQualityMedium;
			break;
		case 2:
			quality = Constants.Quality.kQualityLow;
			break;
		}

		return quality;
	}

	/*
	 * Usage: Persists the value of the user selected quality
	 */ 
	public static void SetQuality(Constants.Quality quality)
	{
		int val = -1;
		float pixelVal = 1;

		switch(quality)
		{
		case Constants.Quality.kQualityHigh:
			val = 0;
			break;
		case Constants.Quality.kQualityMedium:
			val = 1;
			pixelVal = 3f/4f;
			break;
		case Constants.Quality.kQualityLow:
			val = 2;
			pixelVal = 1f/2f;
			break;
		}
		Screen.SetResolution ((int)(originalWidth * pixelVal), (int)(originalHeight * pixelVal), true);
		SetValue (qualityKey, val);
	}

	/*
	 * Usage: Cycles through the numbers 0 to 2. This can be used to select different types of starting sound for the game
	 */ 
	public static int GetStartClipIndex()
	{
		int startClipIndex = GetValue (startClipKey);
		int tempIndex = startClipIndex;
		tempIndex++;
		if (tempIndex > (3 - 1)) {
			tempIndex = 0;
		}

		SetValue (startClipKey, tempIndex);

		return startClipIndex;
	}

	/*
	 * Usage: Cycles through the numbers 0 to 2. This can be used to select different types of attack sound for the game
	 */ 
	public static int GetAttackClipIndex()
	{
		int attackClipIndex = GetValue (attackClipKey);
		int tempIndex = attackClipIndex;
		tempIndex++;
		if (tempIndex > (3 - 1)) {
			tempIndex = 0;
		}
		SetValue (attackClipKey, tempIndex);

		return attackClipIndex;
	}

	/*
	 * Usage: Sets the egg lay time
	 */ 
	public static void SetEggLayTime(int eggNumber, int timeToDeduct = 0)
	{
		string key = eggTimeKey + eggNumber;
		int curTime = GetCurrentTime () + timeToDeduct;

		SetValue (key, curTime);

		SetEggHatchTime (eggNumber, curTime);
	}

	/*
	 * Usage: Gets the egg lay time
	 */ 
	public static int GetEggLayTime(int eggNumber)
	{
		string key = eggTimeKey + eggNumber;

		return GetValue (key);
	}

	/*
	 * Usage: Sets the egg hatch time
	 */ 
	public static void SetEggHatchTime(int eggNumber, int layTime)
	{
		string key = eggHatchTimeKey + eggNumber;
		int val = 0;
		switch(eggNumber)
		{
		case 1:
			val = egg1HatchTimeInMinutes;
			break;
		case 2:
			val = egg2HatchTimeInMinutes;
			break;
		case 3:
			val = egg3HatchTimeInMinutes;
			break;

		case 4:
			val = egg4HatchTimeInMinutes;
			break;
		}

		val *= 60;

		val += layTime;

		SetValue (key, val);
	}

	/*
	 * Usage: Gets the egg hatch time
	 */ 
	public static int GetEggHatchTime(int eggNumber)
	{
		string key = eggHatchTimeKey + eggNumber;
		return GetValue (key);
	}


	/*
	 * Usage: Sets the egg hatch status
	 */ 
	public static void SetEggHatched(int eggNumber)
	{
		string key = eggHatchKey + eggNumber;
		SetValue (key,1345);
	}

	/*
	 * Usage: Gets the egg hatch status
	 */ 
	public static bool GetEggHatched(int eggNumber)
	{
		string key = eggHatchKey + eggNumber;

		int val = GetValue (key);

		//0 describes not hatched
		if (val == 0) {
			return false;
		}

		//anyother value means the egg is hatched
		return true;
	}

	/*
	 * Usage: Returns the current gameplay count
	 */ 
	public static int GetGamePlayCount()
	{
		return GetValue (gamePlayCountKey);
	}

	/*
	 * Usage: Updates the current gameplay count
	 */ 
	public static void UpdateGamePlayCount()
	{
		int gamePlayCount = GetGamePlayCount ();
		gamePlayCount = gamePlayCount + 1;

		SetValue (gamePlayCountKey, gamePlayCount);
	}

	/*
	 * Usage: Returns the current restart count
	 */ 
	public static int GetRestartCount()
	{
		return GetValue (restartCountKey);
	}

	/*
	 * Usage: Updates the current restart count
	 */ 
	public static void UpdateRestartCount()
	{
		int restartCount = GetRestartCount ();
		restartCount = restartCount + 1;

		SetValue (restartCountKey, restartCount);
	}

	/*
	 * Usage: Updates the  combination value of the player
	 */ 
	public static void UpdateCombinationValue()
	{
		int combination = GetCombinationValue ();
		combination = combination + 1;

		if (combination > 1) {
			combination = 0;
		}

		SetValue (combinationKey, combination);
	}

	/*
	 * Usage: Gives the current combination value of the player
	 */ 
	public static int GetCombinationValue()
	{
		return GetValue (combinationKey);
	}

	/*
	 * Usage: Sets the game type
	 */ 
	public static void SetGameType(Constants.GameType type)
	{
		gameType = type;
	}

	/*
	 * Usage: Returns the game type
	 */ 
	public static Constants.GameType GetGameType()
	{
		return gameType;
	}

	/*
	 * Usage: Sets the battle type
	 */ 
	public static void SetBattleType(Constants.EnemyType type)
	{
		battleType = type;
	}

	/*
	 * Usage: gets the battle type
	 */ 
	public static Constants.EnemyType GetBattleType()
	{
		return battleType;
	}

	/*
	 * Usage : returns the current "time of day"
	 */ 
	public static int GetDayTimeValue()
	{
		return GetValue (dayTimeKey);
	}

	/*
	 * Usage : sets the "time of day"
	 */ 
	public static void SetDayTimeValue()
	{
		int currentTime = GetDayTimeValue ();
		currentTime = currentTime + 1;

		if (currentTime > 3) {
			currentTime = 0;
		}

		SetValue (dayTimeKey, currentTime);
	}

	/*
	 * Usage: Gets the current player attack type. 1 - melee attack,throw attack - 0
	 */ 
	public static int GetPlayerAttackType()
	{
		return GetValue (playerAttackKey);
	}

	/*
	 * Usage: Sets the player attack type
	 */ 
	public static void SetPlayerAttackType()
	{
		int type = 0;

		if (GetValue (playerAttackKey) == 0) {
			type = 1;
		}

		SetValue (playerAttackKey, type);
	}

	/*
	 * Usage: Returns the rainy season value
	 */ 
	public static int GetRainCount()
	{
		return GetValue (rainKey);
	}

	/*
	 * Usage: Updates the rainy season value
	 */ 
	public static void SetRainCount()
	{
		SetValue (rainKey, (GetValue (rainKey) + 1));
	}

	/*
	 * Usage: Gives the reward video value
	 */ 
	public static int GetRewardVideoValue()
	{
		return GetValue (rewardVideoKey);
	}

	/*
	 * Usage: Updates the reward video value, which will be used when player gets back to the menu 
	 * after player is done playing
	 */ 
	public static void UpdateRewardVideoValue()
	{
		int score = GetRewardVideoValue ();
		if (score == 0) {
			score = 200;
		} else if (score < 900) {
			score = score + 100;
		}

		SetValue (rewardVideoKey, score);
	}

	/*
	 * Usage: Gets strength upgrade price
	 */ 
	public static int GetStrengthUpgradePrice()
	{
		return GetValue (strengthUpgradePriceKey);
	}

	/*
	 * Usage: Gets speed upgrade price
	 */ 
	public static int GetSpeedUpgradePrice()
	{
		return GetValue (speedUpgradePriceKey);
	}

	/*
	 * Usage: Gets attack upgrade price
	 */ 
	public static int GetAttackUpgradePrice()
	{
		return GetValue (attackUpgradePriceKey);
	}

	/*
	 * Usage: Gets magic upgrade price
	 */ 
	public static int GetMagicUpgradePrice()
	{
		return GetValue (magicUpgradePriceKey);
	}

	/*
	 * Usage: Gets strength points assessment
	 */ 
	public static int GetStrengthPoints()
	{
		return GetPoints (GetStrength(), strengthIncreaseValue, strengthStartingValue);
	}
	/*
	 * Usage: Gets speed points assessment
	 */ 
	public static int GetSpeedPoints()
	{
		return GetPoints (GetSpeed(), speedIncreaseValue, speedStartingValue);
	}
	/*
	 * Usage: Gets magic points assessment
	 */ 
	public static int GetMagicPoints()
	{
		return GetPoints (GetMagic (), magicIncreaseValue, magicStartingValue);
	}
	/*
	 * Usage: Gets attack points assessment
	 */ 
	public static int GetAttackPoints()
	{
		return GetPoints (GetAttack (), attackIncreaseValue, attackStartingValue);
	}

	/*
	 * Usage: Updates strength and strength upgrade price
	 */ 
	public static void UpdateStrength()
	{
		KTPlayerPrefs.SetInt(strengthKey, strengthIncreaseValue+ GetStrength());
		UpdateStrengthUpgradePrice ();
	}

	/*
	 * Usage: Updates magic and magic upgrade price
	 */ 
	public static void UpdateMagic()
	{
		KTPlayerPrefs.SetInt(magicKey, magicIncreaseValue+ GetMagic());
		UpdateMagicUpgradePrice ();
	}

	/*
	 * Usage: updates speed and speed upgrade price
	 */ 
	public static void UpdateSpeed()
	{
		KTPlayerPrefs.SetInt(speedKey, speedIncreaseValue+ GetSpeed());
		UpdateSpeedUpgradePrice ();
	}

	/*
	 * Usage: Updates attack and attack upgrade price
	 */ 
	public static void UpdateAttack()
	{
		KTPlayerPrefs.SetInt(attackKey, attackIncreaseValue+ GetAttack());
		UpdateAttackUpgradePrice ();
	}

	/*
	 * Usage: Updates the number of kills for a particular enemy type
	 */ 
	public static void UpdateKills(int type, int units)
	{
		string key = killsKey + KTPlayerPrefs.StableHash(killsKey) + type + type.GetHashCode ();
		SetValue (key, units + GetValue (key));
	}

	/*
	 * Usage: Sets the adventure stars status for a particular adventure
	 */ 
	public static void SetAventureStars(int level, int stars)
	{
		string key = levelKey + KTPlayerPrefs.StableHash(levelKey) + level + level.GetHashCode ();
		SetValue (key, stars);
	}

	/*
	 * Usage: Unlocks the particular adventure
	 */ 
	public static void UnlockAdventure(int level)
	{

		if (!IsAdventureUnlocked (level)) {
			string key = levelKey + KTPlayerPrefs.StableHash(levelKey) + level + level.GetHashCode ();
			SetValue (key, -1/*i.e it has a valid non zero value, so it is considered as a start*/);
		}
	}

	/*
	 * Usage: checks whether the adventure is unlocked or not
	 */ 
	public static bool IsAdventureUnlocked(int level)
	{
		string key = levelKey + KTPlayerPrefs.StableHash(levelKey) + level + level.GetHashCode ();
		int val = GetValue (key);

		if (val != 0 || level == 1) {
			return true;
		}

		return false;
	}

	/*
	 * Usage: Unlocks family menu based on its number
	 */ 
	public static bool UnlockFamilyMember(int num)
	{
		if (!IsFamilyMemberUnlocked(num)) {
			string key = familyKey + KTPlayerPrefs.StableHash(familyKey) + num + num.GetHashCode ();
			SetValue (key, -1/*i.e it has a valid non zero value, so it is considered as unlocked*/);
		}

		return IsFamilyMemberUnlocked (1) && IsFamilyMemberUnlocked (2) && IsFamilyMemberUnlocked (3) && IsFamilyMemberUnlocked (4);
	}

	/*
	 * Usage: Checks whether the family member is unlocked or not
	 */ 
	public static bool IsFamilyMemberUnlocked(int num)
	{
		string key = familyKey + KTPlayerPrefs.StableHash(familyKey) + num + num.GetHashCode ();
		int val = GetValue (key);

		if (val != 0) {
			return true;
		}

		return false;
	}

	/*
	 Usage: kills the particular family menu member
	 */ 
	public static void KillFamilyMember(int num)
	{
		if (!IsFamilyMemberKilled(num)) {
			string key = familyDeathKey + KTPlayerPrefs.StableHash(familyDeathKey) + num + num.GetHashCode ();
			SetValue (key, -1/*i.e it has a valid non zero value, so it is considered as died*/);
		}
	}

	/*
	 * Usage: Checks whether the family member is killed
	 */ 
	public static bool IsFamilyMemberKilled(int num)
	{
		string key = familyDeathKey + KTPlayerPrefs.StableHash(familyDeathKey) + num + num.GetHashCode ();
		int val = GetValue (key);

		if (val != 0) {
			return true;
		}

		return false;
	}

	/*
	 * Usage: Kills the specific clan leader
	 */ 
	public static bool KillEnemyClan(int num)
	{
		if (!IsEnemyClanKilled(num)) {
			string key = enemyClanDeathKey + KTPlayerPrefs.StableHash(enemyClanDeathKey) + num + num.GetHashCode ();
			SetValue (key, -1/*i.e it has a valid non zero value, so it is considered as died*/);
		}

		return AreAllEnemyClansDefeated ();
	}

	/*
	 * Usage: Checks whether or not the enemy clan leader is killed
	 */ 
	public static bool IsEnemyClanKilled(int num)
	{
		string key = enemyClanDeathKey + KTPlayerPrefs.StableHash(enemyClanDeathKey) + num + num.GetHashCode ();
		int val = GetValue (key);

		if (val != 0) {
			return true;
		}

		return false;
	}

	/*
	 * Usage: Kills the particular boss- NOT Super boss
	 */ 
	public static void KillBoss(Constants.EnemyBossType type)
	{
		if (!IsBossKilled(type)) {
			string rawKey = bossDeathKey + "_" +type;
			string key = rawKey + KTPlayerPrefs.StableHash(rawKey);
			SetValue (key, -1/*i.e it has a valid non zero value, so it is considered as died*/);
			CheckForWonGame (Constants.BossCategory.kBossNormal);
		}
	}

	/*
	 * Usage: Checks whether the boss is dead or not
	 */ 
	public static bool IsBossKilled(Constants.EnemyBossType type)
	{
		string rawKey = bossDeathKey + "_" +type;
		string key = rawKey + KTPlayerPrefs.StableHash(rawKey);
		int val = GetValue (key);

		if (val != 0) {
			return true;
		}

		return false;
	}

	/*
	 * Usage: Kills the particular super boss
	 */ 
	public static void KillSuperBoss(Constants.EnemyBossType type)
	{
		if (!IsSuperBossKilled(type)) {
			string rawKey = superBossDeathKey + "_" +type;
			string key = rawKey + KTPlayerPrefs.StableHash(rawKey);
			SetValue (key, -1/*i.e it has a valid non zero value, so it is considered as died*/);
			CheckForWonGame (Constants.BossCategory.kBossSuper);
		}
	}

	/*
	 * Usage: Checks whether the specific boss type is dead
	 */ 
	public static bool IsSuperBossKilled(Constants.EnemyBossType type)
	{
		string rawKey = superBossDeathKey + "_" +type;
		string key = rawKey + KTPlayerPrefs.StableHash(rawKey);
		int val = GetValue (key);

		if (val != 0) {
			return true;
		}

		return false;
	}

	/*
	 * Usage: Checks if the game is won or not
	 */ 
	static void CheckForWonGame(Constants.BossCategory type)
	{
		if (GameController.SharedController ()) {
			if (type == Constants.BossCategory.kBossNormal) {
				if (AreAllBossesDefeated ()) {
					GameController.SharedController ().soundManager.PlayAllBossesDefeatSound ();
					GameController.SharedController ().ShowTipText ("All Bosses have been Defeated!",3);
				}
			} else {
				if (AreAllSuperBossesDefeated ()) {
					GameController.SharedController ().soundManager.PlayAllBossesDefeatSound ();
					GameController.SharedController ().ShowTipText ("All Super Bosses have been Defeated!",3);
				}
			}

			if (IsGameWon ()) {
				GameController.SharedController ().ShowGameWonAlert ();
			}
		
		}
	}

	/*
	 * Usage: Checks if the game is won. The game is won if all bosses are killed, all super bosses are killed
	 * and all enemy clans are killed.
	 */ 
	public static bool IsGameWon()
	{
		bool isGameWon = AreAllBossesDefeated () && AreAllSuperBossesDefeated () && AreAllEnemyClansDefeated ();
		if (isGameWon) {
			if (GetValue (gameWonKey) == 0) {
				SetValue (gameWonKey, 123);
			} else {
				isGameWon = false;
			}
		}

		return isGameWon;
	}

	/*
	 * Usage: Gets the stars of the specific adventure level
	 */ 
	public static int GetLevelStars(int level)
	{
		string key = levelKey + KTPlayerPrefs.StableHash(levelKey) + level + level.GetHashCode ();
		return GetValue (key);
	}

	/*
	 * Usage: Updates the currency
	 */ 
	public static void UpdateCurrency(int units)
	{
		SetValue (currencyKey, (units)+GetCurrency());
		if (units > 0) {
			SetValue (totalCurrencyKey, (units) + GetTotalCurrency ());
		}
	}

	/*
	 * Usage: Returns the total kills of the player
	 */ 
	public static int GetTotalKills()
	{
		int totalKills = 0;
		for (int i = 1; i <= 9; i++) {
			totalKills = totalKills + GetKills (i);
		}
		return totalKills;
	}

	/*
	 * Usage: Returns the current currency of the player
	 */ 
	public static int GetCurrency()
	{
		return GetValue(currencyKey);
	}

	/*
	 * Usage: Returns the total currency player has archived since the player started using the app.
	 */ 
	public static int GetTotalCurrency()
	{
		return GetValue (totalCurrencyKey);
	}

	/*
	 * Usage: Returns the kills for a specific enemy type
	 */ 
	public static int GetKills(int type)
	{
		string key = killsKey + KTPlayerPrefs.StableHash(killsKey) + type + type.GetHashCode ();
		return GetValue(key);
	}

	/*
	 * Usage: Current Level of the player
	 */ 
	public static int GetLevel()
	{
		int level = 0;
		int score = GetTotalCurrency ();
		if (score == 0) {
			return 1;
		}
		level = (score / levelIncrementScore) + 1;
		if (level <= 1) {
			level = 1;
		}
		return level;
	}

	/*
	 * Usage: User's Next Level
	 */ 
	public static int GetNextLevel()
	{
		return GetLevel() + 1;
	}

	/*
	 * Usage: Returns the completed state of the task sheet
	 */ 
	public static bool IsTaskCompleted(int taskNumber)
	{
		int val = GetValue (taskKey + taskNumber);

		if (val == 0) {
			return false;
		}
		return true;
	}

	/*
	 * Usage: Sets the completion state of the task
	 */ 
	public static void CompleteTask(int taskNumber)
	{
		SetValue (taskKey + taskNumber, 1234);
	}
		

	/*
	 * Usage: Returns the completed state of the task sheet
	 */ 
	public static bool IsMiniTaskCompleted(int taskNumber, int miniTaskNumber)
	{
		int val = GetValue (miniTaskKey + taskNumber+miniTaskNumber);

		if (val == 0) {
			return false;
		}
		return true;
	}

	/*
	 * Usage: Sets the completion state of the task
	 */ 
	public static void CompleteMiniTask(int taskNumber, int miniTaskNumber)
	{
		SetValue (miniTaskKey + taskNumber+miniTaskNumber, 1234);
	}

	/*
	 * Usage: Identifies whether the game is loaded the first time or not
	 */ 
	private static bool IsFirstRun()
	{
		string val = KTPlayerPrefs.GetString (firstRunKey);
		if (val == null || val.Equals (string.Empty)) {
			KTPlayerPrefs.SetString (firstRunKey, "asdlsdkasdsa");
			return true;
		} else {
			return false;
		}
	}

	/*
	 * Doubles the strength upgrade price amount
	 */ 
	private static void UpdateStrengthUpgradePrice()
	{
		DoubleAmount (strengthUpgradePriceKey, GetStrengthUpgradePrice());
	}

	/*
	 * Doubles the magic upgrade price amount
	 */ 
	private static void UpdateMagicUpgradePrice()
	{
		DoubleAmount (magicUpgradePriceKey, GetMagicUpgradePrice());
	}

	/*
	 * Doubles the speed upgrade price amount
	 */ 
	private static void UpdateSpeedUpgradePrice()
	{
		DoubleAmount (speedUpgradePriceKey, GetSpeedUpgradePrice());
	}

	/*
	 * Doubles the attack upgrade price amount
	 */ 
	private static void UpdateAttackUpgradePrice()
	{
		DoubleAmount (attackUpgradePriceKey, GetAttackUpgradePrice());
	}
		
	/*
	 * Calculates the assessment of each characteristic points
	 */ 
	private static int GetPoints(int currentValue, int increaseValue, int startingValue)
	{
		int ret = ((currentValue-startingValue)/increaseValue) + 1;
		if (ret > 10) {
			ret = 10;
		}

		return ret;
	}

	/*
	 * Doubles the stored amount, or sets the starting price when nothing is stored yet
	 */ 
	private static void DoubleAmount(string key, int val)
	{
		if (val == 0) {
			SetValue (key, upgradesStartingPrice);
		} else {
			SetValue (key, val * 2);
		}

	}

	/*
	 * Usage: Sets the strength value
	 */ 
	private static void SetStrength(int units)
	{
		SetValue (strengthKey, units);
	}

	/*
	 * Usage: sets the magic value
	 */ 
	private static void SetMagic(int units)
	{
		SetValue (magicKey, units);
	}

	/*
	 * Usage: sets the attack value
	 */ 
	private static void SetAttack(int units)
	{
		SetValue (attackKey, units);
	}

	/*
	 * Usage: sets the speed value
	 */ 
	private static void SetSpeed(int units)
	{
		SetValue (speedKey, units);
	}



	/*
	 * Sets value to the PlayerPrefs
	 */ 
	private static void SetValue(string key, int val)
	{
		KTPlayerPrefs.SetInt (key, val);
	}

	/*
	 * gets the PlayerPrefs value for a particular key
	 */ 
	private static int GetValue(string key)
	{
		return KTPlayerPrefs.GetInt (key);
	}

	/*
	 * Initializing the state of the game
	 */ 
	public static void Init()
	{

		if (!isInitialized) {


			isInitialized = true;

			originalWidth = Screen.width;
			originalHeight = Screen.height;

			if (Application.platform == RuntimePlatform.Android) {
				isProVersion = false;
				canPlayStartingAd = false;
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer) {
				isProVersion = false;
				if (IsRemoveAdsPurchased()) {
					isProVersion = true;
				}
				canPlayStartingAd = false;
			}
			AdManager.Init ();
			if (IsFirstRun ()) {
				UpdateRewardVideoValue ();

				SetStrength (strengthStartingValue);
				SetSpeed (speedStartingValue);
				SetMagic (magicStartingValue);
				SetAttack (attackStartingValue);

				UpdateSpeedUpgradePrice ();
				UpdateStrengthUpgradePrice ();
				UpdateMagicUpgradePrice ();
				UpdateAttackUpgradePrice ();

				SetMusicValue (1);
				SetSFXValue (1);
			}
		}

	}
		
	/*
	 * Gives the strength value
	 */ 
	public static int GetStrength()
	{
		return GetValue (strengthKey);
	}

	/*
	 * Gives the attack value
	 */ 
	public static int GetAttack()
	{
		return GetValue (attackKey);
	}

	/*
	 * Gives the magic value
	 */ 
	private static int GetMagic()
	{
		return GetValue (magicKey);
	}

	/*
	 * Gives the speed value
	 */ 
	public static int GetSpeed()
	{
		return GetValue (speedKey);
	}

	/*
	 * Gets the current time as UTC timestamp. 
	 */ 
	public static int GetCurrentTime()
	{
		System.DateTime epochStart = new System.DateTime (1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		return (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
	}
	public static Constants.AdventuresData GetAdventuresData()
	{
		string heading = string.Empty;
		string description = string.Empty;
		int[] killCount = new int[1];

		int bonusValue = 0;
		int extraCount = 0;
		Constants.EnemyType[] targetType = new Constants.EnemyType[1];
		Constants.ExtraType extraType = Constants.ExtraType.kExtraNone;
		return new Constants.AdventuresData(heading, description, killCount, bonusValue, targetType, extraType, extraCount);
	}

	public static float GetiOSVersion()
	{
		float ret = -1;
			string ver = UnityEngine.SystemInfo.operatingSystem.Replace ("iPhone OS ", string.Empty);
			float.TryParse (ver.Split ('.')[0], out ret);

		return ret;
	}
	public static T GetCopyOf<T>(this Component comp, T other) where T : Component
	{
		Type type = comp.GetType();
		if (type != other.GetType()) return null; // type mis-match
		BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Default | BindingFlags.DeclaredOnly;
		PropertyInfo[] pinfos = type.GetProperties(flags);
		foreach (var pinfo in pinfos) {
			if (pinfo.CanWrite) {
				try {
					pinfo.SetValue(comp, pinfo.GetValue(other, null), null);
				}
				catch { } // In case a property throws when it is copied.
			}
		}
		FieldInfo[] finfos = type.GetFields(flags);
		foreach (var finfo in finfos)
		{
			finfo.SetValue(comp, finfo.GetValue(other));
		}
		return comp as T;
	}
}
