/*
 * Keeps one object alive across scene loads and forwards purchases, ads and leaderboard calls to
 * manager components on the same object. Its own rules cover only when ads appear.
 * ShowInterstitial checks purchase state, play progress, ad readiness and a gap of more than 20
 * minutes since the last interstitial shown. Rewarded ads are skipped when platform is "amazon".
 */
using UnityEngine;

public class CS_Platformer : MonoBehaviour
{
	public const int INTERSTITIAL_INTERVAL = 20;
	public const int REWARD_INTERVAL = 300;
	[HideInInspector]
	public string platform;

	private CS_ValueHolder gValueHolder;
	private int adTimeStamp;
	private IABManager_ume gIABManager;
	private GameServiceManager_ume gGameServiceManager;
	private AdMobManager gAdMobManager;


	void Awake ()
	{
		DontDestroyOnLoad (this.transform.gameObject);

		platform = "android";

		GameObject theValueHolderObj = GameObject.FindWithTag ("ValueHolder");
		if (theValueHolderObj == null) {
			print ("Platformer:バリューホルダが見つからないよ！");
		} else {
			gValueHolder = theValueHolderObj.GetComponent<CS_ValueHolder> ();
		}

		gIABManager = this.gameObject.GetComponent<IABManager_ume> ();
		gGameServiceManager = GetComponent<GameServiceManager_ume> ();
		gAdMobManager = GetComponent<AdMobManager> ();
	}

	void Start ()
	{
		// The other ads are set up only while adState is 0; ShowInterstitial treats a positive
		// adState as purchased.
		if (gValueHolder.adState == 0) {
			gAdMobManager.InitializeAd ();
		}
		// 0 means no interstitial has been shown yet, which lets the first one skip the time gap.
		adTimeStamp = 0;

		if (platform != "amazon") {
			gAdMobManager.InitializeRewardedAd ();
		}
	}

	void Update ()
	{}

	public void PurchaseProduct (bool theConsumable, int theProductIDNum)
	{
		gIABManager.PurchaseProduct (theConsumable, theProductIDNum);
	}

	public void RestoreCompletedTransactions ()
	{
	}

	public void ShowInterstitial ()
	{
		// Each check can only turn the display off, and a positive adState always blocks it.
		bool a_display = true;

		if (0 < gValueHolder.adState) {	//課金済みの場合
			a_display = false;
		} else if (gValueHolder.gameType == 0) {
			//まだ宇宙を一度も回ってない
			if (gValueHolder.playcount_0 == 0) {
				a_display = false;
			} else if (gValueHolder.clearedStageNum < 2) {
				a_display = false;
			}
		} else if (gValueHolder.gameType == 1) {
			//まだ一度もゲームをしてない
			if (gValueHolder.playcount_1 < 3) {
				a_display = false;
			}
		}


		//準備できてないなら、返せ
		if (a_display == true) {
			if (gAdMobManager.IsInterstitialLoaded () == false) {
				a_display = false;
			}
		}


		if (a_display == true) {
			a_display = false;
			if (adTimeStamp == 0) {
				a_display = true;
			} else {
				// Times are packed as year*10000000 + day*10000 + hour*100 + minute; the year gap
				// is capped at 10, each counted as 365 days. Example: from 21002350 to 21010005
				// gives 1 day, then 24 + 0 - 23 = 1 hour, then 65 - 50 = 15 minutes, so no ad is
				// shown.
				int t1 = gValueHolder.GetNowTime (false);
				int t0 = adTimeStamp;

				int u0 = t0 % 10000000;
				int u1 = t1 % 10000000;

				int y0 = (t0 - u0) / 10000000;
				int y1 = (t1 - u1) / 10000000;
				int y = y1 - y0;
				if (10 < y) {
					y = 10;
				}

				int hm0 = u0 % 10000;
				int hm1 = u1 % 10000;

				int d0 = (u0 - hm0) / 10000;
				int d1 = (u1 - hm1) / 10000;
				d1 += y * 365;
				int d = d1 - d0;

				int min0 = hm0 % 100;
				int min1 = hm1 % 100;

				int h0 = (hm0 - min0) / 100;
				int h1 = (hm1 - min1) / 100;
				h1 += d * 24;	//24時間で1日分進むようにする
				int h = h1 - h0;

				min1 += h * 60;	//60分で1時間分進むようにする
				int min = min1 - min0;
				if (CS_Platformer.INTERSTITIAL_INTERVAL < min) {
					a_display = true;
				}
			}


			if (a_display == true) {
				// The stamp moves only when an ad is shown.
				adTimeStamp = gValueHolder.GetNowTime (false);
				gAdMobManager.ShowInterstitial ();
			}
		}
	}

	public void EraseBanner ()
	{
		gAdMobManager.EraseBanner ();
	}

	public bool IsRewardedAdLoaded ()
	{
		if (platform == "amazon") {
			return false;
		} else {
			return gAdMobManager.IsRewardedAdLoaded ();
		}
	}

	public void ShowRewardedAd ()
	{
		if (platform != "amazon") {
			gAdMobManager.ShowRewardedAd ();
		}
	}

	public void RegistScore (int theLeaderBoardIndex, int theScore)
	{
		gGameServiceManager.RegistScore (theLeaderBoardIndex, theScore);
	}

	public void OpenHighScore (int theLeaderBoardNum)
	{
		gGameServiceManager.OpenHighScore (theLeaderBoardNum);
	}

	public void ClearScore (int theLeaderBoardIndex)
	{
		// Only index 0 is handled, which resets the game manager's score; other indexes do
		// nothing.
		switch (theLeaderBoardIndex) {
			case 0:
				CS_GameManager theGameManager = GameObject.Find ("GameManager").GetComponent<CS_GameManager> ();
				if (theGameManager != null) {
					theGameManager.score = 0;
				}
				break;

		}
	}
}
