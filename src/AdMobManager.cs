/*
 * Sets up the ad controller when the object wakes, then calls Refresh on it after every ten
 * seconds of frame time. It also starts an interstitial when asked or when the app resumes, and a
 * flag blocks any repeat start while it is set.
 */
using UnityEngine;

public class AdMobManager : MonoBehaviour {

	public static AdMobManager Instance;
	
    private bool isShowingFullScreenAdv = false;
    
    string publisherID = "YOUR_ADMOB_PUBLISHER_ID";
    string mediationID = "YOUR_MEDIATION_ID";
    
 	float refreshTime = 10f;
	
	public AdMobManager() { }

	void Awake()
    {
        // Instance is assigned before Init, and a later instance's Awake overwrites it.
        Instance = this;
        Init();
    }

    private void Init()
    {
        Singletone<AndroidAdMobController>.instance.Init(publisherID);
        Singletone<AndroidAdMobController>.instance.SetGender(AdMobGender.MALE);
        Singletone<AndroidAdMobController>.instance.CreateBannerAd(AdMobBoxType.SmartBanner, AdMobPosition.Bottom);
    }

    void Update()
    {
        refreshTime -= Time.deltaTime;

        // Counts down by frame time. For example, with 0.5 s frames the value only drops below
        // zero on the 21st frame, then it restarts at 10.
        if (refreshTime < 0f)
        {
            refreshTime = 10.0f;
            Singletone<AndroidAdMobController>.instance.Refresh();  
        }
    }



    public void RequestInterstital()
    {        
        if (!isShowingFullScreenAdv)
        {
            Singletone<AndroidAdMobController>.instance.StartInterstitialAd();
            isShowingFullScreenAdv = true;
        }
    }
    
    public void OnApplicationPause(bool pauseStatus)
    {
        if (isShowingFullScreenAdv) {
            return;
        }
        // Acts only on resume, when pauseStatus is false.
        if (!pauseStatus)
        {
            RequestInterstital();
        }
    }
}
