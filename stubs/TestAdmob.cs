// Stand-in for the ad helper, not an ad service: it shows no ad and writes one line instead.
using UnityEngine;

public class TestAdmob {
	public static TestAdmob instance = new TestAdmob();

	public void ShowInterstitial() {
		Debug.Log("Interstitial ad (stand-in, none shown)");
	}
}
