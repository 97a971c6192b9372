using System.Collections.Generic;

public enum DMGradeItemType
{
    None,
    Home,
    Play,
    Game,
}

public enum DMGradeExpCalculateType
{
    Square,
    Cube,
    Lv1xN,
    Lv1xSquare,
    Lv1xCube,
}

public enum DMGradeSumType
{
    Bronze,
    Silver,
    Gold,
    Diamond,
    /// <summary>
    /// Count is a sentinel, not a grade: being last it equals the number of grades before it, 4
    /// here, so any new grade goes above it to keep Count equal to the total.
    /// </summary>
    Count,
}

/// <summary>
/// HomeToPlay and PlayToHome are separate members, so a test for Home or Play alone never matches a
/// transition.
/// </summary>
public enum DMGameSceneState
{
    None,
    Home,
    HomeNoneUI,
    Play,
    HomeToPlay,
    PlayToHome,
}

/// <summary>
/// Values run 0 to 3 from lowest to highest quality, so reordering changes the meaning of any
/// stored int or ordinal comparison.
/// </summary>
public enum DMGameQuality
{
    Lowest,
    Low,
    Med,
    High,
}

public enum AN_CameraCaptureType
    {
        Thumbnail,
        FullSizePhoto,
    }

public enum AN_PlusBtnSize
    {
        SIZE_SMALL,
        SIZE_MEDIUM,
        SIZE_TALL,
        SIZE_STANDARD,
    }

public enum AN_PlusBtnAnnotation
    {
        ANNOTATION_NONE,
        ANNOTATION_BUBBLE,
        ANNOTATION_INLINE,
    }

/// <summary>
/// Members 0 to 4 line up by value with IOSDialogResult; CLOSED, 5, has no iOS counterpart, and a
/// cast across gives an unnamed value.
/// </summary>
public enum AndroidDialogResult
    {
        YES,
        NO,
        RATED,
        REMIND,
        DECLINED,
        CLOSED,
    }

public enum GoogleGender
    {

        Unknown = 0,
        Male = 1,
        Female = 2,
    }

public enum GooglePurchaseState
    {
        PURCHASED = 0,
        CANCELED,
        REFUNDED,
    }

/// <summary>
/// These values follow the Android Activity result codes, where success is -1 and cancel is 0, so
/// they cannot be renumbered.
/// </summary>
public enum AdroidActivityResultCodes
    {
            RESULT_OK = -1,
            RESULT_CANCELED = 0,
            RESULT_FIRST_USER = 1,
    }

public enum AN_LicenseRequestResult
    {
        RESULT_LICENSED,
        RESULT_RETRY,
        RESULT_NOT_LICENSED,
        ERROR_CHECK_IN_PROGRESS,
        ERROR_INVALID_PACKAGE_NAME,
        ERROR_INVALID_PUBLIC_KEY,
        ERROR_MISSING_PERMISSION,
        ERROR_NON_MATCHING_UID,
        ERROR_NOT_MARKET_MANAGED,
        ERROR_UNKNOWN,
    }

public enum IngredientUnit
{
    Spoon,
    Cup,
    Bowl,
    Piece,
}

public enum iAdGravity
{
    TOP,
    BOTTOM
}

/// <summary>
/// UNKNOWN takes 0, so PNG is 1 and JPG 2, one above IOSGalleryLoadImageFormat; a direct int cast
/// between the two picks the wrong format.
/// </summary>
public enum TextureType
{
    UNKNOWN,
    PNG,
    JPG
}

public enum TextureDefinition
{
    SD,
    HD,
    UHD
}

public enum ScreenPosition
    {
        UpperLeft,
        UpperMiddle,
        UpperRight,
        
        Left,
        Middle,
        Right,
        
        LowerLeft,
        LowerMiddle,
        LowerRight
    }

namespace AnimationOrTween
{
    /// <summary>
    /// Values are signs, -1, 0 and +1, and DisableCondition uses the same numbers, so the two
    /// compare as ints.
    /// </summary>
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay,
        IgnoreDisabledState,
    }
}

namespace ChartboostSDK
{
        public enum CBStatusBarBehavior
	{
	    Ignore,
	    RespectButtons,
	    Respect
	}
}
public enum IOSTransactionErrorCode
	{

		/**  Unknown error. */
		SKErrorUnknown = 0,

		/** Client is not allowed toissue the request, etc. */
		SKErrorClientInvalid,

		/** User cancelled the request, etc. */
		SKErrorPaymentCancelled,

		/** Purchase identifier was invalid, etc. */
		SKErrorPaymentInvalid,

		/** This device is not allowed to make the payment. */
		SKErrorPaymentNotAllowed,

		/** Product is not available in the current storefront. */
		SKErrorStoreProductNotAvailable
	}

/// <summary>
/// Numbering starts at 1, so an unset field, 0, is none of the modes.
/// </summary>
public enum IOSDateTimePickerMode {

	/** Time only mode. */
	Time = 1,

	/** Date only mode. */
	Date = 2,

	/** Shows both with time first. */
	DateAndTime = 3,

	/** Countdown Timer Mode */
	CountdownTimer = 4
}

public enum IOSGalleryLoadImageFormat {

		/** Load image data in PNG format. */
		PNG = 0,

		/** Load image data in JPEG format. */
		JPEG = 1
	}

public enum IOSDialogResult {

		/** Positive answer was selected */
		YES = 0,

		/** Negative answer was selected */
		NO = 1,

		/** User seleced Rate button */
		RATED = 2,
		
		/** User selected Remind button */
		REMIND = 3,

		/** User selected Declined button */
		DECLINED = 4
	}

public enum InAppPurchaseState {
		Purchased = 0,
		Failed = 1,
		Deferred = 2,
		Restored = 3
	}

public enum UniRateMarketType
{
    GooglePlay,
    AmazonAppstore
}

public enum GCBoardTimeSpan
    {
        TODAY,
        WEEK,
        ALL_TIME
    }

/// <summary>
/// FRIENDS is 0 here but 1 in GPCollectionType, so an int cast between the two swaps friends and
/// global.
/// </summary>
public enum GCCollectionType
    {
        FRIENDS,
        GLOBAL
    }

public enum GameCenterDataSendType
    {
        RELIABLE, UNRELIABLE
    }

/// <summary>
/// RELIABLE is 0 and UNRELIABLE 1 in each of the send-type enums, so an int carries over between
/// them unchanged.
/// </summary>
public enum GP_RTM_MessageType	{
				Reliable = 0,
				Unreliable = 1
	}

public enum GPConnectionState {
		/**
	 	* The client has not been configured and will not attempt to reconnect.
	 	*/
		STATE_UNCONFIGURED = 0,
		/**
	 	* The client has not connected to the API or has deliberately disconnected.
	 	*/
		STATE_DISCONNECTED = 1,
		/**
	 	* The initial connection an attempt to reconnect are ongoing.
	 	*/
		STATE_CONNECTING = 2,
		/**
	 	* The client is connected to the API and may make API calls.
	 	*/
		STATE_CONNECTED = 3
	}

 /**
        * Sort order of results to quests methods.
        */
public enum GP_QuestSortOrder {

		/**
		* Lists quests by which ones were just updated.
		*/
		SORT_ORDER_RECENTLY_UPDATED_FIRST = 0,

		/**
		* Lists quests by which ones are ending soon.
		*/
		SORT_ORDER_ENDING_SOON_FIRST = 1
	}

 /**
        * Sort order of results to match collection methods.
        */
public enum GP_TBM_MatchesSortOrder {

			/**
			* Lists matches by which ones were just updated.
			*/
			SORT_ORDER_MOST_RECENT_FIRST = 0,

			/**
			* Lists matches by which ones need action first.
			* Sorted by the social aggregate algorithm.
			*/
			SORT_ORDER_SOCIAL_AGGREGATION = 1
	}

public enum GP_InvitationType {

	INVITATION_TYPE_REAL_TIME = 0,

	INVITATION_TYPE_TURN_BASED = 1
}

public enum GP_GamesActivityResultCodes {

			/// <summary>
			/// The first three repeat the Activity result codes; the game-service codes start at
			/// 10001.
			/// </summary>
			RESULT_OK = -1,
			RESULT_CANCELED = 0,
			RESULT_FIRST_USER = 1,

			RESULT_RECONNECT_REQUIRED = 10001,
			RESULT_SIGN_IN_FAILED = 10002,
			RESULT_LICENSE_FAILED = 10003,
			RESULT_APP_MISCONFIGURED = 10004,
			RESULT_LEFT_ROOM = 10005,

			RESULT_NETWORK_FAILURE = 10006,
			RESULT_SEND_REQUEST_FAILED = 10007,

			RESULT_INVALID_ROOM = 10008

	}

/// <summary>
/// Values are explicit and gapped, 7 to 14 and 15 to 2000, to match the codes the service reports;
/// an implicit member added at the end would become 2004.
/// </summary>
public enum GP_AppStateStatusCodes {

			/**
		 * Status code indicating a successful operation.
		 */
			STATUS_OK = 0,

			/**
		 * Status code indicating there was an internal error.
		 */
			STATUS_INTERNAL_ERROR = 1,

			/**
		 * Status code indicating a network error that is recoverable by reconnecting.
		 *
		 * <p>When this error is received, apps should call disconnect() and then connect() to re-establish the
		 * connection to the server.
		 */
			STATUS_CLIENT_RECONNECT_REQUIRED = 2,

			/**
		 * Status code indicating a network error that the networking library was
		 * not able to resolve.
		 */
			STATUS_NETWORK_ERROR_STALE_DATA = 3,

			/**
		 * Status code indicating a network error due to lack of data connection.
		 */
			STATUS_NETWORK_ERROR_NO_DATA = 4,

			/**
		 * Status code indicating a network error where the operation is already
		 * enqueued.
		 */
			STATUS_NETWORK_ERROR_OPERATION_DEFERRED = 5,

			/**
		 * Status code indicating a network error for temporary failure.
		 */
			STATUS_NETWORK_ERROR_OPERATION_FAILED = 6,

			/**
		 * Status code indicating developer error.
		 */
			STATUS_DEVELOPER_ERROR = 7,

			/**
		 * Status code indicating the operation was interrupted (e.g. the UI
		 * closed unexpected).
		 */
			STATUS_INTERRUPTED = 14,

			/**
		 * Status code indicating the operation timed out.
		 *
		 * @hide
		 */
			STATUS_TIMEOUT = 15,


			/**
		 * Indicates that you are trying to update to an older version of the state, when you need
		 * to merge against the newer version first.
		 */
			STATUS_WRITE_OUT_OF_DATE_VERSION = 2000,

			/**
		 * Status code indicating you have exceeded your maximum quota to write to the
		 * cloud.
		 */
			STATUS_WRITE_SIZE_EXCEEDED = 2001,

			/**
		 * Indicates you attempted to access a state key that does not exist.
		 */
			STATUS_STATE_KEY_NOT_FOUND = 2002,

			/**
		 * Indicates you attempted to create too many state keys.
		 */
			STATUS_STATE_KEY_LIMIT_EXCEEDED = 2003,

	}

    public enum GP_RTM_RoomStatus
    {
        /// <summary>
        /// ROOM_VARIANT_DEFAULT, -1, sits below the room statuses, which run 0 to 3.
        /// </summary>
        ROOM_VARIANT_DEFAULT = -1,

        ROOM_STATUS_INVITING = 0,

        ROOM_STATUS_AUTO_MATCHING = 1,

        ROOM_STATUS_CONNECTING = 2,

        ROOM_STATUS_ACTIVE = 3,
    }

       /**
         * Game request type.
         */
public enum GPGameRequestType	{

			/**
				* Request to gift an in-game item.
				*/
			TYPE_GIFT = 1,

			/**
				* Request for an in-game item.
				*/
			TYPE_WISH = 2
		}

       public enum GP_RTM_PackageType {
			RELIABLE 	= 0,
			UNRELIABLE 	= 1
		}

    public enum GP_RTM_ParticipantStatus
    {
        /**
		 * The participant has not yet been invited, probably still auto-matching.
		 */
        STATUS_NOT_INVITED_YET = 0,

        /**
		 * The participant has been invited to join the room.
		 */
        STATUS_INVITED = 1,

        /**
		 * The participant has joined the room.
		 */
        STATUS_JOINED = 2,

        /**
		 * The participant declined the invitation.
		 */
        STATUS_DECLINED = 3,

        /**
		 * The participant left the room.
		 */
        STATUS_LEFT = 4,

        /**
		 * The participant has finished playing.
		 * This is not enough to start the game.
		 * Please ensure all participants have STATUS_FINISHED before starting the match.
		 */
        STATUS_FINISHED = 5,

        /**
		 * The participant is not responding and they may want to leave the room.
		 */
        STATUS_UNRESPONSIVE = 6
    }

       public enum GPAchievementType {
			/**
		 	* Standard achievement type that gets unlocked once.
		 	*/
			TYPE_STANDARD = 0,

			/**
		 	* Achievement that requires incremental progress towards its goal.
		 	*/
			TYPE_INCREMENTAL = 1
		}

    /// <summary>
    /// Numbering starts at 1, so 0 is not a quest state.
    /// </summary>
    public enum GP_QuestState
    {
        /**
		 * The quest hasn't started yet, but will.
		 */
        STATE_UPCOMING = 1,

        /**
		 * The Quest is currently running.
		 */
        STATE_OPEN = 2,

        /**
		 * The Quest has been accepted.
		 */
        STATE_ACCEPTED = 3,

        /**
		 * Quest completed! Claim your rewards!
		 */
        STATE_COMPLETED = 4,

        /**
		 * The quest has expired, but you may have still completed requirements.
		 */
        STATE_EXPIRED = 5,

        /**
		 * End state for a user.
		 */
        STATE_FAILED = 6
    }

	public enum GPAchievementState {
			/**
	 	* The achievement is unlockedthe player has already earned this achievement.
		 */
			STATE_UNLOCKED = 0,

			/**
		* The achievement is visible, but has not yet been unlocked.
		 */
			STATE_REVEALED = 1,

			/**
		* The achievement is hidden. Its name and description are masked from the UI.
		 */
			STATE_HIDDEN = 2
		}

       public enum GP_TBM_MatchStatus
    {
        /**
		 * The match has been created, but still requires players to be auto-matched.
		 */
        MATCH_STATUS_AUTO_MATCHING = 0,

        /**
		 * The match is active, but hasn't finished.
		 */
        MATCH_STATUS_ACTIVE = 1,

        /**
		 * The match is complete, and the winner has been decided.
		 */
        MATCH_STATUS_COMPLETE = 2,

        /**
		 * The match has expired and can no longer be worked on.
		 */
        MATCH_STATUS_EXPIRED = 3,

        /**
		 * The match was canceled by the game.
		 */
        MATCH_STATUS_CANCELED = 4
    }

    public enum GP_TBM_MatchTurnStatus
    {
        /**
		 * Invited to join in a new match.
		 */
        MATCH_TURN_STATUS_INVITED = 0,

        /**
		 * A turn is required for the local player to play their current match.
		 */
        MATCH_TURN_STATUS_MY_TURN = 1,

        /**
		 * The match is waiting on an opponent to take their turn.
		 */
        MATCH_TURN_STATUS_THEIR_TURN = 2,

        /**
		 * The match is complete.
		 */
        MATCH_TURN_STATUS_COMPLETE = 3
    }

    public enum GPBoardTimeSpan
    {
        TODAY,
        WEEK,
        ALL_TIME
    }

    /// <summary>
    /// The order here is the reverse of GCCollectionType: GLOBAL is 0, FRIENDS 1.
    /// </summary>
    public enum GPCollectionType
    {
        GLOBAL,
        FRIENDS
    }

public enum GPLogLevel
	{
		VERBOSE,
		INFO,
		WARNING,
		ERROR
	}

    public enum DMNotificationType
    {
        Home,
        PlayResult,
        
        ProgressBestScore,
        ProgressBestWave,
    }

    public enum DMNotificationState
    {
        None,
        Appearing,
        Showing,
        Disappearing,
    }

    /// <summary>
    /// None, -1, and End bound the range: real products run 0 to End-1, here only Life_1 as 0, so
    /// End, 1, serves as the product count.
    /// </summary>
    public enum DMIAPProduct
    {
        None = -1,
        
        Life_1,
        
        End
    }
	
	public enum MyTextures
	{
		play,
		t_share,	
		f_share,
		b_share
	}

/// <summary>
/// Shapes run 0 to 2 between None, -1, and End, 3; End doubles as the shape count, so new shapes go
/// before it.
/// </summary>
public enum FallingObjShapeType
{
    None = -1,

    Sphere,

    Cube,

    Capsule,

    End
}

/// <summary>
/// COUNT ends the pooled abilities (ScoreBomb to Lightning); the single ad, predict-change and
/// direction cubes come after it and are never pooled.
/// </summary>
public enum FallingObjAbilityType
{
    None = -1,

    Normal,

    OnlyLight,

    EndOfHomeSpecial,

    ScoreBomb,

    Gravity,

    Lightning,

    COUNT,

    TapAdd,

    PredictChange,
    
    PredictDirection
}

/// <summary>
/// End, 2, is the mesh count; None stays outside the range at -1.
/// </summary>
public enum ObstacleObjMeshType
{
    None = -1,

    Cube,

    Cylinder,

    End
}

/// <summary>
/// None is 0 here, not -1, so Rotate is 1 and End is 5; a table indexed 0 to End-1 includes a slot
/// for None.
/// </summary>
public enum ObstacleObjAniType
{
    None,

    Rotate,

    Scale,

    PosX,

    PosZ,

    End
}

/// <summary>
/// Sizes start at 1, so a default value of 0 is none of the banner sizes.
/// </summary>
public enum GADBannerSize
{
  BANNER = 1,

  SMART_BANNER = 2,

  FULL_BANNER = 3,

  LEADERBOARD = 4,

  MEDIUM_RECTANGLE =5
}

public enum GADInAppResolution
{
	RESOLUTION_SUCCESS = 0,
	RESOLUTION_FAILURE = 1,
	RESOLUTION_INVALID_PRODUCT = 2,
	RESOLUTION_CANCELLED = 3
}

public enum EchoLightType
{
	OFF,
	MAIN_DIRECTIONAL,
	MAIN_POINT,
	FOUR_POINT
}

public enum InstagramPostResult {

		/** Completed successfully */
		RESULT_OK = 0,

		/** Instagram application is not installed */
		NO_APPLICATION_INSTALLED = 1,

		/** User cancelled the operation */
		USER_CANCELLED = 2,

		/** Operation failed due to Android version being too old for this feature */
		SYSTEM_VERSION_ERROR = 3,

		/** Some unexpected error happened */
		INTERNAL_EXCEPTION = 4

	}

/// <summary>
/// Every member returns void, so tags, ids and other results cannot come back through a return
/// value.
/// </summary>
public interface OneSignalPlatform
    {
        void SetLogLevel(OneSignal.LOG_LEVEL logLevel, OneSignal.LOG_LEVEL visualLevel);

        void RegisterForPushNotifications();

        void SendTag(string tagName, string tagValue);

        void SendTags(IDictionary<string, string> tags);

        void GetTags();

        void DeleteTag(string key);

        void DeleteTags(IList<string> keys);

        void OnApplicationPause(bool paused);

        void IdsAvailable();

        void FireNotificationReceivedEvent(string jsonString, OneSignal.NotificationReceived notificationReceived);
    }
