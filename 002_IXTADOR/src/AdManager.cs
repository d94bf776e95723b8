/*
 * Static wrapper around Heyzap interstitial and incentivized video ads, with every SDK call
 * limited to iOS and Android devices. Init starts the SDK, attaches the two display listeners and
 * starts fetching both ad kinds, and each later Show call fetches again straight away. A single
 * reward callback is held in RewardedVideoSeenComplete: RegisterRewardVideoCompletion replaces it,
 * and it is fired either by the incentivized listener after a full view or by GiveAward.
 * Pro-version status from Controller suppresses interstitials unless a show is forced. On other
 * platforms the availability and show methods return true without doing anything, so callers carry
 * on as if the call succeeded.
 */
using UnityEngine;
using Heyzap;

public static class AdManager {

	public delegate void AdManagerDelegate();

	public static event AdManagerDelegate RewardedVideoSeenComplete;
	/// <summary>
	/// When an interstitial shows while this is set, the joystick is reset and MenuPressed is
	/// called once. The flag is then cleared, so later shows do not repeat it until a caller sets
	/// it again.
	/// </summary>
	public static bool duringGamePlay=false;

	/// <summary>
	/// Passed to HeyzapAds.Start in Init.
	/// </summary>
	private static string heyzapPublisherId="YOUR_HEYZAP_PUBLISHER_ID";
	
	/// <summary>
	/// Each state gets its own if rather than else-if, but a state string can equal only one of
	/// them. Only "show" and "available" have effects beyond logging.
	/// </summary>
	private static HZInterstitialAd.AdDisplayListener interstialListener=new HZInterstitialAd.AdDisplayListener((string adState, string adTag) => {
		if (adState.Equals("show")) {
			// User has displayed an ad unit
			if (duringGamePlay) {
				duringGamePlay=false;
				if (GameController.SharedController ()) {
					GameController.SharedController ().ResetJoystick ();
					//maybe due to heyzap banner this Game Controller becomes null so i made many null checks here
					GameController.SharedController ().MenuPressed ();
				}
			}
		}
		if (adState.Equals("hide")) {
			// The ad unit was closed
		}
		if (adState.Equals("click")) {
			// The user or SDK has clicked on the ad unit.
			// At this point, the user either returns to the app, or if there
			// is a deep-link, might be taken to another app.
		}
		if (adState.Equals("failed")) {
			// The ad was unable to be displayed for a variety of reasons,
			// the most likely one being that there is no ad available
			// to show (look into the "DebugTools" scene for more information)
			Debug.Log("ad failed state= "+adState);
		}
		if (adState.Equals("available")) {
			// The ad has been successfully fetched.  You can now show it
			// without fear of delay due to downloading the ad from the
			// network.
			Debug.Log("ad fetched= "+adState);
			// The first interstitial to become available is shown at once while
			// Controller.canPlayStartingAd is set. The flag is then cleared, so later fetches only
			// cache the ad.
			if (Controller.canPlayStartingAd) {
				//100% show ad in case of Starting Ad
				ShowInterstial();
				Controller.canPlayStartingAd = false;
			}
		}
		if (adState.Equals("fetched_failed")) {
			// The attempt to fetch the ad failed for some reason.
			// With Heyzap, subsequent calls to fetch ads will retry until
			// successful.
			Debug.Log("ad fetch failed state= "+adState);
		}
		if (adState.Equals("audio_starting")) {
			// Only used in Google's InMobi, this will let you know
			// that the network is doing something with the audio.
		}
		if (adState.Equals("audio_finished")) {
			// Only used in Google's InMobi, this will let you know
			// that the network is done doing something with the audio.
		}
	});
	
	/// <summary>
	/// Only "incentivized_result_complete" grants a reward, by invoking the one registered
	/// delegate. The null check makes a completion with no registered handler do nothing.
	/// </summary>
	private static HZIncentivizedAd.AdDisplayListener listener = new HZIncentivizedAd.AdDisplayListener((string adState, string adTag) => {
		if ( adState.Equals("show") )
		{
			// User has displayed an ad unit
		}
		if ( adState.Equals("hide") )
		{
			// The ad unit was closed
		}
		if ( adState.Equals("click") )
		{
			// The user or SDK has clicked on the ad unit.
			// At this point, the user either returns to the app, or if there
			// is a deep-link, might be taken to another app.
		}
		if ( adState.Equals("failed") )
		{
			// The ad was unable to be displayed for a variety of reasons,
			// the most likely one being that there is no ad available
			// to show (look into the "DebugTools" scene for more information)
			Debug.Log("heyzap failed to load");
		}
		if ( adState.Equals("available") )
		{
			// The ad has been successfully fetched.  You can now show it
			// without fear of delay due to downloading the ad from the
			// network.
		}
		if ( adState.Equals("fetched_failed") )
		{
			// The attempt to fetch the ad failed for some reason.
			// With Heyzap, subsequent calls to fetch ads will retry until
			// successful.
			Debug.Log("heyzap fetching failed");
		}
		
		// The next three callbacks are only relevant to incentivized videos.
		
		// Will only fire in an Incentive ad, and you should hand out
		// the reward for watching the video here.  Do not hand the
		// reward out in the event to close the ad, as a user could
		// close the ad before it finishes and still receive the
		// closing callback.
		if ( adState.Equals("incentivized_result_complete") )
		{
			if(RewardedVideoSeenComplete!=null){
				RewardedVideoSeenComplete();
			}
		}
		if ( adState.Equals("incentivized_result_incomplete") )
		{
			// User closed the ad before the required amount of time,
			// so you should not hand out a reward.
		}
	});
	
	
	/// <summary>
	/// Call this before the other methods. The two cache calls check the platform themselves, so on
	/// other platforms Init does nothing.
	/// </summary>
	public static void Init(){
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			HeyzapAds.Start(heyzapPublisherId,HeyzapAds.FLAG_NO_OPTIONS);


			HZIncentivizedAd.SetDisplayListener(listener);
			HZInterstitialAd.SetDisplayListener (interstialListener);
		}
		CacheInterstial();
		CacheRewardedVideo();
	}
	
	public static void RegisterCallbacks(string name){
		if (Application.platform == RuntimePlatform.Android) {
		}
	}
	
	public static void UnRegisterCallbacks(){
		if (Application.platform == RuntimePlatform.Android) {
		}
	}
	

	
	/// <summary>
	/// Replaces the handler rather than adding one, so only the most recent caller is rewarded. For
	/// example, registering A and then B leaves only B to run when a video completes.
	/// </summary>
	public static void RegisterRewardVideoCompletion(AdManagerDelegate del){
		UnRegisterRewardVideoCompletion();
		RewardedVideoSeenComplete=del;
	}
	
	public static void UnRegisterRewardVideoCompletion(){
		if(RewardedVideoSeenComplete!=null){
			RewardedVideoSeenComplete=null;
		}
	}
	
	
	public static void ShowMoreApps(){
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			Debug.Log("Chartboost Show More Apps");
		}
	}
	


	/// <summary>
	/// Returns true off-device. On a device, an unavailable video starts a fetch as a side effect,
	/// so polling this method keeps a request going.
	/// </summary>
	public static bool IsRewardedVideoAvailable()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			bool isAvailable=HZIncentivizedAd.IsAvailable ();
			if(!isAvailable){
				CacheRewardedVideo();
			} 
			return isAvailable;
		}
		return true;
	}
	
	/// <summary>
	/// Returns false only on a device with no video ready. The reward does not come from this
	/// return value but later, through the listener. Fetching right after Show queues up the next
	/// video.
	/// </summary>
	public static bool ShowRewardedVideo(){
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			if(IsRewardedVideoAvailable()){
				HZIncentivizedAd.Show ();
				CacheRewardedVideo();
				return true;
			}else {
				return false;
			}
		}
		return true;
	}
	

	
	public static void CacheRewardedVideo(){
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			if(!HZIncentivizedAd.IsAvailable()){
				HZIncentivizedAd.Fetch ();
			}
		}
	}
	
	/// <summary>
	/// Pro users never fetch, so on a device IsInterstitialAvailable stays false for them.
	/// </summary>
	private static void CacheInterstial(){
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			if(!Controller.isProVersion){
				HZInterstitialAd.Fetch ();
			}
		}
	}
	
	/// <summary>
	/// isForced lets a pro user still see an interstitial. The fetch that follows is still skipped
	/// for that user, because CacheInterstial checks only the pro flag.
	/// </summary>
	public static void ShowInterstial(bool isForced=false)
	{
		Debug.Log ("Ad Show Interstial");
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			if (!Controller.isProVersion || isForced) {
				HZInterstitialAd.Show ();
				CacheInterstial();
			}
		}
		
	}

	//Give award manually
	public static void GiveAward(){
		if(RewardedVideoSeenComplete!=null){
			RewardedVideoSeenComplete();
		}
	}
	
	/// <summary>
	/// Starts as true so that non-device builds report an ad as available. On a device it is true
	/// only for a non-pro user with a fetched interstitial.
	/// </summary>
	public static bool IsInterstitialAvailable()
	{
		bool isAvail=true;

		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			if (!Controller.isProVersion && HZInterstitialAd.IsAvailable()) {
				isAvail = true;
			} else {
				isAvail=false;
			}
		}
		return isAvail;
	}
	
	private static void OnCachedVungle()
	{
		//Called when a Vungle Ad is cached and ready for playback
		
		Debug.Log("Vungle Cached");
		
	}
	
	private static void OnViewedVungle(double timeWatched, double totalDuration)
	{
		//Called when a Vungle Ad has finished playing.
		//timeWatched - Indicates the total seconds the Vungle Ad played for.
		//totalDuration - Indicates the total seconds the Vungle Ad was available to watch.
		
		Debug.Log("On Viewed Vungle timeWatched= "+timeWatched+" duration= "+totalDuration);
	}
	
}
