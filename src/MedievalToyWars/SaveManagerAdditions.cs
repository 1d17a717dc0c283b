/*
 * Stores the player's flags, counters, timestamps and cosmetic choices in PersistenceManager,
 * which is reached through the static import of PersistenceBridge, so nothing is cached in this
 * class. Each getter/setter pair shares state only through one key string, either a fixed constant
 * or a format constant filled by a private key helper. Booleans are written as 1 or 0 and read
 * back with "== 1", so a missing key falls back to the getter's default. Long values are kept as
 * strings and parsed back, with 0 on failure. Hat and cannon selections are checked against their
 * databases on both read and write.
 */
namespace peldador.MedievalToyWars
{
    using peldador.MedievalToyWars.Databases;
    using peldador.NewToyWars.Levels;
    using peldador.NewToyWars.Levels.Identification;
    using static peldador.NewToyWars.PersistenceBridge;
    using System;

    /// <summary>
    /// The class has no instance state, so call order only matters through the store. The string
    /// values of the constants below are the saved keys. Changing one leaves data already written
    /// under the old text unreachable, even if the constant's name stays the same.
    /// </summary>
    public static class SaveManagerAdditions
    {
        /// <summary>
        /// The {0} slot is filled with a StoreTabs value by string.Format, which writes the enum
        /// member's name. Renaming an enum member therefore moves its flag to a new key and drops
        /// the old one.
        /// </summary>
        private const string ALREADY_VIEWED_SECTION_IN_STORE_KEY_FORMAT = "AlreadyViewed{0}SectionInStore";

        /// <summary>
        /// The reader defaults this flag to 1, so on a fresh store every tutorial counts as still
        /// needing to be played until its flag is set to false.
        /// </summary>
        private const string NEEDS_TO_PLAY_TUTORIAL_FORMAT_KEY = "NeedsToPlayTutorial_{0}";

        /// <summary>
        /// Filled with a Consumables member name, giving one availability flag per consumable.
        /// </summary>
        private const string IS_CONSUMABLE_AVAILABLE_KEY_FORMAT = "Is{0}Available";

        /// <summary>
        /// Filled with whatever LevelIdentification produces as text, so each level gets its own
        /// "offered review" flag.
        /// </summary>
        private const string OFFERED_REVIEW_IN_LEVEL_KEY_FORMAT = "OfferedReviewInLevel{0}";

        /// <summary>
        /// A single global flag with no per-level part, unlike the format key above it.
        /// </summary>
        private const string NEVER_OFFER_REVIEW_KEY = "NeverOfferReview";

        private const string SHOWED_INTRODUCTION = "ShowedIntroduction";

        private const string CAN_SHOW_VIDEO_REWARD = "CanShowVideoReward";

        /// <summary>
        /// Holds the selected hat's name as a string rather than a 1/0 flag. The reader falls back
        /// to "NORMAL" when the key is missing.
        /// </summary>
        private const string ACTUAL_HAT_KEY = "ActualHat";

        /// <summary>
        /// Per-hat availability flag keyed by alias. "NORMAL" is never written under this key
        /// because the hat methods short-circuit it.
        /// </summary>
        private const string IS_HAT_AVAILABLE_KEY_FORMAT = "IsHatAvailable_{0}";

        /// <summary>
        /// Same scheme as the hat key, but for cannons, checked against CannonsDatabase instead.
        /// </summary>
        private const string ACTUAL_CANNON_KEY = "ActualCannon";

        private const string IS_CANNON_AVAILABLE_KEY_FORMAT = "IsCannonAvailable_{0}";

        private const string NEEDS_TO_INSTRUCT_DIAMOND_BOX_KEY = "NeedsToInstructDiamondBox";

        private const string NEEDS_TO_INSTRUCT_MINE = "NeedsToInstructMine";

        private const string NEEDS_TO_INSTRUCT_FLAG = "NeedsToInstructFlag";

        private const string ALREADY_ASKED_FOR_NOTIFICATION_PERMISSIONS_KEY = "AlreadyAskedForNotificationPermissions";

        private const string IS_NOTIFICATION_ALLOWED_KEY = "IsNotificationAllowed";

        /// <summary>
        /// Stored as string text rather than an int, so the full long range survives, and parsed
        /// back by the getter.
        /// </summary>
        private const string GNOME_COOLDOWN_TIME_IN_SECONDS_KEY = "GnomeCooldownTime";

        /// <summary>
        /// Also a long stored as text. The getter yields 0 when the key is missing or unparsable.
        /// </summary>
        private const string GNOME_LAST_TIME_SHOWN_KEY = "GnomeLastTimeShown";

        /// <summary>
        /// A plain int index with no range check here. Any bounds are left to whoever uses it.
        /// </summary>
        private const string ACTUAL_INDEX_OF_REVIEW_TEXT_KEY = "ActualIndexOfReviewText";

        /// <summary>
        /// These four keys form two parallel sets per level: a flag for whether counting is still
        /// active, and the stored count for plain completion and for three-star completion.
        /// </summary>
        private const string NEEDS_TO_COUNT_TRIES_TO_BEAT_LEVEL_KEY_FORMAT = "NeedsToCountTriesToBeatLevel{0}";

        private const string NUMBER_OF_TRIES_NEEDED_TO_BEAT_LEVEL_KEY_FORMAT = "NumberOfTriesNeededToBeatLevel{0}";

        private const string NEEDS_TO_COUNT_TRIES_TO_BEAT_LEVEL_WITH_3_STARS_KEY_FORMAT = "NeedsToCountTriesToBeatLevel{0}With3Stars";

        private const string NUMBER_OF_TRIES_NEEDED_TO_BEAT_LEVEL_WITH_3_STARS_KEY_FORMAT = "NumberOfTriesNeededToBeatLevel{0}With3Stars";

        /// <summary>
        /// Read two ways: HasKey tells whether it was ever written, and GetInt32 reads its value.
        /// </summary>
        private const string HAS_BROADCASTED_FIRST_SESSION_EVENT = "HasBroadcastedFirstSessionEvent";

        /// <summary>
        /// Some of the totals below use float and others use int. The getter and setter for each
        /// key agree on the type, so switching a key between the two changes how its stored value
        /// is read.
        /// </summary>
        private const string TOTAL_DIAMONDS_EVER_COLLECTED = "TotalDiamondsEverCollected";

        private const string TOTAL_MINES_EVER_TOUCHED = "TotalMinesEverTouched";

        private const string TOTAL_GNOMES_EVER_KILLED = "TotalGnomesEverKilled";

        private const string TOTAL_VIDEOS_EVER_WATCHED = "TotalVideosEverWatched";

        private const string TOTAL_DIAMONDS_EARNED_FROM_ENEMIES = "TotalDiamondsEarnedFromEnemies";

        private const string TOTAL_DIAMONDS_EVER_SPENT = "TotalDiamondsEverSpent";

        private const string TOTAL_DIAMONDS_EVER_SPENT_WITH_CONSUMABLES = "TotalDiamondsEverSpentWithConsumables";

        private const string TOTAL_DIAMONDS_EVER_SPENT_WITH_HATS = "TotalDiamondsEverSpentWithHats";

        private const string TOTAL_DIAMONDS_EVER_SPENT_WITH_CANNONS = "TotalDiamondsEverSpentWithCannons";

        private const string TOTAL_DIAMONDS_EARNED_FROM_MINES = "TotalDiamondsEarnedFromMines";

        private const string TOTAL_DIAMONDS_EARNED_FROM_GNOMES = "TotalDiamondsEarnedFromGnomes";

        private const string TOTAL_DIAMONDS_EARNED_FROM_VIDEOS = "TotalDiamondsEarnedFromVideos";

        private const string TOTAL_DIAMONDS_EARNED_FROM_IN_APP = "TotalDiamondsEarnedFromInApp";

        private const string TOTAL_DIAMONDS_EVER_SPENT_WITH_SKIP = "TotalDiamondsEverSpentWithSkip";

        private const string TOTAL_DIAMONDS_EVER_SPENT_WITH_LEVEL_UNLOCK = "TotalDiamondsEverSpentWithLevelUnlock";

        private const string HAS_MADE_INAPP = "HasMadeInApp";

        /// <summary>
        /// Holds a long written as text. HasFirstTimeOpenedGameKey tests for its presence
        /// separately from its value.
        /// </summary>
        private const string FIRST_TIME_OPENED_GAME = "FirstTimeOpenedGame";

        /// <summary>
        /// Despite the getter's name, only a raw long is stored here. No day arithmetic happens in
        /// this class.
        /// </summary>
        private const string LAST_TIME_BROADCASTED_OPENED_THE_GAME = "LastTimeBroadcastedOpenedTheGame";

        private const string HAS_NO_ADS = "HasNoAds";

        private const string ALREADY_SAW_VIDEO_REWARD = "AlreadySawVideoReward";

        private const string BROADCASTED_FIRST_SESSION_CLOSED_THE_GAME_OR_OPENED_LEVEL = "BroadcastedFirstSessionClosedTheGameOrOpenedLevel";

        private const string NEEDS_TO_INSTRUCT_REVIEW_BUTTON = "NeedsToInstructReviewButton";

        private const string NEEDS_TO_SHOW_REVIEW_BUTTON = "NeedsToShowReviewButton";

        /// <summary>
        /// Filled with a LevelIdentification, so the flag is tracked per level value passed in.
        /// </summary>
        private const string ALREADY_TOLD_CAMPAIGN_HISTORY_FORMAT = "AlreadyToldCampaign_{0}_History";

        /// <summary>
        /// Per-alias timestamp stored as long text. It is paired with the per-alias flag key below.
        /// </summary>
        private const string LAST_TIME_OFFERED_SALE_KEY_FORMAT = "LastTimeOfferedSale_{0}";

        private const string NEEDS_TO_SHOW_SALE_KEY_FORMAT = "NeedsToShowSale_{0}";

        private const string CAN_SHOW_SALES = "CanShowSales";

        /// <summary>
        /// The stored key text reads "HigherLevelAvailable", a different word order from the
        /// constant's name. Existing data lives under this text.
        /// </summary>
        private const string HIGHER_AVAILABLE_LEVEL = "HigherLevelAvailable";

        
        /// <summary>
        /// Every key helper below calls string.Format with a single argument. Enum arguments format
        /// as their member names, and string aliases are inserted as given.
        /// </summary>
        private static string GetNeedsToPlayTutorialKey( Tutorials tutorialIdentifier )
        {
            return string.Format( NEEDS_TO_PLAY_TUTORIAL_FORMAT_KEY, tutorialIdentifier );
        }

        private static string GetIsConsumableAvailableKey( Consumables consumable )
        {
            return string.Format( IS_CONSUMABLE_AVAILABLE_KEY_FORMAT, consumable );
        }

        /// <summary>
        /// The key text depends on LevelIdentification's string form. Two instances that format the
        /// same share one flag.
        /// </summary>
        private static string GetOfferedReviewInlevelKey( LevelIdentification levelIdentification )
        {
            return string.Format( OFFERED_REVIEW_IN_LEVEL_KEY_FORMAT, levelIdentification );
        }

        /// <summary>
        /// The alias goes straight into the key. For example, alias "Crown" gives
        /// "IsHatAvailable_Crown".
        /// </summary>
        private static string GetIsHatAvailableKey( string hatAlias )
        {
            return string.Format( IS_HAT_AVAILABLE_KEY_FORMAT, hatAlias );
        }

        private static string GetIsCannonAvailableKey( string cannonAlias )
        {
            return string.Format( IS_CANNON_AVAILABLE_KEY_FORMAT, cannonAlias );
        }

        private static string GetAlreadyViewedStoreSessionKey( StoreTabs storeTab )
        {
            return string.Format( ALREADY_VIEWED_SECTION_IN_STORE_KEY_FORMAT, storeTab );
        }

        /// <summary>
        /// This key and the three after it are used only by the tries-counting methods further
        /// down.
        /// </summary>
        private static string GetNumberOfTrialsNeededToBeatLevelKey( LevelIdentification levelIdentification )
        {
            return string.Format( NUMBER_OF_TRIES_NEEDED_TO_BEAT_LEVEL_KEY_FORMAT, levelIdentification );
        }

        private static string GetNeedsToCountTriesToBeatLevelKey( LevelIdentification levelIdentification )
        {
            return string.Format( NEEDS_TO_COUNT_TRIES_TO_BEAT_LEVEL_KEY_FORMAT, levelIdentification );
        }

        private static string GetNumberOfTrialsNeededToBeatLevelWith3StarsKey( LevelIdentification levelIdentification )
        {
            return string.Format( NUMBER_OF_TRIES_NEEDED_TO_BEAT_LEVEL_WITH_3_STARS_KEY_FORMAT, levelIdentification );
        }

        private static string GetNeedsToCountTriesToBeatLevelWith3StarsKey( LevelIdentification levelIdentification )
        {
            return string.Format( NEEDS_TO_COUNT_TRIES_TO_BEAT_LEVEL_WITH_3_STARS_KEY_FORMAT, levelIdentification );
        }

        /// <summary>
        /// The parameter is named as a constraint but is only formatted into the key, like the
        /// other level helpers.
        /// </summary>
        private static string GetAlreadyToldCampaignHistoryKey( LevelIdentification levelConstraint )
        {
            return string.Format( ALREADY_TOLD_CAMPAIGN_HISTORY_FORMAT, levelConstraint );
        }

        /// <summary>
        /// The last-offered time and needs-to-show flag for a sale share one alias, so both must be
        /// called with the same alias text.
        /// </summary>
        private static string GetLastTimeOfferedSaleKey( string alias )
        {
            return string.Format( LAST_TIME_OFFERED_SALE_KEY_FORMAT, alias );
        }

        private static string GetNeedsToShowSaleKey( string alias )
        {
            return string.Format( NEEDS_TO_SHOW_SALE_KEY_FORMAT, alias );
        }

        /// <summary>
        /// The default is 0, so a tab never marked reads as not yet viewed.
        /// </summary>
        public static bool AlreadyViewedStoreSession( StoreTabs storeTab )
        {
            return PersistenceManager.GetInt32( GetAlreadyViewedStoreSessionKey( storeTab ), 0 ) == 1;
        }

        public static void SetAlreadyViewedStoreSession( StoreTabs storeTab, bool viewed )
        {
            PersistenceManager.SetInt32( GetAlreadyViewedStoreSessionKey( storeTab ), viewed ? 1 : 0 );
        }

        /// <summary>
        /// The default is 1, so a tutorial with no stored flag reads true. Writing false is what
        /// stops it from being offered again.
        /// </summary>
        public static bool NeedsToPlayTutorial( Tutorials tutorialIdentifier )
        {
            return PersistenceManager.GetInt32( GetNeedsToPlayTutorialKey( tutorialIdentifier ), 1 ) == 1;
        }

        public static void SetNeedsToPlayTutorial( Tutorials tutorialIdentifier, bool needsToPlay )
        {
            PersistenceManager.SetInt32( GetNeedsToPlayTutorialKey( tutorialIdentifier ), needsToPlay ? 1 : 0 );
        }

        /// <summary>
        /// A consumable with no stored flag reads unavailable. Only a stored 1 makes it true.
        /// </summary>
        public static bool IsConsumableAvailable( Consumables consumable )
        {
            return PersistenceManager.GetInt32( GetIsConsumableAvailableKey( consumable ), 0 ) == 1;
        }

        public static void SetConsumableAvailable( Consumables consumable, bool isAvailable )
        {
            PersistenceManager.SetInt32( GetIsConsumableAvailableKey( consumable ), isAvailable ? 1 : 0 );
        }

        /// <summary>
        /// Any stored value other than 1 reads false, so a flag holds only 1 or 0 when written
        /// through these setters.
        /// </summary>
        public static bool OfferedReviewInLevel( LevelIdentification levelIdentification )
        {
            return PersistenceManager.GetInt32( GetOfferedReviewInlevelKey( levelIdentification ), 0 ) == 1;
        }

        public static void SetOfferedReviewInLevel( LevelIdentification levelIdentification, bool offered )
        {
            PersistenceManager.SetInt32( GetOfferedReviewInlevelKey( levelIdentification ), offered ? 1 : 0 );
        }

        /// <summary>
        /// A global opt-out. Callers combine it with the per-level flag above, since each is stored
        /// separately.
        /// </summary>
        public static bool ShouldNeverOfferReview()
        {
            return PersistenceManager.GetInt32( NEVER_OFFER_REVIEW_KEY, 0 ) == 1;
        }

        public static void SetShouldNeverOfferReview( bool shouldNeverOfferReview )
        {
            PersistenceManager.SetInt32( NEVER_OFFER_REVIEW_KEY, shouldNeverOfferReview ? 1 : 0 );
        }

        /// <summary>
        /// Reads false until the introduction is explicitly marked as shown.
        /// </summary>
        public static bool ShowedIntroduction()
        {
            return PersistenceManager.GetInt32( SHOWED_INTRODUCTION, 0 ) == 1;
        }

        public static void SetShowedIntroduction( bool showed )
        {
            PersistenceManager.SetInt32( SHOWED_INTRODUCTION, showed ? 1 : 0 );
        }

        /// <summary>
        /// Defaults to false. A separate AlreadySawVideoReward flag is kept under its own key.
        /// </summary>
        public static bool CanShowVideoReward()
        {
            return PersistenceManager.GetInt32( CAN_SHOW_VIDEO_REWARD, 0 ) == 1;
        }

        public static void SetCanShowVideoReward( bool canShow )
        {
            PersistenceManager.SetInt32( CAN_SHOW_VIDEO_REWARD, canShow ? 1 : 0 );
        }

        /// <summary>
        /// First reads the stored name with a default of "NORMAL". If HatsDatabase no longer lists
        /// that name, it returns "NORMAL" but leaves the stale name in the store. For example, a
        /// stored "Crown" that has been removed from the database reads back as "NORMAL" on every
        /// call.
        /// </summary>
        public static string GetActualHat()
        {
            var actualHat = PersistenceManager.GetString( ACTUAL_HAT_KEY, "NORMAL" );
            if ( HatsDatabase.Instance.Entries.Contains( actualHat ) )
            {
                return actualHat;
            }
            return "NORMAL";
        }

        /// <summary>
        /// Names missing from HatsDatabase are silently ignored and the previous selection is kept.
        /// Callers get no signal that the write did not happen.
        /// </summary>
        public static void SetActualHat( string hatName )
        {
            if ( HatsDatabase.Instance.Entries.Contains( hatName ) )
            {
                PersistenceManager.SetString( ACTUAL_HAT_KEY, hatName );
            }
        }

        /// <summary>
        /// "NORMAL" is reported available without touching the store. hatName must not be null
        /// because Equals is called on it. The comparison is ordinal and case-sensitive, so
        /// "normal" goes through the store lookup instead.
        /// </summary>
        public static bool IsHatAvailable( string hatName )
        {
            if ( hatName.Equals( "NORMAL" ) )
            {
                return true;
            }
            return PersistenceManager.GetInt32( GetIsHatAvailableKey( hatName ), 0 ) == 1;
        }

        /// <summary>
        /// Writes for "NORMAL" are skipped, so the default hat can never be recorded as
        /// unavailable.
        /// </summary>
        public static void SetIsHatAvailable( string hatName, bool isAvailable )
        {
            if ( hatName.Equals( "NORMAL" ) == false )
            {
                PersistenceManager.SetInt32( GetIsHatAvailableKey( hatName ), isAvailable ? 1 : 0 );
            }
        }

        /// <summary>
        /// Mirrors GetActualHat against CannonsDatabase. An unknown stored name reads as "NORMAL"
        /// without the store being corrected.
        /// </summary>
        public static string GetActualCannon()
        {
            var actualCannon = PersistenceManager.GetString( ACTUAL_CANNON_KEY, "NORMAL" );
            if ( CannonsDatabase.Instance.Entries.Contains( actualCannon ) )
            {
                return actualCannon;
            }
            return "NORMAL";
        }

        /// <summary>
        /// Unknown cannon names are dropped without a write or any error.
        /// </summary>
        public static void SetActualCannon( string cannonName )
        {
            if ( CannonsDatabase.Instance.Entries.Contains( cannonName ) )
            {
                PersistenceManager.SetString( ACTUAL_CANNON_KEY, cannonName );
            }
        }

        /// <summary>
        /// "NORMAL" is always available. Any other name needs a stored 1, and a null name throws at
        /// Equals.
        /// </summary>
        public static bool IsCannonAvailable( string cannonName )
        {
            if ( cannonName.Equals( "NORMAL" ) )
            {
                return true;
            }
            return PersistenceManager.GetInt32( GetIsCannonAvailableKey( cannonName ), 0 ) == 1;
        }

        /// <summary>
        /// Skips "NORMAL" so its built-in availability cannot be overwritten.
        /// </summary>
        public static void SetIsCannonAvailable( string cannonName, bool isAvailable )
        {
            if ( cannonName.Equals( "NORMAL" ) == false )
            {
                PersistenceManager.SetInt32( GetIsCannonAvailableKey( cannonName ), isAvailable ? 1 : 0 );
            }
        }

        /// <summary>
        /// The default is 1, so the diamond box instruction counts as pending until it is set
        /// false. The mine and flag methods below follow the same pattern.
        /// </summary>
        public static bool NeedsToInstructDiamondBox()
        {
            return PersistenceManager.GetInt32( NEEDS_TO_INSTRUCT_DIAMOND_BOX_KEY, 1 ) == 1;
        }

        public static void SetNeedsToInstructDiamondBox( bool needsToInstruct )
        {
            PersistenceManager.SetInt32( NEEDS_TO_INSTRUCT_DIAMOND_BOX_KEY, needsToInstruct ? 1 : 0 );
        }

        public static bool NeedsToInstructMine()
        {
            return PersistenceManager.GetInt32( NEEDS_TO_INSTRUCT_MINE, 1 ) == 1;
        }

        public static void SetNeedsToInstructMine( bool needsToInstruct )
        {
            PersistenceManager.SetInt32( NEEDS_TO_INSTRUCT_MINE, needsToInstruct ? 1 : 0 );
        }

        public static bool NeedsToInstructFlag()
        {
            return PersistenceManager.GetInt32( NEEDS_TO_INSTRUCT_FLAG, 1 ) == 1;
        }

        public static void SetNeedsToInstructFlag( bool needsToInstruct )
        {
            PersistenceManager.SetInt32( NEEDS_TO_INSTRUCT_FLAG, needsToInstruct ? 1 : 0 );
        }

        /// <summary>
        /// Reads the text, defaulting to "0". long.TryParse sets its out value to 0 when parsing
        /// fails, so text such as "abc" yields 0, the same as a missing key. The success result is
        /// not checked.
        /// </summary>
        public static long GetGnomeCooldownTimeInSeconds()
        {
            var stringResult = PersistenceManager.GetString( GNOME_COOLDOWN_TIME_IN_SECONDS_KEY, "0" );
            long gnomeCooldown = 0;
            var isLong = long.TryParse( stringResult, out gnomeCooldown );
            return gnomeCooldown;
        }

        /// <summary>
        /// Writes the long with ToString so the getter can parse it back.
        /// </summary>
        public static void SetGnomeCooldownTimeInSeconds( long cooldownTimeInSeconds )
        {
            PersistenceManager.SetString( GNOME_COOLDOWN_TIME_IN_SECONDS_KEY, cooldownTimeInSeconds.ToString() );
        }

        /// <summary>
        /// Same parse-with-zero-fallback as the cooldown getter. A stored "1234" returns 1234, and
        /// anything unparsable returns 0.
        /// </summary>
        public static long GetGnomeLastTimeShown()
        {
            var stringResult = PersistenceManager.GetString( GNOME_LAST_TIME_SHOWN_KEY, "0" );
            long gnomeLastTime = 0;
            var isLong = long.TryParse( stringResult, out gnomeLastTime );
            return gnomeLastTime;
        }

        public static void SetGnomeLastTimeShown( long lastTimeShown )
        {
            PersistenceManager.SetString( GNOME_LAST_TIME_SHOWN_KEY, lastTimeShown.ToString() );
        }

        /// <summary>
        /// Returns the stored index, or 0 when none exists.
        /// </summary>
        public static int GetActualIndexOfReviewText()
        {
            return PersistenceManager.GetInt32( ACTUAL_INDEX_OF_REVIEW_TEXT_KEY, 0 );
        }

        public static void SetActualIndexOfReviewText( int actualIndex )
        {
            PersistenceManager.SetInt32( ACTUAL_INDEX_OF_REVIEW_TEXT_KEY, actualIndex );
        }

        /// <summary>
        /// The default is 1, so counting is on for every level until it is switched off for that
        /// level.
        /// </summary>
        public static bool NeedsToCountTriesToBeatLevel( LevelIdentification levelIdentification )
        {
            return PersistenceManager.GetInt32( GetNeedsToCountTriesToBeatLevelKey( levelIdentification ), 1 ) == 1;
        }

        public static void SetNeedsToCountTriesToBeatLevel( LevelIdentification levelIdentification, bool needsToCount )
        {
            PersistenceManager.SetInt32( GetNeedsToCountTriesToBeatLevelKey( levelIdentification ), needsToCount ? 1 : 0 );
        }

        /// <summary>
        /// Returns 0 for a level with no stored count. The caller is expected to read, add and
        /// write back through the setter.
        /// </summary>
        public static int GetNumberOfTriesNeededToBeatLevel( LevelIdentification levelIdentification )
        {
            return PersistenceManager.GetInt32( GetNumberOfTrialsNeededToBeatLevelKey( levelIdentification ), 0 );
        }

        /// <summary>
        /// Overwrites the whole count. No increment happens here.
        /// </summary>
        public static void SetNumberOfTriesNeededToBeatLevel( LevelIdentification levelIdentification, int numberOfTries )
        {
            PersistenceManager.SetInt32( GetNumberOfTrialsNeededToBeatLevelKey( levelIdentification ), numberOfTries );
        }

        /// <summary>
        /// A separate flag from the plain-completion one, so the two counts can stop at different
        /// times for the same level.
        /// </summary>
        public static bool NeedsToCountTriesToBeatLevelWith3Stars( LevelIdentification levelIdentification )
        {
            return PersistenceManager.GetInt32( GetNeedsToCountTriesToBeatLevelWith3StarsKey( levelIdentification ), 1 ) == 1;
        }

        public static void SetNeedsToCountTriesToBeatLevelWith3Stars( LevelIdentification levelIdentification, bool needsToCount )
        {
            PersistenceManager.SetInt32( GetNeedsToCountTriesToBeatLevelWith3StarsKey( levelIdentification ), needsToCount ? 1 : 0 );
        }

        /// <summary>
        /// The three-star count is kept apart from the plain count and also defaults to 0.
        /// </summary>
        public static int GetNumberOfTriesNeededToBeatLevelWith3Stars( LevelIdentification levelIdentification )
        {
            return PersistenceManager.GetInt32( GetNumberOfTrialsNeededToBeatLevelWith3StarsKey( levelIdentification ), 0 );
        }

        public static void SetNumberOfTriesNeededToBeatLevelWith3Stars( LevelIdentification levelIdentification, int numberOfTries )
        {
            PersistenceManager.SetInt32( GetNumberOfTrialsNeededToBeatLevelWith3StarsKey( levelIdentification ), numberOfTries );
        }

        /// <summary>
        /// Separates "never written" from "written as 0". HasBroadcastedFirstSessionEvent returns
        /// false in both cases, so only this check tells them apart.
        /// </summary>
        public static bool ContainsHasBroadcastedFirstSessionEventKey()
        {
            return PersistenceManager.HasKey( HAS_BROADCASTED_FIRST_SESSION_EVENT );
        }

        public static bool HasBroadcastedFirstSessionEvent()
        {
            return PersistenceManager.GetInt32( HAS_BROADCASTED_FIRST_SESSION_EVENT, 0 ) == 1;
        }

        public static void SetHasBroadcastedFirstSessionEvent( bool hasBroadcastedFirstSessionEvent )
        {
            PersistenceManager.SetInt32( HAS_BROADCASTED_FIRST_SESSION_EVENT, hasBroadcastedFirstSessionEvent ? 1 : 0 );
        }

        /// <summary>
        /// Stored as float, so whole-number totals stay exact only up to 16,777,216. Beyond that,
        /// adding 1 may not change the stored value.
        /// </summary>
        public static float GetTotalDiamondsEverCollected()
        {
            return PersistenceManager.GetFloat( TOTAL_DIAMONDS_EVER_COLLECTED, 0 );
        }

        public static void SetTotalDiamondsEverCollected( float quantity )
        {
            PersistenceManager.SetFloat( TOTAL_DIAMONDS_EVER_COLLECTED, quantity );
        }

        /// <summary>
        /// An int counter defaulting to 0. Updating it takes a get followed by a set, because no
        /// increment method exists.
        /// </summary>
        public static int GetTotalMinesEverTouched()
        {
            return PersistenceManager.GetInt32( TOTAL_MINES_EVER_TOUCHED, 0 );
        }

        public static void SetTotalMinesEverTouched( int quantity )
        {
            PersistenceManager.SetInt32( TOTAL_MINES_EVER_TOUCHED, quantity );
        }

        public static int GetTotalGnomesEverKilled()
        {
            return PersistenceManager.GetInt32( TOTAL_GNOMES_EVER_KILLED, 0 );
        }

        public static void SetTotalGnomesEverKilled( int quantity )
        {
            PersistenceManager.SetInt32( TOTAL_GNOMES_EVER_KILLED, quantity );
        }

        public static int GetTotalVideosEverWatched()
        {
            return PersistenceManager.GetInt32( TOTAL_VIDEOS_EVER_WATCHED, 0 );
        }

        public static void SetTotalVideosEverWatched( int quantity )
        {
            PersistenceManager.SetInt32( TOTAL_VIDEOS_EVER_WATCHED, quantity );
        }

        /// <summary>
        /// Kept as int, unlike the float diamond totals around it.
        /// </summary>
        public static int GetTotalDiamondsEarnedFromEnemies()
        {
            return PersistenceManager.GetInt32( TOTAL_DIAMONDS_EARNED_FROM_ENEMIES, 0 );
        }

        public static void SetTotalDiamondsEarnedFromEnemies( int quantity )
        {
            PersistenceManager.SetInt32( TOTAL_DIAMONDS_EARNED_FROM_ENEMIES, quantity );
        }

        /// <summary>
        /// The overall spent total is stored separately from the per-category totals below. Nothing
        /// here keeps them equal to each other.
        /// </summary>
        public static float GetTotalDiamondsEverSpent()
        {
            return PersistenceManager.GetFloat( TOTAL_DIAMONDS_EVER_SPENT, 0 );
        }

        public static void SetTotalDiamondsEverSpent( float quantity )
        {
            PersistenceManager.SetFloat( TOTAL_DIAMONDS_EVER_SPENT, quantity );
        }

        public static float GetTotalDiamondsEverSpentWithConsumables()
        {
            return PersistenceManager.GetFloat( TOTAL_DIAMONDS_EVER_SPENT_WITH_CONSUMABLES, 0 );
        }

        public static void SetTotalDiamondsEverSpentWithConsumables( float quantity )
        {
            PersistenceManager.SetFloat( TOTAL_DIAMONDS_EVER_SPENT_WITH_CONSUMABLES, quantity );
        }

        public static float GetTotalDiamondsEverSpentWithHats()
        {
            return PersistenceManager.GetFloat( TOTAL_DIAMONDS_EVER_SPENT_WITH_HATS, 0 );
        }

        public static void SetTotalDiamondsEverSpentWithHats( float quantity )
        {
            PersistenceManager.SetFloat( TOTAL_DIAMONDS_EVER_SPENT_WITH_HATS, quantity );
        }

        public static float GetTotalDiamondsEverSpentWithCannons()
        {
            return PersistenceManager.GetFloat( TOTAL_DIAMONDS_EVER_SPENT_WITH_CANNONS, 0 );
        }

        public static void SetTotalDiamondsEverSpentWithCannons( float quantity )
        {
            PersistenceManager.SetFloat( TOTAL_DIAMONDS_EVER_SPENT_WITH_CANNONS, quantity );
        }

        public static float GetTotalDiamondsEarnedFromMines()
        {
            return PersistenceManager.GetFloat( TOTAL_DIAMONDS_EARNED_FROM_MINES, 0 );
        }

        public static void SetTotalDiamondsEarnedFromMines( float quantity )
        {
            PersistenceManager.SetFloat( TOTAL_DIAMONDS_EARNED_FROM_MINES, quantity );
        }

        public static float GetTotalDiamondsEarnedFromGnomes()
        {
            return PersistenceManager.GetFloat( TOTAL_DIAMONDS_EARNED_FROM_GNOMES, 0 );
        }

        public static void SetTotalDiamondsEarnedFromGnomes( float quantity )
        {
            PersistenceManager.SetFloat( TOTAL_DIAMONDS_EARNED_FROM_GNOMES, quantity );
        }

        public static float GetTotalDiamondsEarnedFromVideos()
        {
            return PersistenceManager.GetFloat( TOTAL_DIAMONDS_EARNED_FROM_VIDEOS, 0 );
        }

        public static void SetTotalDiamondsEarnedFromVideos( float quantity )
        {
            PersistenceManager.SetFloat( TOTAL_DIAMONDS_EARNED_FROM_VIDEOS, quantity );
        }

        /// <summary>
        /// Another float total with the same 0 default as the other earned-from totals.
        /// </summary>
        public static float GetTotalDiamondsEarnedFromInApp()
        {
            return PersistenceManager.GetFloat( TOTAL_DIAMONDS_EARNED_FROM_IN_APP, 0 );
        }

        public static void SetTotalDiamondsEarnedFromInApp( float quantity )
        {
            PersistenceManager.SetFloat( TOTAL_DIAMONDS_EARNED_FROM_IN_APP, quantity );
        }

        public static float GetTotalDiamondsEverSpentWithSkip()
        {
            return PersistenceManager.GetFloat( TOTAL_DIAMONDS_EVER_SPENT_WITH_SKIP, 0 );
        }

        public static void SetTotalDiamondsEverSpentWithSkip( float quantity )
        {
            PersistenceManager.SetFloat( TOTAL_DIAMONDS_EVER_SPENT_WITH_SKIP, quantity );
        }

        public static float GetTotalDiamondsEverSpentWithLevelUnlock()
        {
            return PersistenceManager.GetFloat( TOTAL_DIAMONDS_EVER_SPENT_WITH_LEVEL_UNLOCK, 0 );
        }

        public static void SetTotalDiamondsEverSpentWithLevelUnlock( float quantity )
        {
            PersistenceManager.SetFloat( TOTAL_DIAMONDS_EVER_SPENT_WITH_LEVEL_UNLOCK, quantity );
        }

        /// <summary>
        /// Defaults to false until a purchase is recorded through the setter.
        /// </summary>
        public static bool HasMadeInApp()
        {
            return PersistenceManager.GetInt32( HAS_MADE_INAPP, 0 ) == 1;
        }

        public static void SetHasMadeInApp( bool hasMadeInApp )
        {
            PersistenceManager.SetInt32( HAS_MADE_INAPP, hasMadeInApp ? 1 : 0 );
        }

        /// <summary>
        /// Lets a caller tell whether the first-open time was ever stored, because
        /// GetFirstTimeOpenedGame returns 0 either way.
        /// </summary>
        public static bool HasFirstTimeOpenedGameKey()
        {
            return PersistenceManager.HasKey( FIRST_TIME_OPENED_GAME );
        }

        /// <summary>
        /// Parses the stored text back to a long. A missing or unparsable value gives 0.
        /// </summary>
        public static long GetFirstTimeOpenedGame()
        {
            var stringResult = PersistenceManager.GetString( FIRST_TIME_OPENED_GAME, "0" );
            long firstTimeTicks = 0;
            var isLong = long.TryParse( stringResult, out firstTimeTicks );
            return firstTimeTicks;
        }

        public static void SetFirstTimeOpenedGame( long ticks )
        {
            PersistenceManager.SetString( FIRST_TIME_OPENED_GAME, ticks.ToString() );
        }

        /// <summary>
        /// Returns the stored long as it is. Any conversion to days is left to the caller.
        /// </summary>
        public static long GetLastTimeBroadcastedOpenedTheGameAfterDays()
        {
            var stringResult = PersistenceManager.GetString( LAST_TIME_BROADCASTED_OPENED_THE_GAME, "0" );
            long lastTimeTicks = 0;
            var isLong = long.TryParse( stringResult, out lastTimeTicks );
            return lastTimeTicks;
        }

        public static void SetLastTimeBroadcastedOpenedTheGameAfterDays( long lastTimeTicks )
        {
            PersistenceManager.SetString( LAST_TIME_BROADCASTED_OPENED_THE_GAME, lastTimeTicks.ToString() );
        }

        /// <summary>
        /// False until set. This flag has no link to HasMadeInApp, which is stored separately.
        /// </summary>
        public static bool HasNoAds()
        {
            return PersistenceManager.GetInt32( HAS_NO_ADS, 0 ) == 1;
        }

        public static void SetHasNoAds( bool hasNoAds )
        {
            PersistenceManager.SetInt32( HAS_NO_ADS, hasNoAds ? 1 : 0 );
        }

        public static bool AlreadySawVideoReward()
        {
            return PersistenceManager.GetInt32( ALREADY_SAW_VIDEO_REWARD, 0 ) == 1;
        }

        public static void SetAlreadySawVideoReward( bool alreadySaw )
        {
            PersistenceManager.SetInt32( ALREADY_SAW_VIDEO_REWARD, alreadySaw ? 1 : 0 );
        }

        /// <summary>
        /// One flag covers both events named in the key. Once set, neither event is distinguished
        /// from the other.
        /// </summary>
        public static bool BroadcastedFirstSessionClosedTheGameOrOpenedLevel()
        {
            return PersistenceManager.GetInt32( BROADCASTED_FIRST_SESSION_CLOSED_THE_GAME_OR_OPENED_LEVEL, 0 ) == 1;
        }

        public static void SetBroadcastedFirstSessionClosedTheGameOrOpenedLevel( bool broadcasted )
        {
            PersistenceManager.SetInt32( BROADCASTED_FIRST_SESSION_CLOSED_THE_GAME_OR_OPENED_LEVEL, broadcasted ? 1 : 0 );
        }

        /// <summary>
        /// Tracks whether the permission question was asked, separately from its answer in
        /// IsNotificationAllowed.
        /// </summary>
        public static bool AlreadyAskedForNotificationPermissions()
        {
            return PersistenceManager.GetInt32( ALREADY_ASKED_FOR_NOTIFICATION_PERMISSIONS_KEY, 0 ) == 1;
        }

        public static void SetAlreadyAskedForNotificationPermissions( bool asked )
        {
            PersistenceManager.SetInt32( ALREADY_ASKED_FOR_NOTIFICATION_PERMISSIONS_KEY, asked ? 1 : 0 );
        }

        /// <summary>
        /// Defaults to false, so notifications count as not allowed until stored otherwise.
        /// </summary>
        public static bool IsNotificationAllowed()
        {
            return PersistenceManager.GetInt32( IS_NOTIFICATION_ALLOWED_KEY, 0 ) == 1;
        }

        public static void SetIsNotificationAllowed( bool allowed )
        {
            PersistenceManager.SetInt32( IS_NOTIFICATION_ALLOWED_KEY, allowed ? 1 : 0 );
        }

        /// <summary>
        /// Defaults to false, while the related instruction flag below defaults to true.
        /// </summary>
        public static bool NeedsToShowReviewButton()
        {
            return PersistenceManager.GetInt32( NEEDS_TO_SHOW_REVIEW_BUTTON, 0 ) == 1;
        }

        public static void SetNeedsToShowReviewButton( bool needsToShow )
        {
            PersistenceManager.SetInt32( NEEDS_TO_SHOW_REVIEW_BUTTON, needsToShow ? 1 : 0 );
        }

        /// <summary>
        /// The default is 1, so the review-button instruction is pending until it is set false.
        /// </summary>
        public static bool NeedsToInstructReviewButton()
        {
            return PersistenceManager.GetInt32( NEEDS_TO_INSTRUCT_REVIEW_BUTTON, 1 ) == 1;
        }

        public static void SetNeedsToInstructReviewButton( bool needsToInstruct )
        {
            PersistenceManager.SetInt32( NEEDS_TO_INSTRUCT_REVIEW_BUTTON, needsToInstruct ? 1 : 0 );
        }

        /// <summary>
        /// Reads false for any level whose flag was never written.
        /// </summary>
        public static bool AlreadyToldCampaignHistory( LevelIdentification levelConstraint )
        {
            return PersistenceManager.GetInt32( GetAlreadyToldCampaignHistoryKey( levelConstraint ), 0 ) == 1;
        }

        public static void SetAlreadyToldCampaignHistory( LevelIdentification levelConstraint, bool alreadyTold )
        {
            PersistenceManager.SetInt32( GetAlreadyToldCampaignHistoryKey( levelConstraint ), alreadyTold ? 1 : 0 );
        }

        /// <summary>
        /// Per-alias version of the long parsing used above. A missing key or bad text returns 0.
        /// </summary>
        public static long GetLastTimeOfferedSale( string alias )
        {
            long lastTimeOfferedSale = 0;
            var stringValue = PersistenceManager.GetString( GetLastTimeOfferedSaleKey( alias ), "0" );
            long.TryParse( stringValue, out lastTimeOfferedSale );
            return lastTimeOfferedSale;
        }

        public static void SetLastTimeOfferedSale( string alias, long ticks )
        {
            PersistenceManager.SetString( GetLastTimeOfferedSaleKey( alias ), ticks.ToString() );
        }

        /// <summary>
        /// The default is 1, so a sale alias with no stored flag reads as needing to be shown.
        /// </summary>
        public static bool NeedsToShowSale( string alias )
        {
            return PersistenceManager.GetInt32( GetNeedsToShowSaleKey( alias ), 1 ) == 1;
        }

        public static void SetNeedsToShowSale( string alias, bool needsToShow )
        {
            PersistenceManager.SetInt32( GetNeedsToShowSaleKey( alias ), needsToShow ? 1 : 0 );
        }

        /// <summary>
        /// A global switch that defaults to false, independent of the per-alias flags.
        /// </summary>
        public static bool CanShowSales()
        {
            return PersistenceManager.GetInt32( CAN_SHOW_SALES, 0 ) == 1;
        }

        public static void SetCanShowSales( bool canShow )
        {
            PersistenceManager.SetInt32( CAN_SHOW_SALES, canShow ? 1 : 0 );
        }

        /// <summary>
        /// An empty default marks "not set", and that case returns null. Otherwise the text is
        /// passed to LevelIdentification.FromStringValue, so a value only round-trips if that
        /// parser accepts what the setter's ToString writes.
        /// </summary>
        public static LevelIdentification GetHigherAvailableLevel()
        {
            var higherAvailableLevel = PersistenceManager.GetString( HIGHER_AVAILABLE_LEVEL, string.Empty );
            if ( string.IsNullOrEmpty( higherAvailableLevel ) == false )
            {
                return LevelIdentification.FromStringValue( higherAvailableLevel );
            }
            return null;
        }

        /// <summary>
        /// Passing null writes an empty string, which the getter maps back to null. This is how the
        /// stored level is cleared.
        /// </summary>
        public static void SetHigherAvailableLevel( LevelIdentification levelIdentification )
        {
            PersistenceManager.SetString( HIGHER_AVAILABLE_LEVEL, levelIdentification != null ? levelIdentification.ToString() : string.Empty );
        }
    }
}
