/*
 * Wraps the ad library's shared rewarded video and one interstitial, both requested in Awake and
 * requested again whenever one closes. ShowRewardBasedVideo records the reward type on
 * gameController before showing, and the reward handler then calls gameController.rewardRewarded,
 * so gameController must be set before any video is shown. A show call with no ad loaded does
 * nothing.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Rewarded videos and interstitials through AdMob. A video is shown for one reward type, which
/// the game gets in rewardRewarded once the ad rewards. A closed ad is requested again.
/// </summary>
public class AdMobController : Singleton<AdMobController> {

	public enum RewardType { MoreTime, MoreClicks, SeeCards }

	public GameController gameController;

	private string rewardBasedVideoUnitId = "rewarded-video";
	private string interstitialUnitId = "interstitial";

	private RewardBasedVideoAd rewardBasedVideo;
	private InterstitialAd interstitial;

	void Awake(){
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		RequestRewardBasedVideo ();

		interstitial = new InterstitialAd (interstitialUnitId);
		interstitial.OnAdClosed += HandleInterstitialClosed;
		RequestInterstitial ();
	}

	public bool rewardBasedVideoLoaded(){
		return rewardBasedVideo.IsLoaded ();
	}

	public void RequestRewardBasedVideo(){
		rewardBasedVideo.LoadAd (new AdRequest.Builder ().Build (), rewardBasedVideoUnitId);
	}

	private void RequestInterstitial(){
		interstitial.LoadAd (new AdRequest.Builder ().Build ());
	}

	public void ShowRewardBasedVideo(RewardType type){
		Debug.Log ("AdMobController::ShowRewardBasedVideo " + type);
		if (rewardBasedVideo.IsLoaded ()) {
			// Stored before Show, since the reward event can fire while Show is still running.
			gameController.currentRewardType = type;
			rewardBasedVideo.Show ();
		}
	}

	public void ShowInterstitial(){
		if (interstitial.IsLoaded ()) {
			interstitial.Show ();
		}
	}

	private void HandleRewardBasedVideoRewarded(object sender, Reward args){
		gameController.rewardRewarded ();
	}

	/// <summary>
	/// Reloading on close keeps a video ready for the next request; IsLoaded stays false until
	/// then.
	/// </summary>
	private void HandleRewardBasedVideoClosed(object sender, EventArgs args){
		RequestRewardBasedVideo ();
	}

	private void HandleInterstitialClosed(object sender, EventArgs args){
		RequestInterstitial ();
	}

}
