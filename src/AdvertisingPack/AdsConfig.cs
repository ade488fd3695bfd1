/*
 * The figures configured for each ad placement, read from AdsConfig.json beside the program:
 * "interstitial" holds each placement's seconds between ads, "rewarded" the amount that each reward
 * adds to the scores (not seconds, though GetDelayBetweenLastAd reads it too).
 */
using System;
using System.Globalization;
using System.IO;
using LitJson;

public static class AdsConfig
{
	private static JsonData settings;

	public static float GetDelayBetweenLastAd(string placement, bool isInterstitial)
	{
		if (settings == null)
		{
			settings = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "AdsConfig.json")));
		}
		return float.Parse(settings[isInterstitial ? "interstitial" : "rewarded"][placement].ToString(), CultureInfo.InvariantCulture);
	}
}
