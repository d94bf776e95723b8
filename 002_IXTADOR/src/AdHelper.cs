/*
 * Keeps one ad-callback object alive across scene loads. It passes its GameObject name to
 * AdManager when enabled and clears that registration when disabled. It also takes AppLovin event
 * strings through a method called by name, and the only events with an effect are the two "hidden"
 * ones, each of which preloads the next ad of its kind.
 */
using UnityEngine;

public class AdHelper : MonoBehaviour
{
	void Start () {
		DontDestroyOnLoad(gameObject);	
	}
		
	void OnEnable()
	{
		// Set the GameObject name to the class's name for easy access from Android
		AdManager.RegisterCallbacks(gameObject.name);	
	}

	void OnDisable()
	{
		AdManager.UnRegisterCallbacks();
	}
	
	// These functions must be used with the AppLovinPluginUnityCallbacks GameObject (namely onAppLovinEventReceived must be declared!)
	void onAppLovinEventReceived(string ev)
	{
		// Events are matched by substring, and only the first branch that matches runs.
		if ( ev.Contains( "REWARDAPPROVEDINFO" ) )
		{
			print("Applovin completed rewarded");
			// An incentivized ad video was watched.  Urge the user to download our app, and perhaps even offer it as a reward!
		}
		else if(ev.Contains("LOADEDREWARDED") || ev.Contains("LOADREWARDEDFAILED")){
		}
		else if ( ev.Contains( "HIDDENREWARDED" ) )
		{
			//Video ended need to preload new video
			AppLovin.LoadRewardedInterstitial();
			// An interstitial ad was closed.
		}
		else if ( ev.Contains( "DISPLAYEDINTER" ) )
		{
			// An interstitial ad was displayed.
		}
		else if ( ev.Contains( "HIDDENINTER" ) )
		{
			
			AppLovin.PreloadInterstitial();
			// An interstitial ad was hidden. Preload your next interstitial here!
		}else if(ev.Contains("LOADEDINTER") || string.Equals(  ev, "LOADINTERFAILED" ))
		{
			// An interstitial ad was successfully loaded and can now be displayed.
		}
	}
}
