// Stand-in for the ad SDKs (Tapjoy, ChartBoost, PlayHaven, AdMob, a video-ad plug-in): each call logs what it would show.
using UnityEngine;

public enum TapjoyAdPlacement { BottomCenter }

public static class TapjoyAndroid
{
    /// <summary>
    /// This stub ignores secretKey and debug and only logs the app id.
    /// </summary>
    public static void init(string appId, string secretKey, bool debug) { Debug.Log("Tapjoy: init " + appId); }
    public static void showDisplayAd(TapjoyAdPlacement at) { Debug.Log("Tapjoy: display ad at " + at); }
    public static void showOffers() { Debug.Log("Tapjoy: offer wall"); }
}

public static class ChartBoostAndroid
{
    public static void init(string appId, string signature) { Debug.Log("ChartBoost: init " + appId); }
    public static void showInterstitial(string location) { Debug.Log("ChartBoost: interstitial at " + location); }
}

public class PlayHavenManager
{
    public static readonly PlayHavenManager instance = new PlayHavenManager();
    public void ContentRequest(string placement) { Debug.Log("PlayHaven: content for " + placement); }
}

public static class AdMobAndroid
{
    public static void createBanner() { Debug.Log("AdMob: banner"); }
    public static void hideBanner(bool hide) { Debug.Log("AdMob: banner hidden " + hide); }
}

public static class VideoAdAndroid
{
    // Answers "watched" on a later frame, as the plug-in's UnitySendMessage would.
    public static void playVideo(string receiverObjectName, string callbackMethod)
    {
        Debug.Log("VideoAd: video, then " + receiverObjectName + "." + callbackMethod + "(\"watched\")");
        Answer a = new GameObject("VideoAdAndroid answer").AddComponent<Answer>();
        a.receiver = receiverObjectName; a.method = callbackMethod; a.frame = Time.frameCount;
    }

    class Answer : MonoBehaviour
    {
        public string receiver, method;
        public int frame;
        void Update()
        {
            if (Time.frameCount <= frame) return;
            GameObject g = GameObject.Find(receiver);
            if (g) g.SendMessage(method, "watched");
            gameObject.active = false;
        }
    }
}
