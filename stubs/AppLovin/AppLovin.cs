// Stand-in for the AppLovin ads plug-in: no ad is ever filled, so each load only counts the request.
public static class AppLovin
{
    public static int interstitialRequests, rewardedRequests;
    public static void PreloadInterstitial() { interstitialRequests++; }
    public static void LoadRewardedInterstitial() { rewardedRequests++; }
}
