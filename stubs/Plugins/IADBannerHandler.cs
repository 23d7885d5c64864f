// Stand-in for the iAd banner plug-in: no ad is fetched; the banner's shown or hidden state is kept.
public class IADBannerHandler
{
	static IADBannerHandler instance;
	public static IADBannerHandler GetInstance() { return instance ?? (instance = new IADBannerHandler()); }

	public bool isShowing { get; private set; }
	public void RequestBanner() { isShowing = true; }
	public void HideBanner() { isShowing = false; }
}
