/*
 * Shows and hides the options panel this component sits on, and keeps the toggle named
 * analyticsToggle in step with the analyticsOn player preference, stored as 1 or 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class uiHandler : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void closeOptions() {
		gameObject.SetActive(false);
	}

	public void toggleAnalytics() {
		Debug.LogWarning("Toggle analytics");
		Toggle[] toggles = Object.FindObjectsOfType<Toggle>();
		foreach (Toggle t in toggles) {
			if (t.name == "analyticsToggle") {
				int analyticsValue = t.isOn? 1:0;
				PlayerPrefs.SetInt("analyticsOn", analyticsValue);
				PlayerPrefs.Save();
				Debug.LogWarning("Setting analytics to " + analyticsValue);
			}
		}
	}

	public void showOptions() {
		Debug.LogWarning("Showing options UI");
		gameObject.SetActive(true);
		Toggle[] toggles = Object.FindObjectsOfType<Toggle>();
		foreach (Toggle t in toggles) {
			if (t.name == "analyticsToggle") {
				// With no stored value, the default of 1 turns the toggle on.
				t.isOn = PlayerPrefs.GetInt("analyticsOn", 1) == 0? false:true;
				Debug.LogWarning("Analytics is " + t.isOn);
			}
		}
	}
}
