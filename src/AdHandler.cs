/*
 * Runs the game's ads: an AdMob interstitial shown between levels and on exits, and a Chartboost
 * rewarded video that pays out gems or a life. Start publishes the instance, caches a rewarded
 * video, subscribes the Chartboost callbacks and loads the first interstitial. NextLevel,
 * ExitLevel and ExitGame each roll a random number to decide whether to show the interstitial.
 * Before showing, they record the context in LastInterstitialtype so the close and leave handlers
 * can act on it. After a show, watchedInter marks the ad as used, so RearmInterstitial replaces it
 * with a fresh request.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using ChartboostSDK;
using UnityEngine.UI;

public class AdHandler : MonoBehaviour {

	public GemVideoFetcher gemVideofetch;

	public string AdmobId;

	public static AdHandler instance{get;set;}
	private InterstitialAd interstitial;
	/// <summary>
	/// chance is the percent probability of showing on the next NextLevel call and can be negative;
	/// totalInterShown counts shows in the current 20-level chapter.
	/// </summary>
	private int chance, currentchapter, totalInterShown;
	/// <summary>
	/// 1 means between levels, 2 means return to main menu, 3 means exit game; the close and leave
	/// handlers branch on it.
	/// </summary>
	private int LastInterstitialtype;
	/// <summary>
	/// Within this class, exit is cleared only in Start, so ExitLevel and ExitGame together trigger
	/// at most one show.
	/// </summary>
	private bool watchedInter,exit;

	// Use this for initialization
	void Start () {
		instance = this;
		exit = false;

		Chartboost.cacheRewardedVideo (CBLocation.Default);
		SetupDelegates ();
		// All handlers are attached inside RequestInterstitial before LoadAd, so no load or close
		// event is missed.
		RequestInterstitial ();
	}

	public void InstantiateAdmobFields(){
		currentchapter = 0;
		chance = 0;
		totalInterShown = 0;
		// Replaces the interstitial only if one was shown since the last rearm.
		RearmInterstitial ();
	}

	public void NextLevel(int level){
		// Levels 1–20 give chapter 1; level 21 gives (20/20)+1 = 2, which resets the counters.
		int thischapter = ((level - 1) / 20) + 1;
		if (currentchapter != thischapter) {
			currentchapter = thischapter;
			totalInterShown = 0;
			chance = 0;
		}
			
		// On levels 1–3 chance is 0, and Random.Range(0,100) is never below 0, so no ad shows.
		if (level < 4) {
			chance = 0;
		}
		int rand = UnityEngine.Random.Range (0, 100);
		// After three misses chance is 60, so rolls 0–59 show. A show sets chance to -20, and the
		// next two calls cannot pass (-20, then 0), so at least two levels go ad-free. Each
		// chapter allows at most 4 shows.
		if (rand < chance && totalInterShown < 4) {
			LastInterstitialtype = 1;
			ShowInterstitial();
			totalInterShown++;
			watchedInter = true;
			chance = -20;
		} else
			chance += 20;
	}

	public void ExitLevel(){
		int rand = UnityEngine.Random.Range (0, 100);
		// Each call has a 50% roll, and only while no exit ad has been shown yet.
		if (rand < 50 && exit == false) {
			LastInterstitialtype = 2;
			exit = true;
			ShowInterstitial ();
			watchedInter = true;
		}
	}

	public void ExitGame(){
		int rand = UnityEngine.Random.Range (0, 100);

		// rand is 0 to 99, so this always shows on the first exit when an ad is loaded; otherwise
		// the game quits directly.
		if (rand < 100 && exit==false && interstitial.IsLoaded ()) {
			LastInterstitialtype = 3;
			exit = true;
			ShowInterstitial ();
		} else {
			GameController.ControlStation.ExitTheGame ();
		}
	}

	void HandleOnAdLoaded(object sender, EventArgs args){
	}

	/// <summary>
	/// For an exit-game ad, the game quits only after the ad is closed.
	/// </summary>
	void HandleOnAdReturned(object sender, EventArgs args){
		if (LastInterstitialtype == 3) {
			GameController.ControlStation.ExitTheGame ();
		}
	}

	/// <summary>
	/// Click events are logged only in the launch version, with a label chosen by the context of
	/// the last ad.
	/// </summary>
	void OnAdLeaveApplication(object sender, EventArgs args){
		if (LastInterstitialtype == 1) {
			if (GameController.ControlStation.isLaunchVersion) {
				GoogleAnalyticsV3.instance.LogEvent (new EventHitBuilder ().SetEventCategory ("Interstitial Static").SetEventAction ("Clicked between Level"));
			}
		} else if (LastInterstitialtype == 2) {
			if (GameController.ControlStation.isLaunchVersion) {
				GoogleAnalyticsV3.instance.LogEvent (new EventHitBuilder ().SetEventCategory ("Interstitial Static").SetEventAction ("Clicked Return to MainMenu"));
			}
		}
		if (LastInterstitialtype == 3) {
			if (GameController.ControlStation.isLaunchVersion) {
				GoogleAnalyticsV3.instance.LogEvent (new EventHitBuilder ().SetEventCategory ("Interstitial Static").SetEventAction ("Clicked exit Game"));
			}
		}
	}
		
	/// <summary>
	/// Each call creates a new InterstitialAd object, so RearmInterstitial detaches the handlers
	/// from the old object first.
	/// </summary>
	void RequestInterstitial()
	{
		// Initialize an InterstitialAd.
		this.interstitial = new InterstitialAd(AdmobId);
		// Called when an ad is loaded.
		this.interstitial.OnAdLoaded += HandleOnAdLoaded;
		// Called when the ad is closed.
		this.interstitial.OnAdClosed += HandleOnAdReturned;
		// Called when the ad click caused the user to leave the application.
		this.interstitial.OnAdLeavingApplication += OnAdLeaveApplication;

		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		// Load the interstitial with the request.
		interstitial.LoadAd(request);
	}

	void SetupDelegates()
	{
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
	}

	/// <summary>
	/// Removes the static Chartboost subscriptions so a disabled handler no longer receives
	/// callbacks.
	/// </summary>
	void OnDisable()
	{
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
		Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
		Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
	}

	public void RearmInterstitial(){
		if (watchedInter) {
			interstitial.Destroy ();
			this.interstitial.OnAdLoaded -= HandleOnAdLoaded;
			// Called when the ad is closed.
			this.interstitial.OnAdClosed -= HandleOnAdReturned;
			// Called when the ad click caused the user to leave the application.
			this.interstitial.OnAdLeavingApplication -= OnAdLeaveApplication;
			// The new request reattaches the handlers to the new object.
			RequestInterstitial ();
			watchedInter = false;
		}
	}

	/// <summary>
	/// When no ad is loaded, nothing is shown and nothing is logged.
	/// </summary>
	public void ShowInterstitial(){
		if(interstitial.IsLoaded()) {
			if (GameController.ControlStation.isLaunchVersion) {
				GoogleAnalyticsV3.instance.LogEvent (new EventHitBuilder ().SetEventCategory ("Interstitial Static").SetEventAction ("Shown"));
			}
			interstitial.Show();
		}
	}

	public void ShowRewarded(){
		if (GameController.ControlStation.isLaunchVersion) {
			GoogleAnalyticsV3.instance.LogEvent (new EventHitBuilder ().SetEventCategory ("Rewarded Video").SetEventAction ("Button Pressed"));
		}
		// If no video is cached, this press only starts caching, so a later press can show one.
		if (Chartboost.hasRewardedVideo (CBLocation.Default)) {
			Chartboost.showRewardedVideo (CBLocation.Default);
		}
		else
			Chartboost.cacheRewardedVideo (CBLocation.Default);
	}

	void didCompleteRewardedVideo(CBLocation location, int reward){
		if (GameController.ControlStation.isLaunchVersion) {
			GoogleAnalyticsV3.instance.LogEvent (new EventHitBuilder ().SetEventCategory ("Rewarded Video").SetEventAction ("Finished Video"));
		}
		// While the main menu is active, a finished video pays gems; during play it grants a life.
		if (GameController.ControlStation.MainMenu.activeSelf) {
			// The integer Range excludes its maximum, so the reward is 2 or 3 gems.
			int giveGems = UnityEngine.Random.Range(2, 4);
			GameController.ControlStation.DeltaGems (giveGems);
			gemVideofetch.VideoWatched (giveGems);
			GemCountRenamer.GemCount.ReCalibrate ();
		} else {
			GameController.ControlStation.LifeUp ();
		}
	}

	/// <summary>
	/// A load failure in the menu is passed to the fetcher if one is assigned; in play, the life
	/// state is rechecked. The gem display refreshes in both cases.
	/// </summary>
	void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error){
		if (GameController.ControlStation.MainMenu.activeSelf) {
			if (gemVideofetch != null) {
				gemVideofetch.FailedToLoadVideo ();
			}
		} else {
			GameController.ControlStation.CheckLife ();
		}
		GemCountRenamer.GemCount.ReCalibrate ();
	}

	void didCloseRewardedVideo(CBLocation location){
		
		if (GameController.ControlStation.MainMenu.activeSelf) {
		} else {
			GameController.ControlStation.CheckLife ();
		}
		GemCountRenamer.GemCount.ReCalibrate ();
	}
}
