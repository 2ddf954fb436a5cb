// Stand-in for the Android native plugin's services: analytics, AdMob ads, the rate dialog,
// native messages and the rating page. These are services and a device, so nothing is sent:
// each call prints one line, and the ads report loaded a moment after they are asked for.
using System;
using System.Collections;
using UnityEngine;

public class AndroidGoogleAnalytics : SA_Singleton<AndroidGoogleAnalytics>
{
    public void StartTracking() => Debug.Log("Analytics: tracking started");
    public void SendView(string view) => Debug.Log("Analytics: view " + view);
    public void SendEvent(string category, string action, string label) => Debug.Log("Analytics: event " + category + "/" + action + "/" + label);
}

public enum GADBannerSize { BANNER, SMART_BANNER }

public class GoogleMobileAdBanner
{
    public int id { get; internal set; }
    public bool IsLoaded { get; internal set; }
    public event Action<GoogleMobileAdBanner> OnLoadedAction;
    internal void Loaded() { IsLoaded = true; OnLoadedAction?.Invoke(this); }
    public void Show() => Debug.Log("Ads: banner " + id + " shown");
    public void Hide() => Debug.Log("Ads: banner " + id + " hidden");
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
    const float LOAD_TIME = 0.5f;
    int banners;
    public event Action OnInterstitialLoaded;
    public event Action OnInterstitialOpened;

    public void Init(string bannerId) => Debug.Log("Ads: init " + bannerId);
    public void SetInterstisialsUnitID(string id) => Debug.Log("Ads: interstitial unit " + id);

    public void LoadInterstitialAd()
    {
        Debug.Log("Ads: interstitial requested");
        Invoke("InterstitialLoaded", LOAD_TIME);
    }

    void InterstitialLoaded() => OnInterstitialLoaded?.Invoke();

    public void ShowInterstitialAd()
    {
        Debug.Log("Ads: interstitial shown");
        OnInterstitialOpened?.Invoke();
    }

    public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        var banner = new GoogleMobileAdBanner { id = ++banners };
        Debug.Log("Ads: banner " + banner.id + " created at " + anchor);
        StartCoroutine(LoadBanner(banner));
        return banner;
    }

    IEnumerator LoadBanner(GoogleMobileAdBanner banner)
    {
        yield return new WaitForSeconds(LOAD_TIME);
        banner.Loaded();
    }

    public void DestroyBanner(int id) => Debug.Log("Ads: banner " + id + " destroyed");
}

public enum AndroidDialogResult { RATED, REMIND, DECLINED }

public class AndroidRateUsPopUp
{
    static AndroidRateUsPopUp open;
    public event Action<AndroidDialogResult> ActionComplete;

    public static AndroidRateUsPopUp Create(string title, string message, string url)
    {
        Debug.Log("Rate dialog: " + title + " " + message + " [RATED|REMIND|DECLINED]");
        return open = new AndroidRateUsPopUp();
    }

    // The player's answer, given by the host or a test; false when no dialog is open.
    public static bool Answer(AndroidDialogResult result)
    {
        var popUp = open;
        open = null;
        popUp?.ActionComplete?.Invoke(result);
        return popUp != null;
    }
}

public static class AndroidNativeUtility
{
    public static void OpenAppRatingPage(string url) => Debug.Log("Rating page: " + url);
}

public class AndroidMessage
{
    public static AndroidMessage Create(string title, string message)
    {
        Debug.Log("Message: " + title + ": " + message);
        return new AndroidMessage();
    }
}
