/*
 * Creates the ad network once for the program and points it at the AdsManager of the scene loaded
 * last. Shows an interstitial for a placement while the game scene is shown (not the shop) and the
 * placement's delay has passed since the last ad; a rewarded video whenever a button asks for one.
 */
using AdvertisingPack;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
	private static AdsManager _instance;
	public static AdsManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<AdsManager>();
			}
			return _instance;
		}
	}

	public static BaseAdController adController;
	private bool isGameScene = true;
	private float lastAdTime = float.NegativeInfinity;

	void Awake()
	{
		if (adController == null)
		{
			adController = new FyberController();
			adController.Init();
		}
		adController.manager = this;
	}

	public void SetGameSceneFlag(bool on)
	{
		isGameScene = on;
	}

	public void Show(string placement)
	{
		if (isGameScene && Time.unscaledTime - lastAdTime >= AdsConfig.GetDelayBetweenLastAd(placement, true))
		{
			adController.ShowInterstitial();
		}
	}

	public void ShowRewardedVideo()
	{
		adController.ShowRewardedVideo();
	}

	public void OnAdShown()
	{
		lastAdTime = Time.unscaledTime;
	}

	public void OnRewardedVideoSuccess()
	{
		GameController.Instance.GetReward();
	}
}
