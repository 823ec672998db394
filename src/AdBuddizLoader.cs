using UnityEngine;

public class AdBuddizLoader : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Sets the publisher key first, then caches ads when the scene starts.
		AdBuddizBinding.SetAndroidPublisherKey("YOUR_ADBUDDIZ_PUBLISHER_KEY");
		AdBuddizBinding.CacheAds();
	}

	// Update is called once per frame
	void Update () {

	}
}
