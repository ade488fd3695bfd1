/*
 * Creates the ad network and shows an interstitial for a placement while the game scene is shown
 * (not the shop) and the placement's delay has passed since the last ad.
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

	public BaseAdController adController;
	private bool isGameScene = true;
	private float lastAdTime = float.NegativeInfinity;

	void Awake()
	{
		adController = new FyberController();
		adController.manager = this;
		adController.Init();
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

	public void OnAdShown()
	{
		lastAdTime = Time.unscaledTime;
	}

	public void OnRewardedVideoSuccess()
	{
		GameController.Instance.GetReward();
	}
}
