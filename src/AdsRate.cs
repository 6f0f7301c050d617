/*
 * Picks an ad network at random by weighted percentages, and can reshare those weights when some
 * networks drop out. The constructor stores nine integer weights as floats. GetRandomAdvertiser
 * walks them as cumulative thresholds against a roll of 0 to 99. CulculatePresenetByRemaining
 * rewrites the same fields in place, so every later pick uses the reshared weights.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdsRate {
	public enum Advertisers{
		Admob,
		Chartboost,
		Applovin,
		SuperSonic,
		Vungle,
		AdColony,
		UnityAds,
		OtherGames,
		DirectAds
	}
	/// <summary>
	/// Weights act as percentage points because GetRandomAdvertiser compares them against an
	/// integer roll of 0 to 99, so weights summing to 100 cover every roll.
	/// </summary>
	private float admobRate;
	private float applovinRate;
	private float chartboostRate;
	private float unityadsRate;
	private float adcolonyRate;
	private float vungleRate;
	private float supersonicRate;
	private float otherGamesRate;
	private float directAdsRate;
	public AdsRate(int admobRate,int applovinRate,int chartboostRate,int unityadsRate,int adcolonyRate,int vungleRate,int supersonicRate,int otherGamesRate,int directAdsRate){
		this.admobRate = admobRate;
		this.applovinRate = applovinRate;
		this.chartboostRate = chartboostRate;
		this.unityadsRate = unityadsRate;
		this.adcolonyRate = adcolonyRate;
		this.vungleRate = vungleRate;
		this.supersonicRate = supersonicRate;
		this.otherGamesRate  = otherGamesRate;
		this.directAdsRate = directAdsRate;
	}
	/// <summary>
	/// Each branch adds the next weight to a running total, so a network wins when the roll falls
	/// in its slice. Example with Admob 50, Applovin 30 and the rest 0: rolls 0–49 give Admob,
	/// 50–79 give Applovin and 80–99 give DirectAds. DirectAds takes every roll at or past the sum
	/// of the first eight weights, so directAdsRate itself is not read here.
	/// </summary>
	public Advertisers GetRandomAdvertiser(){
		// The integer overload excludes the upper bound, so the roll is 0 to 99.
		int rand = Random.Range(0,100);
		if(rand < admobRate){
			return Advertisers.Admob;
		}else if(rand < admobRate + applovinRate){
			return Advertisers.Applovin;
		}else if(rand < admobRate + applovinRate + chartboostRate){
			return Advertisers.Chartboost;
		}else if(rand < admobRate + applovinRate + chartboostRate + unityadsRate){
			return Advertisers.UnityAds;
		}else if(rand < admobRate + applovinRate + chartboostRate + unityadsRate + adcolonyRate){
			return Advertisers.AdColony;
		}else if(rand < admobRate + applovinRate + chartboostRate + unityadsRate + adcolonyRate + vungleRate){
			return Advertisers.Vungle;
		}else if(rand < admobRate + applovinRate + chartboostRate + unityadsRate + adcolonyRate + vungleRate + supersonicRate){
			return Advertisers.SuperSonic;
		}else if(rand < admobRate + applovinRate + chartboostRate + unityadsRate + adcolonyRate + vungleRate + supersonicRate + otherGamesRate){
			return Advertisers.OtherGames;
		}else{
			return Advertisers.DirectAds;
		}
	} 
	/// <summary>
	/// Drops every network not in remaining and hands its weight to the remaining ones in
	/// proportion to their own weight, which keeps the total unchanged. Example: Admob 50, Applovin
	/// 30 and Chartboost 20, with remaining {Admob, Applovin}, give remainingRate 80 and
	/// notRemainingRate 20. Admob becomes 50 + 50/80·20 = 62.5, Applovin becomes 30 + 30/80·20 =
	/// 37.5, and Chartboost becomes 0.
	/// </summary>
	public void CulculatePresenetByRemaining(List<Advertisers> remaining){
		List<Advertisers> allAdvertisers = new List<Advertisers>(){
			Advertisers.Admob,
			Advertisers.Chartboost,
			Advertisers.Applovin,
			Advertisers.SuperSonic,
			Advertisers.Vungle,
			Advertisers.AdColony,
			Advertisers.UnityAds,
			Advertisers.OtherGames,
			Advertisers.DirectAds
		};
		
		// The first pass splits the nonzero weights into those that stay and those that are
		// removed; zero weights are skipped and stay zero.
		float notRemainingRate = 0.0f;
		float remainingRate = 0.0f;
		foreach (Advertisers adv in allAdvertisers) {
			switch(adv){
				case Advertisers.Admob:
					if(admobRate == 0){ break;}
					if(remaining.Contains(Advertisers.Admob)){ remainingRate += admobRate; }else{notRemainingRate += admobRate;}
					break;
				case Advertisers.Chartboost:
					if(chartboostRate == 0){ break;}
					if(remaining.Contains(Advertisers.Chartboost)){remainingRate += chartboostRate;}else{notRemainingRate += chartboostRate;}
					break;
				case Advertisers.Applovin:
					if(applovinRate == 0){ break;}
					if(remaining.Contains(Advertisers.Applovin)){remainingRate += applovinRate;}else{notRemainingRate += applovinRate;}
					break;
				case Advertisers.SuperSonic:
					if(supersonicRate == 0){ break;}
					if(remaining.Contains(Advertisers.SuperSonic)){remainingRate += supersonicRate;}else{notRemainingRate +=  supersonicRate;}
					break;
				case Advertisers.Vungle:
					if(vungleRate == 0){ break;}
					if(remaining.Contains(Advertisers.Vungle)){remainingRate += vungleRate;}else{notRemainingRate += vungleRate;}
					break;
				case Advertisers.AdColony:
					if(adcolonyRate == 0){ break;}
					if(remaining.Contains(Advertisers.AdColony)){remainingRate += adcolonyRate;}else{notRemainingRate += adcolonyRate;}
					break;
				case Advertisers.UnityAds:
					if(unityadsRate == 0){ break;}
					if(remaining.Contains(Advertisers.UnityAds)){remainingRate += unityadsRate;}else{notRemainingRate += unityadsRate;}
					break;
				case Advertisers.OtherGames:
					if(otherGamesRate == 0){ break;}
					if(remaining.Contains(Advertisers.OtherGames)){remainingRate += otherGamesRate;}else{notRemainingRate +=otherGamesRate;}
					break;
				case Advertisers.DirectAds:
					if(directAdsRate == 0){ break;}
					if(remaining.Contains(Advertisers.DirectAds)){remainingRate += directAdsRate;}else{ notRemainingRate += directAdsRate;}
					break;
			}
		}
		// With nothing to remove, the weights are left as they are. This also makes a repeat call
		// with the same list do nothing, since the removed weights are now zero and skipped.
		if (notRemainingRate == 0) {
			return;
		}
		// The second pass grows each remaining network by its share of the removed weight. The
		// division only runs for a remaining network with a nonzero weight, so remainingRate is
		// nonzero whenever it is reached. If no such network exists, all weights become zero and
		// every later pick returns DirectAds.
		foreach (Advertisers adv in allAdvertisers) {
			switch(adv){
				case Advertisers.Admob:
					if(admobRate == 0){ break;}
					if(remaining.Contains(Advertisers.Admob)){admobRate += (admobRate/remainingRate) * notRemainingRate;}else{admobRate = 0;}
					break;
				case Advertisers.Chartboost:
					if(chartboostRate == 0){ break;}
					if(remaining.Contains(Advertisers.Chartboost)){ chartboostRate += (chartboostRate/remainingRate)*notRemainingRate; }else{chartboostRate = 0;}
					break;
				case Advertisers.Applovin:
					if(applovinRate == 0){ break;}
					if(remaining.Contains(Advertisers.Applovin)){applovinRate += (applovinRate/remainingRate)*notRemainingRate;}else{applovinRate = 0;}
					break;
				case Advertisers.SuperSonic:
					if(supersonicRate == 0){ break;}
					if(remaining.Contains(Advertisers.SuperSonic)){supersonicRate += (supersonicRate/remainingRate)*notRemainingRate;}else{supersonicRate = 0;}
					break;
				case Advertisers.Vungle:
					if(vungleRate == 0){ break;}
					if(remaining.Contains(Advertisers.Vungle)){vungleRate += (vungleRate/remainingRate)*notRemainingRate;}else{vungleRate = 0;}
					break;
				case Advertisers.AdColony:
					if(adcolonyRate == 0){ break;}
					if(remaining.Contains(Advertisers.AdColony)){adcolonyRate += (adcolonyRate/remainingRate)*notRemainingRate;}else{adcolonyRate = 0;}
					break;
				case Advertisers.UnityAds:
					if(unityadsRate == 0){ break;}
					if(remaining.Contains(Advertisers.UnityAds)){unityadsRate += (unityadsRate/remainingRate)*notRemainingRate;}else{unityadsRate =0;}
					break;
				case Advertisers.OtherGames:
					if(otherGamesRate == 0){ break;}
					if(remaining.Contains(Advertisers.OtherGames)){otherGamesRate += (otherGamesRate/remainingRate)*notRemainingRate;}else{otherGamesRate = 0;}
					break;
				case Advertisers.DirectAds:
					if(directAdsRate == 0){ break;}
					if(remaining.Contains(Advertisers.DirectAds)){directAdsRate += (directAdsRate/remainingRate)*notRemainingRate;}else{directAdsRate = 0;}
					break;
			}
		}
	}
}
