/*
 * Holds an analytics event as a name plus a parameter dictionary, and collects the string
 * constants for event names and parameter keys. FacebookEventHelper passes the nested Name
 * constants as event names, so for example LevelStart is logged as level_started. The Param values
 * level, rank and placement match the keys FacebookEventHelper writes as literals, so renaming one
 * of them here does not change what it sends.
 */
using System.Collections.Generic;

public class LionEvent
{
	public string EventName;

	public Dictionary<string, object> EventParams;

	/// <summary>
	/// Starts with an empty, writable dictionary, so parameters can be added straight away without
	/// a null check.
	/// </summary>
	public LionEvent(string eventName)
	{
		EventName = eventName;
		EventParams = new Dictionary<string, object>();
	}

	/// <summary>
	/// Stores the given dictionary by reference, so later changes by the caller show up in this
	/// event, and a null argument leaves EventParams null.
	/// </summary>
	public LionEvent(string eventName, Dictionary<string, object> eventParams)
	{
		EventName = eventName;
		EventParams = eventParams;
	}

	/// <summary>
	/// These strings are the event names the analytics backend receives; changing a value changes
	/// the reported event name, while the constant identifiers exist only in code.
	/// </summary>
	public static class Name
	{
		public const string PlaySession = "play_session";
		public const string GameStarted = "game_started";
		public const string LevelAttempt = "level_attempt";
		public const string LevelStart = "level_started";
		public const string LevelRestart = "level_restarted";
		public const string LevelSkip = "level_skipped";
		public const string LevelFail = "level_failed";
		public const string LevelComplete = "level_complete";
		public const string AllLevelsComplete = "completed_all_levels";
		public const string RoundStarted = "round_started";
		public const string RoundComplete = "round_complete";
		public const string TutorialAttempt = "tutorial_attempt";
		public const string TutorialComplete = "tutorial_complete";
		public const string HighScore = "high_score";
		public const string ItemUpgrade = "item_upgrade";
		public const string CharacterUpgrade = "character_upgrade";
		public const string UpgradePurchase = "upgrade_purchase";
		public const string BuildingUpgrade = "building_upgrade";
		public const string HintUsage = "hint_usage";
		public const string SpentCredits = "spent_credits";
		public const string Purchase = "purchase";
		public const string ContentUnlocked = "content_unlocked";
		public const string RewardedVideoStart = "rv_start";
		public const string RewardedVideoEnd = "rv_end";
		public const string RewardedVideoClick = "rv_click";
		public const string RewardedVideoRewardReceived = "rv_reward_received";
		public const string InterstitialStart = "interstitial_start";		
		public const string InterstitialEnd = "interstitial_end";
		public const string InterstitialClick = "interstitial_click";
	}

	/// <summary>
	/// Keys for entries in an event's parameter dictionary; when entries are added with
	/// Dictionary.Add, using the same key twice in one dictionary throws.
	/// </summary>
	public static class Param
	{
		public const string SessionCount = "session_count";
		public const string Level = "level";
		public const string Rank = "rank";
		public const string UpgradeLevel = "upgrade_level";
		public const string Tutorial = "tutorial";
		public const string Item = "item";
		public const string Upgrade = "upgrade";
		public const string Character = "character";
		public const string Building = "building";
		public const string Score = "score";
		public const string Success = "success";
		public const string VirtualCurrencyName = "virtual_currency_name";
		public const string NumAttempts = "num_attempts";
		public const string TestGroup = "test_group";
		public const string ProductIdentifier = "product_identifier";
		public const string Currency = "currency";
		public const string Price = "price";
		public const string Quantity = "quantity";
		public const string OrderId = "order_id";
		public const string Content = "content";
		public const string ContentId = "content_id";
		public const string Result = "result";
		public const string Placement = "placement";
		public const string Cost = "cost";
		public const string Step = "step";
	}
}
