/*
 * Holds the game's shared enums, a read-only adventure description struct and a few static values.
 * AdventuresData is filled through its constructor and then read through its accessor methods,
 * since its fields are private. The static fields attackAddValue and canAttack are writable
 * globals, while hideSavers is a compile-time constant.
 */
using UnityEngine;

/// <summary>
/// This class acts as a place holding all constants and enums defined in the app for easy reference
/// </summary>
public static class Constants
{
    /// <summary>
    /// Stores one adventure's panel text, kill targets and reward. The fields are private and have
    /// no setters, so the constructor is the only place that sets them.
    /// </summary>
    public struct AdventuresData
    {
        public AdventuresData(string heading, string description, int[] killCount,
            int bonusValue, EnemyType[] targetType, ExtraType extraType, int extraCount)
        {
            this.heading = heading;
            this.description = description;
            // Arrays are kept by reference, so a caller who changes killCount or targetType after
            // construction also changes what KillCount and TargetType return.
            this.killCount = killCount;
            this.bonusValue = bonusValue;
            this.targetType = targetType;
            this.extraType = extraType;
            this.extraCount = extraCount;
        }

        /// <summary>
        /// defines the headline for the panel
        /// </summary>
        string heading;

        /// <summary>
        /// defines the description for the panel
        /// </summary>
        string description;

        /// <summary>
        /// defines the enemy:kills ratio
        /// if we wish to define as more kills for more difficulty
        /// </summary>
        int[] killCount;

        /// <summary>
        /// count bonus value
        /// </summary>
        int bonusValue;

        /// <summary>
        /// type of enemy to target
        /// </summary>
        EnemyType[] targetType;

        /// <summary>
        /// defined which extra type to use
        /// </summary>
        ExtraType extraType;

        /// <summary>
        /// defines how many extra to give to the player
        /// </summary>
        int extraCount;

        public string Heading()
        {
            return heading;
        }
        public string Description()
        {
            return description;
        }
        /// <summary>
        /// A default-constructed AdventuresData returns null here, as it does from every
        /// reference-typed accessor.
        /// </summary>
        public int[] KillCount()
        {
            return killCount;
        }
        public int BonusValue()
        {
            return bonusValue;
        }
        public EnemyType[] TargetType()
        {
            return targetType;
        }
        public ExtraType Extra()
        {
            return extraType;
        }
        public int ExtraCount()
        {
            return extraCount;
        }
    }

	#region Extra Variables

	public static int attackAddValue = 0;

    #endregion

    #region Constants
    
    /// <summary>
    /// As a const, its false value is compiled into each place that reads it, unlike the static
    /// fields around it.
    /// </summary>
    public const bool hideSavers = false;

    // generic constants
    public static bool canAttack = true;

    /// <summary>
    /// Each member has an explicit value, so adding or reordering members keeps the existing
    /// numbers unchanged.
    /// </summary>
    public enum GameState
    {
        kGameStateNotStarted = 0,
        kGameStateStarted = 1,
        kGameStatePaused = 2,
        kGameStateEnded = 3,
        kGameStateWaiting = 4
    }

    /// <summary>
    /// Names overlap with PlayerAnimKeys, but the numbers differ after running: attacking is 5 here
    /// and 3 there, so a cast between the two enums gives the wrong member.
    /// </summary>
    public enum PlayerState
    {
        kPlayerIdle = 0,
        kPlayerWalking = 1,
        kPlayerRunning = 2,
        kPlayerJumpingUp = 3,
        kPlayerJumpingDown = 4,
        kPlayerAttacking = 5,
        kPlayerTakingDamage = 6,
        kPlayerDead = 7,
        kBreathFire = 8
    }

    /// <summary>
    /// Index of each clip in the order the player's Animation lists them
    /// </summary>
    public enum PlayerAnimKeys
    {
        /// <summary>
        /// Values run from 0 to 12 without gaps, so each one matches a list position, and a new
        /// clip needs the next number in the same order.
        /// </summary>
        kPlayerIdle = 0,
        kPlayerWalking = 1,
        kPlayerRunning = 2,
        kPlayerAttacking = 3,
        kPlayerAttacking2 = 4,
        kPlayerDamageTaken = 5,
        kPlayerDyingNew = 6,
        kPlayerSwimming = 7,
        kPlayerStandUp = 8,
        kPlayerIdleAnim = 9,
        kPlayerFlyingWalking = 10,
        kPlayerDrinking = 11,
        kPlayerHowling = 12
    }

    public enum CameraState
    {
        kCameraStarting = 0,
        kCameraBack = 1,
        kCameraTop = 2,
        kCameraRotating = 3
    }

    public enum EnemyState
    {
        kEnemyFree = 0,
        kEnemyIdle = 1,
        kEnemyRunning = 2,
        kEnemyDead = 3,
        kEnemyChangingDirection = 4,
        kEnemyAttacking = 5,
        kEnemeyChangingForcedDirection = 6
    }

    /// <summary>
    /// Numbering differs from EnemyType: a horse is 1 here but 4 there, and a dark lord is 6 here
    /// but 1 there, so converting needs a mapping, not a cast.
    /// </summary>
    public enum EnemyBossType
    {
        kBossNone = 0,
        kBossHorse = 1,
        kBossElemental = 2,
        kBossPlantMonster = 3,
        kBossFlyingMonster = 4,
        kBossCerebus = 5,
        kBossDarkLord = 6,
    }

    public enum EnemyTriggerType
    {
        kEnemyTriggerSmall = 0,
        kEnemyTriggerBig = 1
    }

    public enum EnemyType
    {
        kEnemyNone = 0,
        kEnemyDarkLord = 1,
        kEnemyStag = 2,
        kEnemyFlyingMonster = 3,
        kEnemyHorse = 4,
        kEnemyElemental = 5,
        kEnemyPlantMonster = 6,
        kEnemyRabbit = 7,
        kEnemyFish = 8,
        kEnemyCerebus = 9,
        kEnemyBirdDino = 10,
        kEnemyMantis = 11,
        kEnemyCompsagnathus = 12,
        kEnemyClan = 13
    }

    public enum FamilyMemberState
    {
        kFamilyMemberIdle = 0,
        kFamilyMemberRunning = 1,
        kFamilyMemberDead = 2,
        kFamilyMemberAttacking = 3,
        kFamilyMemberRunningBack = 4,
        kFamilyMemberFree = 5,
		kFamilyMemberChangingDirection = 6
    }

    public enum HelpState
    {
        kHelpNoFamily = 0,
        kHelpNoEnemy = 1,
        kHelpOn = 2
    }

    public enum LogOwner
    {
        kOwnerNone = 0,
        kOwnerPlayer = 1,
        kOwnerPlayerMate = 2
    }

    public enum AdventuresPanelType
    {
        kAdventuresPanelStart = 0,
        kAdventuresPanelFailed = 1,
        kAdventuresPanelCompleted = 2
    }

    /// <summary>
    /// kExtraCount, at 5, is one more than the last extra and equals the number of members listed
    /// before it.
    /// </summary>
    public enum ExtraType
    {
        kExtraNone = 0,
        kExtraMate = 1,
        kExtraSpecialLion = 2,
        kExtraBabyPteranodon = 3,
        kExtraBabyStag = 4,
        kExtraCount = 5
    }

    public enum BossCategory
    {
        kBossNormal = 0,
        kBossSuper = 1
    }

    public enum BookType
    {
        kBookLightning = 0,
        kBookLight = 1,
        kBookNature = 2,
        kBookEarth = 3
    }

	/// <summary>
	/// A lower number means higher quality: high is 0 and low is 2.
	/// </summary>
	public enum Quality
	{
		kQualityHigh = 0,
		kQualityMedium = 1,
		kQualityLow = 2
	}


	// Battle Mode
	public enum GameType
	{
		kGameTypeNormal = 0,
		kGameTypeAdventures = 1,
		kGameTypeBattles = 2
	}


    #endregion
}
