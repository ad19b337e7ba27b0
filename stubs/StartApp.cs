// Stand-in for the StartApp ad SDK (StartApp.StartAppWrapper). It shows no ads: it keeps what it was asked
// (banner up or not, ads loaded and shown) so that a run can read it, and no exit ad is ever shown.
namespace StartApp
{
	public static class StartAppWrapper
	{
		public enum BannerType { AUTOMATIC }
		public enum BannerPosition { TOP }

		public static bool initialized;
		public static bool bannerShown;
		public static int adsLoaded;
		public static int adsShown;

		public static void init() { initialized = true; }
		public static void loadAd() { adsLoaded++; }
		public static void showAd() { adsShown++; }
		public static void addBanner(BannerType type, BannerPosition position) { bannerShown = true; }
		public static void removeBanner(BannerPosition position) { bannerShown = false; }
		public static bool onBackPressed(string gameObjectName) { return false; }
	}
}
