/*
 * Sends game analytics to the Facebook SDK, but only when the build's channel name is one of the
 * two store names checked by IsLionVersion. Start, which Unity runs on this component, initializes
 * the SDK once through a static flag, or activates the app if the SDK is already up; InitCallback
 * activates the app after a successful init. The level and rewarded-video trackers build
 * string-valued parameter dictionaries and pass them to TrackEvent, which drops events before the
 * SDK is initialized and stamps each one with the configuration version.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class FacebookEventHelper : MonoBehaviour
{
	// Caller should use this flag to make sure we call facebook init only once
	// Otherwise it will not call the callback
	static bool facebookInitCalled;

	/// <summary>
	/// The static flag is shared by every instance, so a helper in a later scene returns early
	/// here; the flag is not set on the already-initialized path, where the app is only activated.
	/// </summary>
	void Start()
	{
		if(IsLionVersion())
		{
			if(facebookInitCalled)
			{
				return;
			}
			
			if(FB.IsInitialized)
			{
				FB.ActivateApp();
			}
			else
			{
				//Handle FB.Init
				FB.Init(InitCallback);
				facebookInitCalled = true;
			}
		}
	}

	public static bool IsLionVersion()
	{
		// GetChannelName is called up to twice; any other channel value, null included, turns
		// every tracking method in this class into a no-op.
		return WJUtils.GetChannelName() == "APP_STORE" ||  WJUtils.GetChannelName() == "GOOGLE_PLAY";
	}

  public static void TrackAppActivateEvent()
  {
	  if(IsLionVersion() && FB.IsInitialized)
	  {
		  FB.ActivateApp();
	  }
  }

	void InitCallback()
	{
		if(FB.IsInitialized)
		{
			Debug.Log("Success to Initialize the Facebook SDK");
			FB.ActivateApp();
		}
		else
		{
			Debug.Log("Failed to Initialize the Facebook SDK");
		}
	}

	public static void TrackEvent(string eventName) 
	{
		TrackEvent(eventName, new Dictionary<string, object>());
	}

	/// <summary>
	/// The caller's dictionary is modified in place, and Dictionary.Add throws ArgumentException if
	/// it already holds a confversion key, so one dictionary cannot be sent twice. When the SDK is
	/// not initialized, the event is dropped with only a log line and is not queued.
	/// </summary>
	public static void TrackEvent(string eventName, Dictionary<string, object> parameters) 
	{
		if (IsLionVersion() ) {
			if(!FB.IsInitialized)
			{
				Debug.Log("Facebook SDK Has Not Initialize!");
				return;
			}

			parameters.Add("confversion", MagicTavernHelper.GetConfVersion());
			FB.LogAppEvent(eventName, null, parameters);
		}
	}

	public static void TrackLevelStart(int level, int score = -1)
	{
		if(IsLionVersion())
		{
			Dictionary<string,object> parameters = new Dictionary<string,object>();
			parameters.Add("level", level.ToString());
			
			// The default score of -1 means no rank: TrackLevelStart(3) logs level_started with
			// level "3" plus confversion, while TrackLevelStart(3, 120) also adds rank "120".
			if (score >= 0) 
			{			
				parameters.Add("rank", score.ToString());
			}
			
			TrackEvent(LionEvent.Name.LevelStart, parameters);
		}
	}

	public static void TrackLevelRestart(int level, int score = -1)
	{
		if(IsLionVersion())
		{
			Dictionary<string,object> parameters = new Dictionary<string,object>();
			parameters.Add("level", level.ToString());
			
			if (score >= 0) 
			{			
				parameters.Add("rank", score.ToString());
			}
				
			TrackEvent(LionEvent.Name.LevelRestart, parameters);
		}
	}

	public static void TrackLevelComplete(int level, int score = -1)
	{
		if(IsLionVersion())
		{
			Dictionary<string,object> parameters = new Dictionary<string,object>();
			parameters.Add("level", level.ToString());
			
			if (score >= 0) 
			{			
				parameters.Add("rank", score.ToString());
			}
			
			TrackEvent(LionEvent.Name.LevelComplete, parameters);
		}
	}

	public static void TrackLevelFail(int level, int score = -1)
	{
		if(IsLionVersion())
		{
			Dictionary<string,object> parameters = new Dictionary<string,object>();
			parameters.Add("level", level.ToString());
			
			if (score >= 0) 
			{			
				parameters.Add("rank", score.ToString());
			}
			
			TrackEvent(LionEvent.Name.LevelFail, parameters);
		}
	}

	public static void TrackAllLevelsComplete()
	{
		if(IsLionVersion())
		{
			TrackEvent(LionEvent.Name.AllLevelsComplete);
		}
	}

	public static void TrackRewardedVideoStart(string placement, int level)
	{
		if (IsLionVersion())
		{
			Dictionary<string,object> parameters = new Dictionary<string,object>();
			parameters.Add("placement", placement);
			parameters.Add("level", level.ToString());
			
			TrackEvent(LionEvent.Name.RewardedVideoStart, parameters);
		}
	}

	public static void TrackRewardedVideoEnd(string placement, int level)
	{
		if (IsLionVersion())
		{
			Dictionary<string,object> parameters = new Dictionary<string,object>();
			parameters.Add("placement", placement);
			parameters.Add("level", level.ToString());
			
			TrackEvent(LionEvent.Name.RewardedVideoEnd, parameters);
		}
	}

	public static void TrackRewardedVideoRewardReceived(string placement, int level)
	{
		if (IsLionVersion())
		{
			Dictionary<string,object> parameters = new Dictionary<string,object>();
			parameters.Add("placement", placement);
			parameters.Add("level", level.ToString());
			
			TrackEvent(LionEvent.Name.RewardedVideoRewardReceived, parameters);
		}
	}
	
	public static void TrackRewardedVideoClick(string placement, int level)
	{
		if (IsLionVersion())
		{
			Dictionary<string,object> parameters = new Dictionary<string,object>();
			parameters.Add("placement", placement);
			parameters.Add("level", level.ToString());
			
			TrackEvent(LionEvent.Name.RewardedVideoClick, parameters);
		}
	}

	/// <summary>
	/// This path skips TrackEvent, so no confversion is added, and the SKU id and name go under
	/// Facebook's standard fb_content_id and fb_content_type keys.
	/// </summary>
	public static void TrackPurchaseEvent(float revenue, string currency, string skuId, string skuName)
	{
		if (IsLionVersion()) 
		{	
			Dictionary<string,object> eventParameters = new Dictionary<string,object>();

			eventParameters.Add("fb_content_id", skuId);
			eventParameters.Add("fb_content_type", skuName);
			
			FB.LogPurchase(revenue, currency, eventParameters);
		}
	}
}
