/*
 * Raises the saved "level" to the loaded scene's index when that index is higher, so the stored
 * progress never goes down.
 */
using UnityEngine;

public class SaveLevel : MonoBehaviour {

	// Use this for initialization
    void Start ()
    {
        if (Application.loadedLevel > PlayerPrefs.GetInt("level", 0))
        {
            PlayerPrefs.SetInt("level", Application.loadedLevel);
        }
	}
}
