/*
 * Runs the title sequence before play. A title card and then VR setup instructions each fade in,
 * hold and fade out, stepped frame by frame by a small state machine in Update. Partway into the
 * instructions it starts loading the first level, or level select for returning players, and holds
 * activation until BLACKOUT. Start first shows the bundle version read from a resource text file
 * and makes every plane transparent.
 */
using UnityEngine;
using UnityEngine.Serialization; 

public class TitleScreen : MonoBehaviour 
{
    private const float SCREEN_DELAY = 0.7f;

    private enum TitleScreenState
    {
        START,
        TITLE_CARD,
        INSTRUCTIONS,
        BLACKOUT
    }

    // ---------- Begin Public Variables ----------
    [TooltipAttribute("The instructions for setting up the VR device.")]
	[SerializeField][FormerlySerializedAs("instructions")] private GameObject
	m_pInstructions = null; //The instructions for setting up the VR device.
	[SerializeField][TooltipAttribute("The title screen plane.")][FormerlySerializedAs("title")] private GameObject
	m_pTitle = null; //The title screen plane.
	[FormerlySerializedAs("versionText")][SerializeField]
	private TextMesh m_pVersionText = null;
	// ---------- Begin Private Variables ----------
	private AsyncOperation asyncLevelLoad = null; // Used to delay game until tutorial has ended/
	private TitleScreenState screenState;
	/// <summary>
	/// Seconds spent in the current state; reset to zero on every transition.
	/// </summary>
	private float screenStateTime;
	// ---------- End Private Variables ----------
	[SerializeField,TooltipAttribute("Time in seconds for the fadein/fadeout transitions.")]
	[FormerlySerializedAs("fadeDuration")] private float m_pFadeDuration = SCREEN_DELAY;
	[FormerlySerializedAs("titleDelay")][SerializeField]
	private float m_pTitleDelay = 4.0f;

	/// <summary> Play the initial set up screen for VR.</summary>
	private void Start() 
    {
		AudioListener.volume = 0f;
		// Shows everything after the value delimiter on the first line that contains the bundle
		// version tag.
		TextAsset textFile = Resources.Load (VersionUpdaterConstants.VERSION_INFO_FILE_NAME) as TextAsset;
		char[] lineSeparator = new char[] {VersionUpdaterConstants.LINE_DELIMETER};
		string[] lines = textFile.text.Split (lineSeparator);
		foreach (string line in lines) 
        {
			if (line.Contains (VersionUpdaterConstants.BUNDLE_VERSION_TAG)) 
            {
				m_pVersionText.text = "Version " + line.Substring (line.IndexOf (VersionUpdaterConstants.VALUE_DELIMETER) + 1);
				break;
			}
		}
        SetScreenAlpha(m_pTitle,0f);
        SetScreenAlpha(m_pInstructions, 0f);
        SetScreenAlpha(this.gameObject, 0f);
	}

	/// <summary> Load the next tutorial level.</summary>
	private System.Collections.IEnumerator LoadLevel()
    {
		// Any stored level above 1 sends the player to level select; for example, a stored 5 loads
		// build index 32. With nothing stored, level 1 loads.
		int nextLevel = PlayerPrefs.GetInt ("level", 1);
        if (nextLevel > 1)
        {
            nextLevel = SplashScreen.LEVEL_SELECT;
        }
        asyncLevelLoad = Application.LoadLevelAsync (nextLevel);
		asyncLevelLoad.allowSceneActivation = false;
		// The coroutine stays suspended here until BLACKOUT allows activation.
		yield return asyncLevelLoad;
	}

    /// <summary> Set the object's alpha channel.</summary>
    /// <param name="screenObject">The object to have its alpha changed.</param>
    /// <param name="alpha">The new alpha value. 0.0f is transparent, and 1.0f is opaque.</param>
    private void SetScreenAlpha(GameObject screenObject, float alpha)
    {
        Color newColor = new Color(1.0f, 1.0f, 1.0f, alpha);
        screenObject.GetComponent<Renderer>().material.color = newColor;
    }
    /// <summary>
    /// Sets alpha from screenStateTime: it fades in over m_pFadeDuration, holds at 1 until
    /// fadeInTime, then fades out over another m_pFadeDuration, and returns true once done. With
    /// the defaults 0.7 and 4, it fades in until 0.7s, holds to 4.7s, and fades out until 5.4s.
    /// </summary>
    private bool UpdateScreenFade(float screenDelay, GameObject screenObject)
    {
        float fadeInTime = this.m_pFadeDuration + screenDelay;
        float fadeOutTime = fadeInTime + this.m_pFadeDuration;
        float screenTransitionProgress = 1.0f;
        float sineScreenTransitionProgress = 1.0f;

        if(screenStateTime < m_pFadeDuration || screenStateTime > fadeInTime)
        {
            if (screenStateTime < m_pFadeDuration)
            {
                screenTransitionProgress = screenStateTime / this.m_pFadeDuration;
            }
            else
            {
                // Clamped so the alpha stays at 0 after the fade-out rather than going negative.
                float elapsedFadeTime = Mathf.Min(screenStateTime - fadeInTime, this.m_pFadeDuration);
                screenTransitionProgress = 1.0f - (elapsedFadeTime / this.m_pFadeDuration);
            }
            sineScreenTransitionProgress = Mathf.Sin(screenTransitionProgress * Mathf.PI * 0.5f);
        }
        SetScreenAlpha(screenObject, sineScreenTransitionProgress);

        return screenStateTime >= fadeOutTime;
    }
    private void Update()
    {
        // While an active options canvas exists, the sequence pauses; returning here also skips
        // the timer increment, so the state resumes where it stopped.
        Canvas[] foundCanvas = FindObjectsOfType<Canvas>();
        foreach(Canvas canvas in foundCanvas)
        {
            if (canvas.name == "optionsCanvas" && canvas.isActiveAndEnabled)
                return;
        }
        switch (screenState)
        {
            case TitleScreenState.START:
                screenState = TitleScreenState.TITLE_CARD;
                screenStateTime = 0.0f;
                break;
            case TitleScreenState.TITLE_CARD:
                if(UpdateScreenFade(m_pTitleDelay, m_pTitle))
                {
                    Canvas[] canvases = FindObjectsOfType<Canvas>();
                    foreach (Canvas c in canvases)
                    {
                        if(c.name == "uiCanvas")
                        {
                            c.gameObject.SetActive(false);
                        }
                    }
                    screenState = TitleScreenState.INSTRUCTIONS;
                    screenStateTime = 0.0f;
                }

                // The version text copies the title's color each frame so it fades with the title.
                Color updatedTitleScreenColor = m_pTitle.GetComponent<Renderer>().material.color;
                m_pVersionText.GetComponent<Renderer>().material.color = updatedTitleScreenColor;
                break;
            case TitleScreenState.INSTRUCTIONS:
                // Starts the load once the instructions have faded in; LoadLevel assigns
                // asyncLevelLoad before its first yield, so the null check keeps this to one
                // start.
                if (screenStateTime > m_pFadeDuration && asyncLevelLoad == null)
                {
                    StartCoroutine(LoadLevel());
                }
                if (UpdateScreenFade(m_pTitleDelay, m_pInstructions))
                {
                    screenState = TitleScreenState.BLACKOUT;
                    screenStateTime = 0.0f;
                }
                break;
            case TitleScreenState.BLACKOUT:
                // Guards against reaching BLACKOUT before the load exists.
                if (asyncLevelLoad != null)
                {
                    asyncLevelLoad.allowSceneActivation = true;
                }
                break;
        }
        screenStateTime += Time.deltaTime;
    }
}
