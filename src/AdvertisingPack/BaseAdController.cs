/*
 * An ad network behind AdsManager: Init, the two shows and their readiness. The On... notifications
 * that a network calls reach its manager, the AdsManager of the scene loaded last.
 */
namespace AdvertisingPack
{
	public abstract class BaseAdController
	{
		public AdsManager manager;

		public abstract void Init();
		public abstract void ShowInterstitial();
		public abstract void ShowRewardedVideo();
		public abstract bool IsInterstitialReady();
		public abstract bool IsRewardedVideoReady();

		protected void OnInterstitialImpression()
		{
			if (manager != null) manager.OnAdShown();
		}

		protected void OnInterstitialFinished()
		{
		}

		protected void OnRewardedVideoImpression()
		{
			if (manager != null) manager.OnAdShown();
		}

		protected void OnRewardedVideoSuccess()
		{
			if (manager != null) manager.OnRewardedVideoSuccess();
		}

		protected void OnRewardedVideoClosed()
		{
		}
	}
}
