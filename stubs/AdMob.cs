// Stand-in for the Android AdMob plug-in: it shows no ad and calls no network; it only remembers
// the calls made to it, so that the start can show them.
public class Singletone<T> where T : new() {
	public static T instance = new T();
}

public enum AdMobGender {
	MALE,
}

public enum AdMobBoxType {
	SmartBanner,
}

public enum AdMobPosition {
	Bottom,
}

public class AndroidAdMobController {
	public string publisherId;
	public AdMobGender? gender;
	public AdMobBoxType? banner;
	public AdMobPosition? bannerPosition;
	public int refreshes, interstitials;

	public void Init(string id) {
		publisherId = id;
	}
	public void SetGender(AdMobGender value) {
		gender = value;
	}
	public void CreateBannerAd(AdMobBoxType type, AdMobPosition position) {
		banner = type;
		bannerPosition = position;
	}
	public void Refresh() {
		refreshes++;
	}
	public void StartInterstitialAd() {
		interstitials++;
	}
}
