/*
 * Keeps score, combo and countdown for one scene-wide instance that the static members reach
 * through ms_pInstance. AddToScore puts points into a pending queue. AddToScoreCoroutine moves
 * them one per frame into the current combo. TrackCombos decides when a combo has ended and drains
 * it into the score while growing the score text. TimeLevel counts down, then stops those
 * coroutines and starts FinalTally and the fade to the next level. ms_tallying pauses the feeding
 * of the combo during any drain, and finalPass later counts the kept m_Points up on the score
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using System.Collections;
using System.Collections.Generic;

public class TrackBoxes : MonoBehaviour
{ 

	private const int SMALL_BOX_POINTS = 10;
	private const int BIG_BOX_POINTS = 20;
	private const int HUGE_BOX_POINTS = 100;
	private const int COLLECTIBLE_POINTS = 200;

	/// <summary>
	/// Starting length, in seconds, of the combo window; TrackCombos shortens it while points keep
	/// arriving.
	/// </summary>
	private const float STARTING_COMBO_TIME = 2f;

	/// <summary>
	/// During a tally the combo text grows to (combo + 500) / 500 of its original scale, capped at
	/// 1.6: a 200 combo gives 1.4, and anything from 300 up gives 1.6.
	/// </summary>
	private const float MAXIMUM_COMBO_TEXT_SIZE = 1.6f;
	private const float SCORE_DIVISOR = 500f;

	/// <summary>
	/// Each window that saw new points becomes t * 0.75 + 0.1, so from 2 s it goes 1.6, 1.3, 1.075
	/// and settles toward 0.4 s.
	/// </summary>
	private const float COMBO_TIME_DECREMENTATION_RATIO = 0.75f;
	private const float COMBO_TIME_STABILIZATION_AMOUNT = 0.1f;

	/// <summary>
	/// A combo total strictly above one of these picks the sound played when the combo ends; 200 or
	/// less plays none.
	/// </summary>
	private const int INCREDIBLE_COMBO_AMOUNT = 1000;
	private const int BOXTACULAR_COMBO_AMOUNT = 500;
	private const int ABOVE_AVERAGE_COMBO_AMOUNT = 200;

	#region Instance Variables

	[SerializeField]
	private int m_Score;

	[SerializeField]
	private int m_ComboScore;

	[SerializeField]
	private Text timeLeft;

	[SerializeField]
	private Text m_pScoreText;

	[SerializeField]
	private Text m_pInGameScoreText;

	[SerializeField]
	private Text m_pInGameComboText;

	[SerializeField]
	private Text m_pPlusSignText;

	[SerializeField]
	private IEnumerator m_pLevelTracking;

	/// <summary>
	/// Every point accepted during the level, kept for the end-of-level count in FinishLevel.
	/// </summary>
	private Queue<int> m_Points;
	/// <summary>
	/// Points in the current combo that are not yet moved into m_Score.
	/// </summary>
	private Queue<int> m_ComboPoints;
	/// <summary>
	/// Points reported by AddToScore that neither AddToScoreCoroutine nor FinalTally has taken in
	/// yet.
	/// </summary>
	private Queue<int> m_PointsQueue;

	private static bool ms_fullPass;

	[SerializeField]
	private bool comboActive;

	[SerializeField]
	[FormerlySerializedAs("m_pAs")]
	private AudioSource m_pAudioSource;

	[SerializeField]
	private AudioClip m_pBeep;

	[SerializeField]
	private AudioClip m_pWhistle;

	[SerializeField]
	private AudioClip m_pPointAddSound;

	/// <summary>
	/// Set by AddToScore and CollectGoal; the combo and scoring coroutines stay idle until it is
	/// true and the game has started.
	/// </summary>
	private bool m_firstBoxHasBeenMoved;

	public static bool FullPass
	{
		get
		{ return ms_fullPass; }
	}

	private static bool ms_gameStarted;

	/// <summary>
	/// True while a combo or the final tally is draining; AddToScoreCoroutine holds new points back
	/// while it is set.
	/// </summary>
	private static bool ms_tallying;

	private IEnumerator m_pTrackingLevel;
	private IEnumerator m_pTrackingCombos;
	private IEnumerator m_pAddToScoreRoutine;

	[SerializeField]
	private AudioClip m_pIncredible;

	[SerializeField]
	private AudioClip m_pBoxTacular;

	[SerializeField]
	[FormerlySerializedAs("m_pBoxSounds")]
	private AudioClip[] m_pComboSounds;

	[SerializeField]
	private int m_nextLevel = 1;

	[SerializeField]
	private int m_LevelTime = 60;

	[SerializeField]
	private Transform m_ScoreTextParent;

	[SerializeField]
	private Vector3 m_ScoreTextParentOriginalScale;

	#endregion

	[SerializeField]
	[FormerlySerializedAs("instance")]
	private static TrackBoxes ms_pInstance = null;
	/// <summary>
	/// False while ShrinkText runs; TrackCombos waits on it before growing the text again or
	/// starting another shrink.
	/// </summary>
	private bool m_doneShrinking = true;

	public static TrackBoxes Instance
	{
		get { return ms_pInstance; }
	}

	public int Score
	{
		get { return m_Score; }
	}

	public static bool Tallying
	{
		get { return ms_tallying; }
	}

	public static bool GameStarted
	{
		get { return ms_gameStarted; }
	}

	// Use this for initialization
	void Start ()
	{
		if (m_ScoreTextParent != null)
		{
			// Kept so that ShrinkText can return the text to this scale after a combo has grown
			// it.
			m_ScoreTextParentOriginalScale = new Vector3 (m_ScoreTextParent.localScale.x, m_ScoreTextParent.localScale.y, m_ScoreTextParent.localScale.z);
		}
		m_firstBoxHasBeenMoved = false;

		// Initialize the queue.
		m_Points = new Queue<int>();
		m_PointsQueue = new Queue<int>();
		// The seeded zero makes FinishLevel run at least one frame, so the score text shows 0 even
		// when nothing was scored.
		m_Points.Enqueue(0);

		m_pScoreText.text = string.Empty;

		// The scene index to fade to once the timer reaches zero.
		m_nextLevel = Application.loadedLevel + 1;

		// The static members work through this reference and the queues built here, so they need
		// Start to have run first.
		ms_pInstance = this;
		ms_gameStarted = false;
		m_pTrackingLevel = StartTrackingBoxes();
		StartCoroutine(m_pTrackingLevel);

		m_ComboPoints = new Queue<int>();
		m_pTrackingCombos = TrackCombos();
		StartCoroutine(m_pTrackingCombos);

		m_pAddToScoreRoutine = AddToScoreCoroutine();
		StartCoroutine(m_pAddToScoreRoutine);
	}

	public IEnumerator AddToScoreCoroutine()
	{
		// No point enters a combo until the game has started and a first point has been reported.
		while (!ms_gameStarted || !m_firstBoxHasBeenMoved)
		{
			yield return new WaitForEndOfFrame();
		}

		while (true)
		{
			// While a drain is running, new points stay pending so the combo being emptied does
			// not grow.
			while (ms_tallying) 
			{
				yield return new WaitForSeconds (1f);
			}

			if (m_PointsQueue.Count > 0)
			{
				// Points move one per frame; each also goes to m_Points for the final count and
				// marks the combo active so TrackCombos keeps it alive.
				int points = m_PointsQueue.Dequeue ();
				ms_pInstance.m_Points.Enqueue (points);
				ms_pInstance.m_ComboPoints.Enqueue (points);
				ms_pInstance.m_ComboScore += points;
				ms_pInstance.m_pInGameComboText.text = string.Empty + ms_pInstance.m_ComboScore;

				comboActive = true;
				m_pInGameComboText.enabled = true;
				m_pPlusSignText.enabled = true;

				yield return new WaitForEndOfFrame ();		
			}

			else
			{
				yield return new WaitForSeconds (1f);
			}
		}
	}

	public static void AddToScore(int points)
	{
		ms_pInstance.m_firstBoxHasBeenMoved = true;
		ms_pInstance.m_PointsQueue.Enqueue (points);
	}

	public static void StartGame()
	{
		// Only the first call takes effect while ms_gameStarted stays true.
		if (!ms_gameStarted)
		{
			ms_pInstance.m_firstBoxHasBeenMoved = false;
			ms_gameStarted = true;
			// With a level time of zero or less, no timer starts here, and so neither do
			// FinalTally and the level change.
			if (ms_pInstance.m_LevelTime > 0)
			{
				// In scene index 1 the countdown waits until SplashScreen reports that the
				// tutorial has ended.
				if (Application.loadedLevel == 1)
				{
					ms_pInstance.StartCoroutine (ms_pInstance.StartTimingWhenTutorialHasEnded ());
				}
				else
				{
					ms_pInstance.StartCoroutine (ms_pInstance.TimeLevel ());
				}
			}
		}
	}

	public IEnumerator StartTimingWhenTutorialHasEnded()
	{
		while (!SplashScreen.TutorialEnded ())
		{
			yield return new WaitForEndOfFrame ();
		}
		ms_pInstance.StartCoroutine (ms_pInstance.TimeLevel ());
	}
	public static void GetPickup()
	{
		CollectGoal();
	}

	public IEnumerator TrackCombos()
	{
		float comboIterationWaitTime = STARTING_COMBO_TIME;

		while (!ms_gameStarted || !m_firstBoxHasBeenMoved)
		{
			yield return new WaitForEndOfFrame();
		}

		while (true)
		{
			// Each wait is one combo window; if no point arrived during it (comboActive still
			// false), the combo is over and is tallied.
			yield return new WaitForSeconds(comboIterationWaitTime);
			if (comboActive && m_ComboScore == 0)
			{
				comboIterationWaitTime = STARTING_COMBO_TIME;
				comboActive = false;
			}
			else if (comboActive)
			{

				comboIterationWaitTime = comboIterationWaitTime * COMBO_TIME_DECREMENTATION_RATIO + COMBO_TIME_STABILIZATION_AMOUNT; 
				comboActive = false;

			}
			else
			{
				// if combo is dead, start playing the combo bleats, if any

				comboIterationWaitTime = 1.0f;
				// Pausing AddToScoreCoroutine keeps new points out of m_ComboPoints while it is
				// being drained.
				ms_tallying = true;
				if (m_ComboScore > INCREDIBLE_COMBO_AMOUNT)
				{
					m_pAudioSource.PlayOneShot(m_pIncredible);
					GuitarManager.PlayRiff();
				}
				else if (m_ComboScore > BOXTACULAR_COMBO_AMOUNT)
				{
					m_pAudioSource.PlayOneShot(m_pBoxTacular);
					GuitarManager.PlayRiff();
				}
				else if (m_ComboScore > ABOVE_AVERAGE_COMBO_AMOUNT)
				{
					m_pAudioSource.PlayOneShot(m_pComboSounds[Random.Range(0, m_pComboSounds.Length)]);
					GuitarManager.PlayRiff();
				}

				// maxCount and framesPassed count points rather than frames, so the scale follows
				// the share of points moved: halfway through, it sits halfway between the original
				// scale and scaleFactor.
				float maxCount = m_ComboPoints.Count;
				float scaleFactor = Mathf.Min ((m_ComboScore + SCORE_DIVISOR) / SCORE_DIVISOR, MAXIMUM_COMBO_TEXT_SIZE);
				float framesPassed = 0;
				while (!m_doneShrinking)
				{
					yield return new WaitForEndOfFrame ();
				}
				while (m_ComboPoints.Count > 0)
				{
					// Points moved per frame are floor(sqrt(count) / 5) + 1: with 10 pending it
					// moves 1 per frame, with 100 it moves 3, and with 400 it moves 5.
					int ratePerFrame = (int)Mathf.Floor(Mathf.Sqrt (m_ComboPoints.Count) / 5f) + 1;
					for (int i = 0; i < ratePerFrame; i++)
					{
						int point = m_ComboPoints.Dequeue ();
						m_ComboScore -= point;
						m_Score += point;
                        m_pInGameComboText.text = string.Empty + m_ComboScore;
                        m_pInGameScoreText.text = string.Empty + m_Score;
						framesPassed++;
					}
					m_ScoreTextParent.localScale = Vector3.Lerp (m_ScoreTextParentOriginalScale, m_ScoreTextParentOriginalScale * scaleFactor, framesPassed / maxCount);
					yield return new WaitForEndOfFrame ();
				}

				ms_pInstance.m_pInGameComboText.enabled = false;
				ms_pInstance.m_pPlusSignText.enabled = false;
				ms_tallying = false;
				m_ComboPoints.Clear ();

				while (!m_doneShrinking) yield return new WaitForSeconds (0.2f);

				// ShrinkText clears m_doneShrinking itself, so the next tally waits until this
				// shrink ends.
				StartCoroutine (ShrinkText ());

				m_pInGameComboText.enabled = false;
				m_pPlusSignText.enabled = false;
			}
		}
	}

	public IEnumerator ShrinkText()
	{
		m_doneShrinking = false;
		float timePassed = 0;
		// Lerps from the current scale back to the original over about one second, with elapsed
		// seconds as the blend factor.
		Vector3 scale = m_ScoreTextParent.localScale;
		while (timePassed < 1.0f)
		{
			timePassed += Time.deltaTime;
			m_ScoreTextParent.localScale = Vector3.Lerp (scale, m_ScoreTextParentOriginalScale, timePassed);
			yield return new WaitForEndOfFrame ();
		}

		m_doneShrinking = true;
	}

	public static bool LevelOver()
	{
		// True once TimeLevel has counted down to zero, and also for a level whose time starts at
		// zero or less.
		return (ms_pInstance.m_LevelTime <= 0);
	}

	public IEnumerator TimeLevel()
	{
		// With 60 s, the display shows 60 to 6 silently, then 5 to 2 with a beep each, then 1 with
		// a beep, and finally 0 with the whistle.
		while (m_LevelTime >= 6)
		{
            timeLeft.text = string.Empty + m_LevelTime;
			yield return new WaitForSeconds(1f);
			m_LevelTime -= 1;
		}

		while (m_LevelTime > 1)
		{
        	m_pAudioSource.PlayOneShot (m_pBeep);
            timeLeft.text = string.Empty + m_LevelTime;
			yield return new WaitForSeconds(1f);
			m_LevelTime -= 1;
		}
		m_pAudioSource.PlayOneShot (m_pBeep);
        timeLeft.text = string.Empty + m_LevelTime;
		yield return new WaitForSeconds(1f);
		m_LevelTime--;
		m_pAudioSource.PlayOneShot (m_pWhistle);
		timeLeft.text = string.Empty + m_LevelTime;

		// With AddToScoreCoroutine and TrackCombos stopped, FinalTally alone moves pending and
		// combo points into the score.
		StopCoroutine(m_pTrackingLevel);
		StopCoroutine (m_pTrackingCombos);
		BoxFortsCharacterController.ClearPowerUp ();
		StopCoroutine (m_pAddToScoreRoutine);
		// Both coroutines start together, so the fade does not wait for the tally to end.
		StartCoroutine (FinalTally ());
		StartCoroutine (SplashScreen.Instance.FadeToNextLevel (m_nextLevel));
	}

	public IEnumerator FinalTally()
	{
		ms_tallying = true;

		// AddToScoreCoroutine is stopped, so the points it had not yet moved are moved here.
		while (m_PointsQueue.Count > 0)
		{
			int points = m_PointsQueue.Dequeue ();
			m_Points.Enqueue (points);
			m_ComboPoints.Enqueue (points);
			m_ComboScore += points;
		}

		// This uses the same per-frame rate as a combo tally, but without sounds or text scaling.
		while (m_ComboPoints.Count > 0)
		{
			int ratePerFrame = (int)Mathf.Floor(Mathf.Sqrt (m_ComboPoints.Count) / 5f) + 1;
			for (int i = 0; i < ratePerFrame; i++)
			{
				int point = m_ComboPoints.Dequeue ();
				m_ComboScore -= point;
				m_Score += point;
                m_pInGameComboText.text = string.Empty + m_ComboScore;
                m_pInGameScoreText.text = string.Empty + m_Score;
			}
			yield return new WaitForEndOfFrame ();
		}

		ms_pInstance.m_pInGameComboText.enabled = false;
		ms_pInstance.m_pPlusSignText.enabled = false;

		ms_tallying = false;
	}
	public static void CollectGoal()
	 {
		ms_pInstance.m_firstBoxHasBeenMoved = true;

		AddToScore(COLLECTIBLE_POINTS);
	}

	public static void finalPass()
	{
		// FullPass stays false until FinishLevel has counted every recorded point.
		ms_fullPass = false;
		ms_pInstance.StartCoroutine (ms_pInstance.FinishLevel ());
	}

	public IEnumerator FinishLevel()
	{
		m_pAudioSource.volume = 0.5f;
		float newScore = 0;
		// The count empties m_Points, so a later call finds nothing to add and only sets FullPass.
		while (m_Points.Count > 0)
		{
			int ratePerFrame = (int)Mathf.Floor(Mathf.Sqrt (m_Points.Count) / 5f) + 1;
			for (int i = 0; i < ratePerFrame; i++)
			{
				int pointValue = m_Points.Dequeue ();
				newScore += pointValue;
			}
			m_pScoreText.text = string.Empty + newScore;
			m_pAudioSource.PlayOneShot (m_pPointAddSound);
			yield return new WaitForEndOfFrame ();
		}
		m_pAudioSource.volume = 1;
		ms_fullPass = true;
	}

	// Gets all objects tagged "Boxes" and has them check their status so we have their original positions.
	public IEnumerator StartTrackingBoxes()
	{
		yield return new WaitForSeconds(0.5f);
		GameObject[] boxes = GameObject.FindGameObjectsWithTag("Boxes");

		for (int b = 0; b < boxes.Length; b++)
		{
			RegisterMovement rm = boxes[b].GetComponent<RegisterMovement>();
			if (rm != null) 
			{
				rm.RecordStart ();
			}
		}
	}
}
