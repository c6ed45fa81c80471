/*
 * Pauses the game while the suit upgrade panel is open and grants one boost for each button.
 * OnEnable saves the running time scale, sets it to zero, and looks up the UI, player and walker
 * that the boost methods use later, so it must run before any button is pressed. Each boost method
 * first gets LaunchController the first time it is needed. It then records analytics and shows a
 * rewarded ad only when both IAPAmmo and NoAds are false. Finally it applies its effect and swaps
 * that button's ad object for its earned object. Close puts the saved time scale back.
 */
using UnityEngine;


public class SuitUpgrade : MonoBehaviour {

	private LaunchController launchController;
	private UIManager UI;
	private float savedTimeScale;
	private FPSPlayer player;
	private FPSRigidBodyWalker playerWalker;

    public int newWalkSpeed;
	public int newSpeed;
	public int newJumpSpeed;
	public int newHeight;
	public float healthToAdd;
	public float newHealth;

	public GameObject suitUpgradeCanvas;

	public GameObject button1Ad;
	public GameObject button1Earned;
	public GameObject button2Ad;
	public GameObject button2Earned;
	public GameObject button3Ad;
	public GameObject button3Earned;
	public GameObject button4Ad;
	public GameObject button4Earned;
	public GameObject button5Ad;
	public GameObject button5Earned;
	public GameObject button6Ad;
	public GameObject button6Earned;

	void OnEnable() {
		// The scale is saved only while time is running, so enabling the panel again while paused
		// keeps the earlier value. For example, enabling it at 1 saves 1 and sets 0, and a second
		// enable at 0 leaves the saved 1 in place.
		if (Time.timeScale > 0f) {
			savedTimeScale = Time.timeScale;
			Time.timeScale = 0f;
		}
		UI = Locator.Get<UIManager> ();
		player = Locator.Get<FPSPlayer> ();
		playerWalker = Locator.Get<FPSRigidBodyWalker> ();
	}
	
	public void HealthBoost () {
		// The lookup is cached after the first press, and Unity's null check also treats a
		// destroyed object as missing.
		if (!launchController) {
			launchController = Locator.Get<LaunchController>();
		}
		
		if (!launchController.IAPAmmo && !launchController.NoAds) {
			AnalyticsManager.Instance.IncrementAmmoWatches ();
			AnalyticsManager.Instance.SendOffAmmoVideos ();
		}
		
		if (!launchController.NoAds && !launchController.IAPAmmo) {
			// No callback is passed, so the boost below is applied in this same call whatever the
			// ad does.
			IronSourceAdManager.Instance.ShowRewardedAd(null);
		}

		// Hit points are set to newHealth first, and only then is healthToAdd applied through
		// HealPlayer.
		player.hitPoints = newHealth;
		player.HealPlayer (healthToAdd);
		button1Ad.SetActive (false);
		button1Earned.SetActive (true);
	}

	public void SpeedBoost () {
		if (!launchController) {
			launchController = Locator.Get<LaunchController>();
		}
		
		if (!launchController.IAPAmmo && !launchController.NoAds) {
			AnalyticsManager.Instance.IncrementAmmoWatches ();
			AnalyticsManager.Instance.SendOffAmmoVideos ();
		}
		
		if (!launchController.NoAds && !launchController.IAPAmmo) {
			IronSourceAdManager.Instance.ShowRewardedAd(null);
		}

		// This adds to a counter on the shared UIManager for each reward granted.
		UI.AdsCount++;
		// The inspector values replace the current speeds rather than adding to them.
		playerWalker.walkSpeed = newWalkSpeed;
		playerWalker.sprintSpeed = newSpeed;
		button2Ad.SetActive (false);
		button2Earned.SetActive (true);
	}

	public void JumpBoost () {
		if (!launchController) {
			launchController = Locator.Get<LaunchController>();
		}
		
		if (!launchController.IAPAmmo && !launchController.NoAds) {
			AnalyticsManager.Instance.IncrementAmmoWatches ();
			AnalyticsManager.Instance.SendOffAmmoVideos ();
		}
		
		if (!launchController.NoAds && !launchController.IAPAmmo) {
			IronSourceAdManager.Instance.ShowRewardedAd(null);
		}

		UI.AdsCount++;
		playerWalker.jumpSpeed = newJumpSpeed;
		button3Ad.SetActive (false);
		button3Earned.SetActive (true);
	}

	/// <summary>
	/// This method only counts the reward and toggles its button, with no stat change.
	/// </summary>
	public void OtherBoost () {
		if (!launchController) {
			launchController = Locator.Get<LaunchController>();
		}
		
		if (!launchController.IAPAmmo && !launchController.NoAds) {
			AnalyticsManager.Instance.IncrementAmmoWatches ();
			AnalyticsManager.Instance.SendOffAmmoVideos ();
		}
		
		if (!launchController.NoAds && !launchController.IAPAmmo) {
			IronSourceAdManager.Instance.ShowRewardedAd(null);
		}

		UI.AdsCount++;
		button4Ad.SetActive (false);
		button4Earned.SetActive (true);
	}
	
	public void AnotherBoost () {
		if (!launchController) {
			launchController = Locator.Get<LaunchController>();
		}
		
		if (!launchController.IAPAmmo && !launchController.NoAds) {
			AnalyticsManager.Instance.IncrementAmmoWatches ();
			AnalyticsManager.Instance.SendOffAmmoVideos ();
		}
		
		if (!launchController.NoAds && !launchController.IAPAmmo) {
			IronSourceAdManager.Instance.ShowRewardedAd(null);
		}

		UI.AdsCount++;
		button5Ad.SetActive (false);
		button5Earned.SetActive (true);
	}

	public void DamageBoost () {
		if (!launchController) {
			launchController = Locator.Get<LaunchController>();
		}
		
		if (!launchController.IAPAmmo && !launchController.NoAds) {
			AnalyticsManager.Instance.IncrementAmmoWatches ();
			AnalyticsManager.Instance.SendOffAmmoVideos ();
		}
		
		if (!launchController.NoAds && !launchController.IAPAmmo) {
			IronSourceAdManager.Instance.ShowRewardedAd(null);
		}

		UI.AdsCount++;
		button6Ad.SetActive (false);
		button6Earned.SetActive (true);
	}

	public void Close () {
		// The saved scale is restored only if the game is still paused.
		if (Time.timeScale == 0) {
			Time.timeScale = savedTimeScale;
		}
		suitUpgradeCanvas.SetActive (false);
	}

	void Update () {
	}
}
