/*
 * Gates interstitial and rewarded-video requests, hands playable ones to WJUtils, and reports each
 * outcome through RenveVanHelper.TrackADS. The static Show methods first store the request type
 * and close callback, then refuse on no network, on interstitial cooldown, or when WJUtils has no
 * ad ready. Handlers subscribed in Awake react to WJUtils start, close and click events. They
 * pause or resume time, track with the stored type, run the stored callback and restart the
 * interstitial timer. Each new request overwrites the stored type and callback, so later events
 * report against the latest request.
 */
using UnityEngine;

/// <summary>
/// Sends ad requests to WJUtils and reports every play, finish, fail and click through
/// RenveVanHelper.TrackADS. State is static, so a new request replaces any earlier pending type and
/// close handler.
/// </summary>
public class AdsManager : MonoBehaviour
{
	/// <summary>
	/// Stored even when the request is refused, and used as the tracking subtype by the start,
	/// close and click handlers.
	/// </summary>
	private static AdsManager.EInserType m_InsertType;
	private static AdsManager.ERewardVideoType m_RewardVideoType;
	/// <summary>
	/// Set on every ShowInterstitialAds call, refused ones included, and still set after
	/// OnInserAdsClose runs it.
	/// </summary>
	private static System.Action InsertCloseHandle = null;
	private static System.Action<bool> RewardCloseHandle = null;
	/// <summary>
	/// ShowInterstitialAds refuses while its GetTotalTime is under ADS_CD_INSERT; the start and
	/// close handlers restart it.
	/// </summary>
	public static GameTimer Time_Last_InsertAds = new GameTimer(string.Empty);

	#region get set
	/// <summary>
	/// Example: a timer total of 12 is below 30, so the request is refused and tracked with
	/// Cooldown.
	/// </summary>
	private static float ADS_CD_INSERT{
		get {
			return 30;
		}
	}

	public static bool IsPlayingInterstitialVideo{
		get;
		private set;
	}

	public static bool IsPlayingFreeRewardVideo{
		get;
		private set;
	}
		
	#endregion
    
	/// <summary>
	/// These numbers are cast to int and sent to TrackADS, so renumbering them changes the reported
	/// data.
	/// </summary>
	public enum EActionType{	//action status
		Play = 1,
		Finish = 2, //complete
		Fail = 3, //fail
		Click = 4,
	}

	public enum EAdsType
	{
		interstitial = 0,
		rewardedVideo = 1,
		banner = 2,
	}

	public enum EInserType
	{
		LevelSuccess = 1,
		LevelLose = 2,
		FromBack = 3,
	}

	public enum ERewardVideoType
	{	
		ClickDoubleButton = 1,
		ClickLiveButton = 2
	}

	#region UnityMethod and WJUtils Event callback

	void Awake () {
        Debug.Log("AdsManerger");
        WJUtils.onInterstitialStart += OnInserAdsStart;
        WJUtils.onInterstitialStop += OnInserAdsClose;

		WJUtils.OnGetFreeRewardVideoStart += OnRewardAdsStart;
		WJUtils.OnGetFreeRewardVideoClose += OnRewardAdsClose;


		WJUtils.onAdsClick += OnAdsClick;
	}

	#endregion


	/// <summary>
	/// Shows the inserterstitial.展示插屏广告
	/// </summary>
	/// <returns><c>true</c>, if inserterstitial was shown, <c>false</c> otherwise.</returns>
	public static bool ShowInterstitialAds(EInserType type, System.Action onInsertClose = null)
	{
		m_InsertType = type;
		InsertCloseHandle = onInsertClose;

		// Checks run in the order network, cooldown, readiness; each refusal tracks Fail with its
		// reason and returns false without running the close callback.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Debug.Log("网络不畅");
			RenveVanHelper.TrackADS(EAdsType.interstitial.ToString(), (int)EActionType.Fail, (int)m_InsertType, RenveVanHelper.ADS_FAILED.NetworkNotReachable);
			return false;
		}

		if (Time_Last_InsertAds.GetTotalTime() < ADS_CD_INSERT)
		{
			Debug.Log("播放广告过于频繁");
			RenveVanHelper.TrackADS(EAdsType.interstitial.ToString(), (int)EActionType.Fail, (int)m_InsertType, RenveVanHelper.ADS_FAILED.Cooldown);
			return false;
		}

		if (WJUtils.IsInterstitialReady())
		{
			Debug.Log("播放插屏广告");
			// True only means the show was requested; Play and Finish are tracked when WJUtils
			// raises the start and stop events.
			Common.ShowChartBoost(true, true, WJUtils.ChartboostLocation.LevelComplete);//播放chartboost广告
			return true;
		} else 
		{
			Debug.Log("不播放视频");
			RenveVanHelper.TrackADS(EAdsType.interstitial.ToString(), (int)EActionType.Fail, (int)m_InsertType, RenveVanHelper.ADS_FAILED.NotReady);
			return false;
		}
	}

	/// <summary>
	/// Shows the reward ads. 展示奖励视频广告
	/// </summary>
	/// <returns><c>true</c>, if reward ads was shown, <c>false</c> otherwise.</returns>
	public static bool ShowRewardAds(ERewardVideoType type, System.Action<bool> onRewardClose)
	{
		m_RewardVideoType = type;
		RewardCloseHandle = onRewardClose;

		// No cooldown applies to reward videos; each refusal shows a tip using '@1005' or '@1007',
		// keys that StringsTemplate also defines, and returns false.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Root.TipsDisplay(string.Format(Common.GetString("@1005")));
			RenveVanHelper.TrackADS(EAdsType.rewardedVideo.ToString(), (int)EActionType.Fail, (int)m_RewardVideoType, RenveVanHelper.ADS_FAILED.NetworkNotReachable);
		} else 
		{
			if (WJUtils.IsGetFreeRewardVideoReady(false, string.Empty))
			{
				WJUtils.PlayGetFreeRewardVideo(type.ToString(), true);
				return true;
			}
			else
			{
				Root.TipsDisplay(string.Format(Common.GetString("@1007")));
				RenveVanHelper.TrackADS(EAdsType.rewardedVideo.ToString(), (int)EActionType.Fail, (int)m_RewardVideoType, RenveVanHelper.ADS_FAILED.NotReady);
			}
		}

		return false;
	}
        
	#region UnityCallBack

	/// <summary>
	/// Ons the inser ads start. 插屏广告开始加载后回调 game pause时间cd开始计算，发送统计请求
	/// </summary>
	private void OnInserAdsStart(){
		Time.timeScale = 0;
		RenveVanHelper.RenveVanHelperLevel();
		RenveVanHelper.TrackADS(EAdsType.interstitial.ToString(), (int)EActionType.Play, (int)m_InsertType, RenveVanHelper.ADS_FAILED.None);
		Time_Last_InsertAds.ResetTime();
		IsPlayingInterstitialVideo = true;
	}

	/// <summary>
	/// Ons the inser ads close. gameresume 播放插屏成功发送请求
	/// </summary>
	private void OnInserAdsClose()
	{
		RenveVanHelper.RenveVanHelperLevel();
		Time.timeScale = 1;
		RenveVanHelper.TrackADS(EAdsType.interstitial.ToString(), (int)EActionType.Finish, (int)m_InsertType, RenveVanHelper.ADS_FAILED.None);
		if(InsertCloseHandle != null)
		{
			InsertCloseHandle();
		}
		Time_Last_InsertAds.ResetTime();
		IsPlayingInterstitialVideo = false;
	}

	private void OnRewardAdsStart(string getFreeLockKey,int rewarded)
	{
		RenveVanHelper.RenveVanHelperLevel();
		RenveVanHelper.TrackADS(EAdsType.rewardedVideo.ToString(), (int)EActionType.Play, (int)m_RewardVideoType, RenveVanHelper.ADS_FAILED.None);
		// When GameData allows it, a reward video restarts the interstitial cooldown at both start
		// and close, so no interstitial follows within ADS_CD_INSERT of the video.
		if(GameData.IsResetInterstitialCDAfterVideo())
		{
			Time_Last_InsertAds.ResetTime();
		}
		IsPlayingFreeRewardVideo = true;
	}


	private void OnRewardAdsClose(string getFreeLockKey,int rewarded)
	{
		RenveVanHelper.RenveVanHelperLevel();
		// Reward success is read from WJUtils by the lock key, not from the rewarded argument;
		// true tracks Finish, false tracks Fail with UserCancel, and the same flag goes to the
		// callback.
		bool isUnLock = WJUtils.IsGetFreeUnlocked (getFreeLockKey);
		if (isUnLock) {
			RenveVanHelper.TrackADS(EAdsType.rewardedVideo.ToString(), (int)EActionType.Finish, (int)m_RewardVideoType, RenveVanHelper.ADS_FAILED.None);
		} else {
			RenveVanHelper.TrackADS(EAdsType.rewardedVideo.ToString(), (int)EActionType.Fail, (int)m_RewardVideoType, RenveVanHelper.ADS_FAILED.UserCancel);
		}
		if(RewardCloseHandle != null)
		{
			RewardCloseHandle(isUnLock);
		}
		// Cleared after use so a later close with no new request calls nothing.
		RewardCloseHandle = null;
		if(GameData.IsResetInterstitialCDAfterVideo())
		{
			Time_Last_InsertAds.ResetTime();
		}
		IsPlayingFreeRewardVideo = false;
	}

	private void OnAdsClick(int action)
	{
		RenveVanHelper.RenveVanHelperLevel();
		Debug.Log("Click Ad call back, action = "+action+"Level = "+RenveVanHelper.Level);
		// 1 tracks a banner click with fixed subtype 1, 2 an interstitial click and 3 a reward
		// video click using the stored type; 4 and any other value track nothing.
		if (action == 1) {
			//Banner
			RenveVanHelper.TrackADS(EAdsType.banner.ToString(), (int)EActionType.Click, 1, RenveVanHelper.ADS_FAILED.None);
		} else if (action == 2) {
			//IrsertAds
			Debug.Log (string.Format ("<color=red>{0}</color>", "点击插屏"));
			RenveVanHelper.TrackADS (EAdsType.interstitial.ToString (), (int)EActionType.Click, (int)m_InsertType, RenveVanHelper.ADS_FAILED.None);
		} else if (action == 3) {
			//RewardvlVideo
			Debug.Log (string.Format ("<color=red>{0}</color>", "点击激励"));
			RenveVanHelper.TrackADS (EAdsType.rewardedVideo.ToString (), (int)EActionType.Click, (int)m_RewardVideoType, RenveVanHelper.ADS_FAILED.None);
		} else if (action == 4) {
			//MoreApps
		}
	}
    #endregion
}
