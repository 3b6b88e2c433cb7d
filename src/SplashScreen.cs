/*
 * Drives each level's screen transitions. On scene start it fades a black plane away and brings
 * audio in, plays a splash fade on some levels, shows the game UI, waits for TrackBoxes to report
 * the start, and then runs the level-one tutorial or flags it as ended. When a level ends,
 * FadeToNextLevel moves a times-up marker and swaps the game canvas for a results canvas. It
 * stores the high score and stars in PlayerPrefs and waits for a tap before fading to black and
 * activating a preloaded scene. Static tap and hold flags let outside code release the waiting
 * coroutines.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using System.Collections;

///<Summary>
///Script to handle the scene transitions.
///</Summary>
public class SplashScreen : MonoBehaviour
{
	// ---------- Constants ----------
	// Total levels for the game if we don't include the results screen. ("Solved")
	public const int LAST_LEVEL = 30;

	/// <summary>
	/// Level numbers here are compared with Application.loadedLevel, the scene's build index, so
	/// LEVEL_SELECT (which works out to 32) must match the scene order in the build settings.
	/// </summary>
	private const int FIRST_LEVEL = 1;
	public const int LEVEL_SELECT = FIRST_LEVEL + 31;
	/// <summary>
	/// Also the fallback fade duration used by Start.
	/// </summary>
	private const float BLACK_BG_DELAY_SECONDS = 1.0f; // Time to wait before proceeding.
	private const float SPLASH_DELAY_SECONDS = 3.0f;
	/// <summary>
	/// MOVE_IN_TIME and MOVE_OUT_TIME are the seconds the times-up marker takes to reach its first
	/// and second targets in FadeToNextLevel.
	/// </summary>
	private const float MOVE_IN_TIME = 1.0f;
	// ---------- End Constants -----------

	// ---------- Begin Personal Variables ----------
	private const float MOVE_OUT_TIME = 0.5f;

	[FormerlySerializedAs("player")]
    [TooltipAttribute("The object with the cardboard scripts attached")]
    [SerializeField] private GameObject m_pPlayer;
	[SerializeField,TooltipAttribute("The black background plane")]
	[FormerlySerializedAs("blackBG")] private 
	GameObject m_pBlackBG; //The plane in front of the player to black out the screen.


	[FormerlySerializedAs("levelText")][SerializeField]
	private GameObject m_pLevelText;


	[FormerlySerializedAs("tutorialDialog")]
    [SerializeField] private GameObject m_pTutorialDialog;
	[SerializeField]
	private Canvas m_pCanvas;

	/// <summary>
	/// Set by TapButton and HeldButton and cleared by a coroutine right before it starts waiting,
	/// so only input that arrives after the reset ends that wait.
	/// </summary>
	private static bool ms_tapped;
	private static bool ms_held;
	/// <summary>
	/// Set true when the end-of-level sequence begins and false in BlackBackgroundDelay once
	/// TrackBoxes reports the game started; being static, it carries over into the next scene.
	/// </summary>
	private static bool ms_GameFrozen = false;
	[SerializeField]
	private CanvasGroup m_pGameCanvases;
	[SerializeField]
	private CanvasGroup m_pResultsCanvases;
	[SerializeField]
	private Text m_pYourScoreText;
	[FormerlySerializedAs("m_pHighScoreText")][SerializeField]
	private Text m_pTargetScoreText;
	[SerializeField]
	private Text m_TapToContinueText;
	[SerializeField]
	private Text m_TapToStartText;
	[FormerlySerializedAs("m_pHighScoreIndicatorText")][SerializeField]
	private Text m_pTargetScoreIndicatorText;
	[SerializeField]
	private Canvas m_pResultsScreenCanvas;
	[SerializeField]
	private CanvasGroup m_pEndMessageCanvas;


	[SerializeField]
	private Image m_pStarOne;
	[SerializeField]
	private Image m_pStarTwo;
	[SerializeField]
	private Image m_pStarThree;
	[SerializeField]
	private GameObject m_pTimesUp;
	[SerializeField]
	private GameObject m_pTimeUpTargetOne;
	[SerializeField]
	private GameObject m_pTimeUpTargetTwo;
	/// <summary>
	/// Eases both times-up moves in FadeToNextLevel; it is sampled at elapsed time divided by the
	/// move duration, so its meaningful range is 0 to 1.
	/// </summary>
	[SerializeField]
	private AnimationCurve inCurve;
	[SerializeField]
	private AnimationCurve outCurve;

	[FormerlySerializedAs("m_pAs")][SerializeField]
	private AudioSource m_pAudioSource;
	[SerializeField]
	private AudioClip m_pStarOneSound;
	[SerializeField]
	private AudioClip m_pStarTwoSound;
	[SerializeField]
	private AudioClip m_pStarThreeSound;

	/// <summary>
	/// Read through TutorialEnded; raised when level one's tutorial finishes, or right after the
	/// game starts on any other level.
	/// </summary>
	private bool m_tutorialEnded = false;
	[SerializeField,TooltipAttribute("Time in seconds for the 1P splash screen to play")]
	[FormerlySerializedAs("startDuration")] private float startDuration = 5.0f;
	[FormerlySerializedAs("fadeDuration")]
	[SerializeField,TooltipAttribute("Time in seconds for the fadein/fadeout transitions")]
	private float m_fadeDuration = 1.0f;
	/// <summary>
	/// Index 0 is shown until a tap, index 1 until a hold.
	/// </summary>
	private string[] m_tutorialText = { "Tap the button to throw a ball", "Hold the button to move forward" };
	/// <summary>
	/// Star thresholds are checked from the highest down; a score below m_oneStar fails the level
	/// and reloads it.
	/// </summary>
	[SerializeField]
	private int m_oneStar = 100;
	[SerializeField]
	private int m_twoStar = 300;
	[SerializeField]
	private int m_threeStar = 900;

    /// <summary>
    /// Assigned in Start and read by the static members, so StaticCallFadeToBlack and TutorialEnded
    /// need a started instance in the scene.
    /// </summary>
    [FormerlySerializedAs("instance")]
    [SerializeField] private static SplashScreen ms_pInstance = null;

	public static SplashScreen Instance
	{
		get { return ms_pInstance; }
	}
	public static bool GameFrozen
	{
		get { return ms_GameFrozen; }
		set { ms_GameFrozen = value; }
	}
	/// <summary>
	/// Two prompts in turn: each fades in over 3 seconds, stays until its static flag is set, then
	/// fades out over about 3 seconds before m_tutorialEnded is raised.
	/// </summary>
	public IEnumerator LevelOneTutorial()
	{
		m_pLevelText.GetComponent<Text>().text = m_tutorialText[0];
		// Cleared before the fade-in, so a tap during the fade already counts.
		ms_tapped = false;
		float tutorialTimer = 0.0f;
		m_pLevelText.SetActive(true);
		while (tutorialTimer < 3.0f)
		{
			tutorialTimer += Time.deltaTime;
			// Alpha climbs linearly; for example, 1.5 seconds in gives 0.5.
			m_pLevelText.GetComponent<CanvasRenderer>().SetAlpha(tutorialTimer/ 3.0f);
			yield return new WaitForEndOfFrame();
		}
		// The loop exits with the timer just past 3, so this sets the alpha to at least 1.
		m_pLevelText.GetComponent<CanvasRenderer>().SetAlpha(tutorialTimer/ 3.0f);

		while (!ms_tapped)
		{
			// Polls only every 3 seconds, so the fade-out can start up to 3 seconds after the tap.
			yield return new WaitForSeconds(3.0f);
		}

		// Counts the same timer back down from just above 3, so the fade-out lasts as long as the
		// fade-in.
		while (tutorialTimer > 0.0f)
		{
			tutorialTimer -= Time.deltaTime;
			m_pLevelText.GetComponent<CanvasRenderer>().SetAlpha(tutorialTimer/ 3.0f);
			yield return new WaitForEndOfFrame();
		}

		ms_held = false;
		m_pLevelText.GetComponent<Text>().text = m_tutorialText[1];
		// The timer now sits at or just below zero, so this fade-in starts from transparent.
		while (tutorialTimer < 3.0f)
		{
			tutorialTimer += Time.deltaTime;
			m_pLevelText.GetComponent<CanvasRenderer>().SetAlpha(tutorialTimer/ 3.0f);
			yield return new WaitForEndOfFrame();
		}
		m_pLevelText.GetComponent<CanvasRenderer>().SetAlpha(tutorialTimer/ 3.0f);

		while (!ms_held)
		{
			yield return new WaitForSeconds(3.0f);
		}

		while (tutorialTimer > 0.0f)
		{
			tutorialTimer -= Time.deltaTime;
			m_pLevelText.GetComponent<CanvasRenderer>().SetAlpha(tutorialTimer/ 3.0f);
			yield return new WaitForEndOfFrame();
		}
		m_tutorialEnded = true;

	}

	// Use this for initialization
	private void Start () 
	{
		// Every fade divides by m_fadeDuration, so a non-positive value is replaced with one
		// second and logged.
		if (m_fadeDuration <= 0.0f) 
		{
			m_fadeDuration = BLACK_BG_DELAY_SECONDS;
			Debug.LogError("Fade Duration is less than or equal to 0.");
		}
		// Game UI and this splash plane start invisible; BlackBackgroundDelay and SplashPlay fade
		// them in later.
		m_pGameCanvases.alpha = 0.0f;
		this.gameObject.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0.0f);
		ms_pInstance = this;
		if(m_pTutorialDialog != null)
			m_pTutorialDialog.SetActive(false);
		StartCoroutine (BlackBackgroundDelay ());
	}
	/// <summary>
	/// Raises the tap flag that the tutorial and results waits poll; it only matters once a
	/// coroutine has cleared the flag and is waiting.
	/// </summary>
	public static void TapButton()
	{
		ms_tapped = true;

	}
	public static void HeldButton()
	{
		ms_held = true;
	}
	/// <summary>
	/// Runs the whole end-of-level sequence and finally activates levelNumber, or reloads the
	/// current scene when the score is under m_oneStar.
	/// </summary>
	public IEnumerator FadeToNextLevel(int levelNumber)
	{
		float blackBGTime = 0f;
		float fadeOutTime = 0.0f;
		float fadeInTime = 0.0f;
		float moveTime = 0.0f;
		Vector3 originalPos = m_pTimesUp.transform.position;
		ms_GameFrozen = true;
		yield return new WaitForSeconds(0.5f);
		while(moveTime <= MOVE_IN_TIME)
		{
			moveTime += Time.deltaTime;
			// Slerp progress comes from inCurve at elapsed/duration; moveTime can run one frame
			// past MOVE_IN_TIME, so the last sample is slightly beyond 1.
			m_pTimesUp.transform.position = Vector3.Slerp(originalPos, m_pTimeUpTargetOne.transform.position, inCurve.Evaluate(moveTime/MOVE_IN_TIME));
			yield return new WaitForEndOfFrame();
		}
		moveTime = 0.0f;
		// The second move starts from wherever the first one ended.
		originalPos = m_pTimesUp.transform.position;
		yield return new WaitForSeconds(1.0f);
		// The marker stays in place until TrackBoxes finishes tallying.
		while(TrackBoxes.Tallying)
		{
			yield return new WaitForEndOfFrame();
		}
		while(moveTime <= MOVE_OUT_TIME)
		{
			moveTime += Time.deltaTime;
			m_pTimesUp.transform.position = Vector3.Slerp(originalPos, m_pTimeUpTargetTwo.transform.position, inCurve.Evaluate(moveTime/MOVE_OUT_TIME));
			yield return new WaitForEndOfFrame();
		}

		while (fadeOutTime < m_fadeDuration)
		{
			float calculatedPortion = fadeOutTime / m_fadeDuration;
			// Sine easing: halfway through, sin(0.25π) is about 0.71, so the alpha is already down
			// to about 0.29.
			calculatedPortion = Mathf.Sin (calculatedPortion * Mathf.PI * 0.5f);
			float alpha = Mathf.Lerp (1.0f, 0.0f, calculatedPortion);
			m_pGameCanvases.alpha = alpha;
			fadeOutTime += Time.deltaTime;
			yield return new WaitForEndOfFrame ();
		}

		m_pCanvas.enabled = false;
		m_pResultsScreenCanvas.enabled = true;
		m_TapToContinueText.color = new Color (m_TapToContinueText.color.r, m_TapToContinueText.color.g, m_TapToContinueText.color.b, 0.0f);
		while (fadeInTime < m_fadeDuration)
		{
			float calculatedPortion = fadeInTime / m_fadeDuration;
			calculatedPortion = Mathf.Sin (calculatedPortion * Mathf.PI * 0.5f);
			float alpha = Mathf.Lerp (0.0f, 1.0f, calculatedPortion);
			m_pResultsCanvases.alpha = alpha;
			fadeInTime += Time.deltaTime;
			yield return new WaitForEndOfFrame ();
		}


			
		// Asks TrackBoxes for its final pass and waits on FullPass before reading the score.
		TrackBoxes.finalPass ();
		while (!TrackBoxes.FullPass)
		{
			yield return new WaitForEndOfFrame();
		}
			//Scoring
			int levelScore = TrackBoxes.Instance.Score;
			// High scores are keyed by scene build index, for example "HighScoreLevel5"; a missing
			// key reads as 0.
			int highScore = PlayerPrefs.GetInt ("HighScoreLevel" + Application.loadedLevel, 0);
			if (levelScore > highScore) 
			{
				highScore = levelScore;
				PlayerPrefs.SetInt ("HighScoreLevel" + Application.loadedLevel, highScore);
			}
			m_pTargetScoreText.text = "" + highScore;


			// Thresholds are tested from the top, so with the defaults a score of 350 earns two
			// stars. SetStars stores the best count, and then the stars appear 0.3 seconds apart,
			// each with its own sound.
			if (levelScore >= m_threeStar) {
				SetStars (3);
				yield return new WaitForSeconds (0.3f);
				m_pAudioSource.PlayOneShot (m_pStarOneSound);
				m_pStarOne.enabled = true;
				yield return new WaitForSeconds (0.3f);
				m_pAudioSource.PlayOneShot (m_pStarTwoSound);
				m_pStarTwo.enabled = true;
				yield return new WaitForSeconds (0.3f);
				m_pAudioSource.PlayOneShot (m_pStarThreeSound);
				m_pStarThree.enabled = true;
			} else if (levelScore >= m_twoStar) {
				SetStars (2);
				yield return new WaitForSeconds (0.3f);
				m_pAudioSource.PlayOneShot (m_pStarOneSound);
				m_pStarOne.enabled = true;
				yield return new WaitForSeconds (0.3f);
				m_pAudioSource.PlayOneShot (m_pStarTwoSound);
				m_pStarTwo.enabled = true;
			} else if (levelScore >= m_oneStar) {
				SetStars (1);
				yield return new WaitForSeconds (0.3f);
				m_pAudioSource.PlayOneShot (m_pStarOneSound);
				m_pStarOne.enabled = true;
			} else {
				// On a failing score, the target text fades out, switches to the minimum score
				// needed, and fades back in.
				fadeOutTime = 1.0f;
				while (fadeOutTime >= 0.0f) {
					fadeOutTime -= Time.deltaTime;
					float calculatedPortion = fadeOutTime / m_fadeDuration;
					calculatedPortion = Mathf.Sin (calculatedPortion * Mathf.PI * 0.5f);
					float alpha = Mathf.Lerp (0.0f, 1.0f, calculatedPortion);
					m_pTargetScoreIndicatorText.color = new Color (m_pTargetScoreIndicatorText.color.r, m_pTargetScoreIndicatorText.color.g, m_pTargetScoreIndicatorText.color.b, alpha);
					m_pTargetScoreText.color = new Color (m_pTargetScoreIndicatorText.color.r, m_pTargetScoreIndicatorText.color.g, m_pTargetScoreIndicatorText.color.b, alpha);
					yield return new WaitForEndOfFrame ();
				}
				m_pTargetScoreIndicatorText.text = "Minimum score:";
				m_pTargetScoreText.text = "" + m_oneStar;
				fadeInTime = 0.0f;
				while (fadeInTime <= 1.0f) {
					fadeInTime += Time.deltaTime;
					float calculatedPortion = fadeInTime / m_fadeDuration;
					calculatedPortion = Mathf.Sin (calculatedPortion * Mathf.PI * 0.5f);
					float alpha = Mathf.Lerp (0.0f, 1.0f, calculatedPortion);
					m_pTargetScoreIndicatorText.color = new Color (m_pTargetScoreIndicatorText.color.r, m_pTargetScoreIndicatorText.color.g, m_pTargetScoreIndicatorText.color.b, alpha);
					m_pTargetScoreText.color = new Color (m_pTargetScoreIndicatorText.color.r, m_pTargetScoreIndicatorText.color.g, m_pTargetScoreIndicatorText.color.b, alpha);
					yield return new WaitForEndOfFrame ();
				}
			
			}
		if (levelScore < m_oneStar) {
			// A failed level reloads itself instead of advancing.
			levelNumber = Application.loadedLevel;
		}
		// Loading starts now with activation held back, so it progresses while the results screen
		// waits for a tap.
		AsyncOperation loadLevel = Application.LoadLevelAsync (levelNumber);
			loadLevel.allowSceneActivation = false;
			fadeInTime = 0.0f;
			while (fadeInTime <= m_fadeDuration) {
				fadeInTime += Time.deltaTime;
				m_TapToContinueText.color = new Color (m_TapToContinueText.color.r, m_TapToContinueText.color.g, m_TapToContinueText.color.b, Mathf.Lerp (0, 1, fadeInTime / m_fadeDuration));
				yield return new WaitForEndOfFrame ();
			}
			// Cleared only after the continue prompt is fully shown, so earlier taps are ignored.
			ms_tapped = false;
			while (!ms_tapped)
			{
				yield return new WaitForEndOfFrame ();
			}
			fadeOutTime = m_fadeDuration;
			while (fadeOutTime >= 0.0f)
			{
				fadeOutTime -= Time.deltaTime;
				float calculatedPortion = fadeOutTime / m_fadeDuration;
				calculatedPortion = Mathf.Sin (calculatedPortion * Mathf.PI * 0.5f);
				float alpha = Mathf.Lerp (0.0f, 1.0f, calculatedPortion);
				m_pResultsCanvases.alpha = alpha;
				yield return new WaitForEndOfFrame ();
			}

			// After the last level is passed, an end message fades in and needs its own tap before
			// the final fade.
			if (Application.loadedLevel == LAST_LEVEL  && levelScore >= m_oneStar) 
			{
				fadeInTime = 0.0f;
				while (fadeInTime <= m_fadeDuration) {
					fadeInTime += Time.deltaTime;
					float calculatedPortion = fadeInTime / m_fadeDuration;
					calculatedPortion = Mathf.Sin (calculatedPortion * Mathf.PI * 0.5f);
					float alpha = Mathf.Lerp (0.0f, 1.0f, calculatedPortion);
					m_pEndMessageCanvas.alpha = alpha;
					yield return new WaitForEndOfFrame ();
				}



				ms_tapped = false;
				while (!ms_tapped) {
					yield return new WaitForEndOfFrame ();
				}

				fadeOutTime = m_fadeDuration;
				while (fadeOutTime >= 0.0f) {
					fadeOutTime -= Time.deltaTime;
					float calculatedPortion = fadeOutTime / m_fadeDuration;
					calculatedPortion = Mathf.Sin (calculatedPortion * Mathf.PI * 0.5f);
					float alpha = Mathf.Lerp (0.0f, 1.0f, calculatedPortion);
					m_pEndMessageCanvas.alpha = alpha;
					yield return new WaitForEndOfFrame ();
				}


			}
		// The black plane becomes opaque and the global listener volume drops to zero;
		// BlackBackgroundDelay in the next scene reverses both.
		while (blackBGTime < m_fadeDuration)
		{
			float calculatedPortion = blackBGTime / m_fadeDuration;
			calculatedPortion = Mathf.Sin (calculatedPortion * Mathf.PI * 0.5f);

			m_pBlackBG.GetComponent<Renderer> ().material.color = new Color (1, 1, 1, Mathf.Lerp (0.0f, 1.0f, calculatedPortion));
			AudioListener.volume = Mathf.Lerp (1.0f, 0.0f, calculatedPortion);
			blackBGTime += Time.deltaTime;
			yield return new WaitForEndOfFrame ();
		}

		loadLevel.allowSceneActivation = true;


	}
	/// <summary>
	/// Keeps the best star count per scene build index; a lower result never overwrites a higher
	/// stored one, and a missing key reads as 0.
	/// </summary>
	public static void SetStars(int stars)
	{
		int currentStars = PlayerPrefs.GetInt ("stars" + Application.loadedLevel);
		if (stars > currentStars) {
			PlayerPrefs.SetInt ("stars" + Application.loadedLevel, stars);
		}
	}
	/**
	 * Static function that interfaces with the instance of the splash screen
	 * and that runs the fadeToBlack() code to switch levels
	 * 
	 * @param level The level to switch to
	 * */
	public static void StaticCallFadeToBlack(int level)
	{
		// The load begins at once, but the scene switches only when FadeToBlack sets
		// allowSceneActivation; ms_pInstance must already be set by Start.
		AsyncOperation loadLevel = Application.LoadLevelAsync (level);
		loadLevel.allowSceneActivation = false;
		ms_pInstance.StartCoroutine (ms_pInstance.FadeToBlack(loadLevel));
	}

	/**
	 * Fades to black which will have a player fumble around blindly while the game changes scene
	 * */
	public IEnumerator FadeToBlack(AsyncOperation loadLevel)
	{
		float fadeOutTime = 0.0f;
		// Fades from the canvases' current alpha, so a partly visible UI does not jump to full
		// before fading.
		float originalAlpha = m_pGameCanvases.alpha;
		while (fadeOutTime <= m_fadeDuration)
		{
			float calculatedPortion = fadeOutTime / m_fadeDuration;
			calculatedPortion = Mathf.Sin (calculatedPortion * Mathf.PI * 0.5f);
			float alpha = Mathf.Lerp (originalAlpha, 0.0f, calculatedPortion);
			m_pGameCanvases.alpha = alpha;
			fadeOutTime += Time.deltaTime;
			yield return new WaitForEndOfFrame ();
		}
		float blackBGTime = 0f;
		m_pCanvas.enabled = false;
		// Hides any tutorial text still showing.
		m_pLevelText.GetComponent<CanvasRenderer> ().SetAlpha (0.0f);
		while (blackBGTime < m_fadeDuration)
		{
			float calculatedPortion = blackBGTime / m_fadeDuration;
			calculatedPortion = Mathf.Sin (calculatedPortion * Mathf.PI * 0.5f);

			m_pBlackBG.GetComponent<Renderer> ().material.color = new Color (1, 1, 1, Mathf.Lerp (0.0f, 1.0f, calculatedPortion));
			AudioListener.volume = Mathf.Lerp (1.0f, 0.0f, calculatedPortion);
			blackBGTime += Time.deltaTime;
			yield return new WaitForEndOfFrame ();
		}

		loadLevel.allowSceneActivation = true;


	}


	/**
	 * Delays till the black background fades, used so the player can stop being blinded by the black plane
	 * so that they are in position to see the splash screen.  Then plays the splash screen.
	 * */
	private IEnumerator BlackBackgroundDelay()
    {
		// Turns on VR mode and mutes audio while the black plane still covers the view.
		m_pPlayer.GetComponent<Cardboard> ().VRModeEnabled = true;
		AudioListener.volume = 0f;
		float blackBGTime = 0f;

		yield return new WaitForSeconds (BLACK_BG_DELAY_SECONDS);
		while (blackBGTime <= m_fadeDuration)
		{
			float calculatedPortion = blackBGTime / m_fadeDuration;
			calculatedPortion = Mathf.Sin (calculatedPortion * Mathf.PI * 0.5f);

			m_pBlackBG.GetComponent<Renderer> ().material.color = new Color (1, 1, 1, Mathf.Lerp (1.0f, 0.0f, calculatedPortion));
			AudioListener.volume = Mathf.Lerp (0.0f, 1.0f, calculatedPortion);
			blackBGTime += Time.deltaTime;
			yield return new WaitForEndOfFrame ();
		}
		// Only the first level and level select play the splash. SplashPlay fades in and then out
		// over startDuration each, so this waits startDuration*2 (10 seconds by default).
		if (Application.loadedLevel == FIRST_LEVEL || Application.loadedLevel == LEVEL_SELECT) 
		{
			StartCoroutine (SplashPlay ());
			yield return new WaitForSeconds (startDuration * 2);
		}
		blackBGTime = 0.0f;
		while (blackBGTime <= m_fadeDuration)
		{
			float calculatedPortion = blackBGTime / m_fadeDuration;
			calculatedPortion = Mathf.Sin (calculatedPortion * Mathf.PI * 0.5f);
			m_pGameCanvases.alpha = Mathf.Lerp (0.0f, 1.0f, calculatedPortion);
			m_TapToStartText.color = new Color (m_TapToStartText.color.r, m_TapToStartText.color.g, m_TapToStartText.color.b, Mathf.Lerp (0.0f, 1.0f, calculatedPortion));
			blackBGTime += Time.deltaTime;
			yield return new WaitForEndOfFrame ();
		}
		float fadeTime = m_fadeDuration;

		// Play stays frozen until TrackBoxes reports the start.
		while (!TrackBoxes.GameStarted) 
		{
			yield return new WaitForEndOfFrame ();
		}


		ms_GameFrozen = false;
		while (fadeTime >= 0.0f)
		{
			fadeTime -= Time.deltaTime;
			// Linear fade of the start prompt from full alpha down to about zero.
			m_TapToStartText.color = new Color (m_TapToStartText.color.r, m_TapToStartText.color.g, m_TapToStartText.color.b, Mathf.Lerp (0.0f, 1.0f, fadeTime / m_fadeDuration));
			yield return new WaitForEndOfFrame();
		}

		// Only the first level runs the tutorial; elsewhere the flag is raised at once.
		if (Application.loadedLevel != FIRST_LEVEL) 
		{
			m_tutorialEnded = true;
		} 
		else 
		{
			StartCoroutine (LevelOneTutorial ());
		}

	}

    public static bool TutorialEnded()
    {
        return ms_pInstance.m_tutorialEnded;
    }

	/**
	 * This function plays the initial splash screen that fades in and out.
	 * */
	IEnumerator SplashPlay()
	{
		// Fades this object's own material in over startDuration and then out over the same time,
		// using the sine easing used elsewhere.
		float currentTime = 0f;
		while (currentTime <= startDuration)
		{
			float calculatedPortion = currentTime / startDuration;
			calculatedPortion = Mathf.Sin (calculatedPortion * Mathf.PI * 0.5f);

			this.gameObject.GetComponent<Renderer> ().material.color = new Color (1, 1, 1, Mathf.Lerp (0.0f, 1.0f, calculatedPortion));
			currentTime += Time.deltaTime;
			yield return new WaitForEndOfFrame ();
		}
		currentTime = 0f;
		while (currentTime <= startDuration)
		{
			float calculatedPortion = currentTime / startDuration;
			calculatedPortion = Mathf.Sin (calculatedPortion * Mathf.PI * 0.5f);

			this.gameObject.GetComponent<Renderer> ().material.color = new Color (1, 1, 1, Mathf.Lerp (1.0f, 0.0f, calculatedPortion));
			currentTime += Time.deltaTime;
			yield return new WaitForEndOfFrame ();
		}
		yield break;
	}
}
