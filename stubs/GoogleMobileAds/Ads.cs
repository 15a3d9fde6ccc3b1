// Stand-in for the ad plug-in (Google Mobile Ads): every load succeeds on the next frame; shown ads close again.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class BannerView
	{
		readonly AdPosition mPosition;
		bool mDestroyed;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			mPosition = position;
		}

		public void LoadAd(AdRequest request)
		{
			EngineLoop.Later(() => {
				if (!mDestroyed) {
					Console.WriteLine("Ad banner shown at " + mPosition);
				}
			});
		}

		public void Destroy()
		{
			if (!mDestroyed) {
				mDestroyed = true;
				Console.WriteLine("Ad banner destroyed");
			}
		}
	}

	public class InterstitialAd
	{
		bool mLoaded;

		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
			EngineLoop.Later(() => mLoaded = true);
		}

		public bool IsLoaded() { return mLoaded; }

		public void Show()
		{
			if (!mLoaded) {
				return;
			}
			mLoaded = false;
			Console.WriteLine("Ad interstitial shown");
			EngineLoop.Later(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
		}

		public void Destroy()
		{
			mLoaded = false;
		}
	}

	public class RewardBasedVideoAd
	{
		public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();

		bool mLoaded;

		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;

		RewardBasedVideoAd()
		{
		}

		public void LoadAd(AdRequest request, string adUnitId)
		{
			EngineLoop.Later(() => mLoaded = true);
		}

		public bool IsLoaded() { return mLoaded; }

		// The player watches to the end: rewarded, then closed.
		public void Show()
		{
			if (!mLoaded) {
				return;
			}
			mLoaded = false;
			Console.WriteLine("Ad rewarded video shown");
			EngineLoop.Later(() => {
				// Here the reward is always given and fixed at "coin", 1; the real plug-in takes
				// the type and amount from the ad unit's settings.
				OnAdRewarded?.Invoke(this, new Reward { Type = "coin", Amount = 1 });
				OnAdClosed?.Invoke(this, EventArgs.Empty);
			});
		}
	}
}
