/*
 * Counts the spins and shows an interstitial every so many of them, as the ad settings kept in
 * PlayerPrefs under Player's AD_ keys say: AD_EVERY_SPIN is the number of spins between ads,
 * AD_SPIN_TYPE the ad type (2 is a video, any other value a static ad) and the AD_SPIN_FREQ_ keys
 * the shares in percent of AdMob, AppLovin and other advertisers. Only AdMob is built in, so a
 * turn that falls to another advertiser passes without an ad.
 */
using UnityEngine;

public static class SpinCounter
{
	private static int spins = 0;

	public static void AddSpin()
	{
		spins++;
		if (World.GetBool("disable ads") || spins < PlayerPrefs.GetInt(Player.AD_EVERY_SPIN, 10))
		{
			return;
		}
		spins = 0;
		AdsRate rate = new AdsRate(PlayerPrefs.GetInt(Player.AD_SPIN_FREQ_ADMOB, 100), PlayerPrefs.GetInt(Player.AD_SPIN_FREQ_APPLOV, 0), 0, 0, 0, 0, 0, PlayerPrefs.GetInt(Player.AD_SPIN_FREQ_OTHER, 0), 0);
		if (rate.GetRandomAdvertiser() != AdsRate.Advertisers.Admob)
		{
			return;
		}
		if (PlayerPrefs.GetInt(Player.AD_SPIN_TYPE, 1) == 2)
		{
			AdsManager.ShowVideo();
		}
		else
		{
			AdsManager.ShowStatic();
		}
	}
}
