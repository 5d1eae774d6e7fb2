// Replacement of the project's ad manager package (MobileAdsManager): only what the game scripts call, written from those calls.
// MobileAdsManager: banner and interstitial ads; a plain stand-in where nothing is ready unless the host says so.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MobileAdsManager : MonoBehaviour {
    /// <summary>The manager that woke last.</summary>
    public static MobileAdsManager Instance;

    /// <summary>Raised when a shown interstitial is closed.</summary>
    public event Action InterstitialClosed;

    /// <summary>Whether an interstitial can be shown; false unless the host sets it.</summary>
    public bool IsInterstitialReady { get; set; }

    /// <summary>Whether a video ad can be shown; false unless the host sets it.</summary>
    public bool IsVideoAdReady { get; set; }

    /// <summary>Host side: whether the banner is showing, and where.</summary>
    public bool IsBannerShown { get; private set; }
    public TextAnchor BannerPosition { get; private set; }

    /// <summary>Host side: whether the banner was destroyed (a later ShowBannerAds makes a new one).</summary>
    public bool IsBannerDestroyed { get; private set; }

    /// <summary>Host side: counts of interstitial requests and of interstitials shown.</summary>
    public int InterstitialRequests { get; private set; }
    public int InterstitialsShown { get; private set; }

    void Awake() {
        Instance = this;
    }

    void OnDestroy() {
        if (ReferenceEquals(Instance, this)) {
            Instance = null;
        }
    }

    public void ShowBannerAds(TextAnchor position) {
        IsBannerShown = true;
        IsBannerDestroyed = false;
        BannerPosition = position;
    }

    public void HideBannerAds() {
        IsBannerShown = false;
    }

    public void DestroyBanner() {
        IsBannerShown = false;
        IsBannerDestroyed = true;
    }

    /// <summary>Asks for an interstitial to load; the stand-in only counts it.</summary>
    public void RequestInterstitial() {
        InterstitialRequests++;
    }

    /// <summary>Shows the interstitial when one is ready; it closes at once, raising InterstitialClosed.</summary>
    public void ShowInterstitial() {
        if (!IsInterstitialReady) {
            return;
        }
        InterstitialsShown++;
        Action closed = InterstitialClosed;
        if (closed != null) {
            closed();
        }
    }

    /// <summary>Shows an interstitial when one is ready, then loads the scene.</summary>
    public void ShowInterstitialAds(string scene) {
        ShowInterstitial();
        SceneManager.LoadScene(scene);
    }
}
