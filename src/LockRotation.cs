using UnityEngine;

public class LockRotation : MonoBehaviour {

	// Use this for initialization
    void Start()
    {
        // Turning off every autorotate direction before setting the orientation keeps the screen
        // locked in landscape left.
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.orientation = ScreenOrientation.LandscapeLeft;
	}
	
	// Update is called once per frame
    void Update ()
    {
	
	}
}
