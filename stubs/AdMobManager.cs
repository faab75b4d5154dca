// Stand-in for the AdMob ad service manager: shows nothing, records whether the banner shows and
// how many interstitials were shown.
public class AdMobManager
{
    static AdMobManager instance;

    public static AdMobManager Instance
    {
        get
        {
            if (instance == null)
                instance = new AdMobManager();
            return instance;
        }
    }

    public bool IsBannerShown { get; private set; }
    public int InterstitialCount { get; private set; }

    public void ShowBannerAd()
    {
        this.IsBannerShown = true;
    }

    public void HideBanner()
    {
        this.IsBannerShown = false;
    }

    public void ShowInterstitialAd()
    {
        this.InterstitialCount++;
    }
}
