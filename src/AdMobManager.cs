using UnityEngine;
using System;

using GoogleMobileAds.Api;

// Banner, interstitial and rewarded video through the AdMob plug-in. It sits on the Platformer
// prefab, which CS_Platformer drives.
public class AdMobManager : MonoBehaviour {

	public string bannerID;
	public string interstitialID;
	public string rewardedID;

	BannerView pBanner;
	InterstitialAd pInterstitial;
	RewardBasedVideoAd pRewardedAd;



	// =================================
	// バナーとインタースティシャル
	//
	public void InitializeAd () {
		// The banner shows at the bottom once it has loaded; CS_ValueHolder.adHeight keeps that
		// strip of the screen free.
		pBanner = new BannerView(bannerID, AdSize.SmartBanner, AdPosition.Bottom);
		pBanner.LoadAd(new AdRequest.Builder().Build());

		RequestInterstitial();
	}

	// An interstitial shows only once, so each load makes a new one.
	void RequestInterstitial () {
		pInterstitial = new InterstitialAd(interstitialID);
		pInterstitial.OnAdClosed += HandleInterstitialClosed;
		pInterstitial.LoadAd(new AdRequest.Builder().Build());
	}

	public bool IsInterstitialLoaded () {
		return pInterstitial != null && pInterstitial.IsLoaded();
	}

	public void ShowInterstitial () {
		if (!IsInterstitialLoaded()) {
			return;
		}
		//広告を表示するときの規制
		CS_GUI_Menu theMenu = FindMenu();
		if (theMenu != null) {
			theMenu.HideElements();
		}
		pInterstitial.Show();
	}

	void HandleInterstitialClosed (object sender, EventArgs args) {
		CS_GUI_Menu theMenu = FindMenu();
		if (theMenu != null) {
			theMenu.RestoreElements();
		}
		//次のを用意しておく
		pInterstitial.OnAdClosed -= HandleInterstitialClosed;
		pInterstitial.Destroy();
		RequestInterstitial();
	}

	public void EraseBanner () {
		if (pBanner != null) {
			pBanner.Destroy();
			pBanner = null;
		}
	}



	// =================================
	// リワード広告
	//
	public void InitializeRewardedAd () {
		pRewardedAd = RewardBasedVideoAd.Instance;
		pRewardedAd.OnAdRewarded += HandleRewarded;
		pRewardedAd.OnAdClosed += HandleRewardedClosed;

		RequestRewardedAd();
	}

	void RequestRewardedAd () {
		pRewardedAd.LoadAd(new AdRequest.Builder().Build(), rewardedID);
	}

	public bool IsRewardedAdLoaded () {
		return pRewardedAd != null && pRewardedAd.IsLoaded();
	}

	public void ShowRewardedAd () {
		if (IsRewardedAdLoaded()) {
			pRewardedAd.Show();
		}
	}

	// The plug-in's reward amount is not used: CS_ValueHolder decides what the player gets.
	void HandleRewarded (object sender, Reward args) {
		print("AdMobManager:リワードきた " + args.Amount + " " + args.Type);

		GameObject theValueHolderObj = GameObject.FindWithTag("ValueHolder");
		if (theValueHolderObj == null) {
			print("AdMobManager:バリューホルダが見つからないよ！");
		} else {
			theValueHolderObj.GetComponent<CS_ValueHolder>().RewardBasedVideoRewarded();
		}
	}

	void HandleRewardedClosed (object sender, EventArgs args) {
		//次のを用意しておく
		RequestRewardedAd();
	}

	// The rewarded video is a singleton that outlives this object, so its handlers are removed here.
	void OnDestroy () {
		if (pRewardedAd != null) {
			pRewardedAd.OnAdRewarded -= HandleRewarded;
			pRewardedAd.OnAdClosed -= HandleRewardedClosed;
		}
	}



	CS_GUI_Menu FindMenu () {
		GameObject theMenuObj = GameObject.FindWithTag("Menu");
		if (theMenuObj == null) {
			print("AdMobManager:メニューが見つからないよ！");
			return null;
		}
		return theMenuObj.GetComponent<CS_GUI_Menu>();
	}

}
