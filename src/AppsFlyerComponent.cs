using UnityEngine;

public class AppsFlyerComponent : MonoBehaviour {
	// Use this for initialization
	void Start () {

        // Keeps the tracker alive across scene changes.
        DontDestroyOnLoad(this);

        // The second argument names the callback object.
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");
        
    }
	
	// Update is called once per frame
	void Update () {
	
    }
}
