// Stand-ins for the ad service (AdBuddizBinding) and the analytics service (GoogleAnalyticsV4):
// each prints on standard output what it was asked to do.
using System;
using UnityEngine;

public static class AdBuddizBinding {
	public static void SetAndroidPublisherKey (string key) {
		Console.WriteLine ("ad publisher key " + key);
	}

	public static void CacheAds () {
		Console.WriteLine ("ads cached");
	}

	public static void ShowAd () {
		Console.WriteLine ("ad shown");
	}
}

public class GoogleAnalyticsV4 : MonoBehaviour {
	public void LogEvent (string category, string action, string label, long value) {
		Console.WriteLine ("event " + category + " " + action + " " + label + " " + value);
	}
}
