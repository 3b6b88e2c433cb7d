/*
 * Drives the player in a Cardboard VR scene: trigger events from the CardboardControl found at
 * Start set the shared press state, Update turns a long enough hold into movement, and FixedUpdate
 * applies that movement as force along the head's horizontal facing. A click throws projectiles
 * from the throw point. A single static instance, set in Start, backs the static power-up API:
 * GivePowerUp swaps the HUD sprite and restarts a 15 second countdown coroutine that shrinks the
 * HUD bar, and ClearPowerUp ends the power. The current power changes how throwing and movement
 * behave, and burst fire throws on its own timer instead of on clicks.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class BoxFortsCharacterController : MonoBehaviour {
	
	/// <summary>
	/// Force factor for burst-fire throws; ThrowProjectile also compares magnitude against it to
	/// detect a burst throw and make the projectile heavier and larger.
	/// </summary>
	private const float BURST_MULTIPLIER = 4;
	
	private static CardboardControl ms_pCardboard;

	/// <summary>
	/// Set in Start; every static method here dereferences it, so none of them may be called before
	/// this component has started.
	/// </summary>
	private static BoxFortsCharacterController ms_pInstance = null;
	
	[FormerlySerializedAs("m_p_cController")]
	[SerializeField]
	private Rigidbody m_pCharacterRigidbody;
	[FormerlySerializedAs("m_p_head")]
	[SerializeField]
	private Transform m_pHead;
	[FormerlySerializedAs("m_p_ball")]
	[SerializeField]
	private GameObject[] m_pProjectiles;
	[FormerlySerializedAs("m_p_giantBall")]
	[SerializeField]
	private GameObject m_pGiantBall;
	[FormerlySerializedAs("m_p_throwTransform")]
	[SerializeField]
	private Transform m_pThrowTransform;

	//
	// related values
	//
	[SerializeField]
	private float m_speedModifier = 1000f;
	[SerializeField]
	private float m_throwMultiplier = 10000f;
	[SerializeField]
	private float m_giantBallMultiplier = 10f;
	[SerializeField]
	private float m_torqueRandomness = 10f;

	//
	// Movement variables
	//

	// check for player movement
	private static float ms_timePressed;
	private static bool ms_down;
	/// <summary>
	/// Recomputed every frame in Update and consumed by FixedUpdate.
	/// </summary>
	private bool m_moving;
	/// <summary>
	/// Seconds of continuous movement, accumulated in FixedUpdate and reset to zero on any fixed
	/// step without movement.
	/// </summary>
	private float m_moveTime;

	/// <summary>
	/// Seconds of continuous movement after which FixedUpdate starts calling
	/// SplashScreen.HeldButton; separate from m_minMovementTime, which is how long the trigger must
	/// be held before movement begins.
	/// </summary>
	private const float MIN_MOVEMENT_TIME = 1;


	//
	// What can you move your face toward
	// and require movement for
	//
	[SerializeField]
	private float maxMagnitude = 5f;
	[FormerlySerializedAs("movementSpeedMultiplier")]
	[SerializeField]
	private	float m_movementSpeedMultiplier = 3;
	[SerializeField]
	private float m_upAngle = 0.2f;
	[SerializeField]
	private float m_minMovementTime = 0.2f;
	[SerializeField]
	private Vector3 m_PowerUpStartingScale = new Vector3(0.005609509f, 0.002452336f, 0.009384452f);
	[SerializeField]
	private float m_StartingX = 1.357f;
	[SerializeField]
	private float m_FinishingX = 1.09f;
	[FormerlySerializedAs("m_p_runCurve")]
	[SerializeField]
	private AnimationCurve m_pRunCurve;

	[FormerlySerializedAs("m_pManagePowerUp")]
	[SerializeField]
	private IEnumerator m_pRemovePowerUp;

	[FormerlySerializedAs("currentPower")]
	[SerializeField]
	private static PowerUp.PowerUpType ms_currentPower;

	[SerializeField]
	private const float POWER_TIME = 15;

	[SerializeField]
	private	float	m_MultiShotPositionRandomness = 1.0f;
	[SerializeField]
	private float	m_MultiShotForceRandomness = 500.0f;
	[FormerlySerializedAs("powerUpHud")]
	[SerializeField]
	private GameObject m_powerUpHud;
	[SerializeField]
	public Image m_pPowerUpImage;
	[SerializeField]
	private Sprite m_pGiantBallSprite;
	[SerializeField]
	private Sprite m_pCollisionVelocitySprite;
	[SerializeField]
	private Sprite m_pRapidShotSprite;
	[SerializeField]
	private Sprite m_pScatterShotSprite;
	[SerializeField]
	private Sprite m_pSuperSpeedSprite;
	[SerializeField]
	private Sprite m_pSuperStrengthSprite;
	[SerializeField]
	private CanvasGroup m_pPowerUpBar;

	private IEnumerator m_pRapidFireCoroutine;
	/// <summary>
	/// Spawns whose y is below GROUND_LEVEL + GROUND_BUFFER, that is 5.86, are lifted in
	/// ThrowProjectile.
	/// </summary>
	private const float GROUND_LEVEL = 4.86f;
	private const float GROUND_BUFFER = 1;
	/// <summary>
	/// Seconds between burst-fire throws.
	/// </summary>
	private const float CONSTANT_FIRE_RATE = 0.3f;
	private const float FULL_OPACITY = 1;

	public static PowerUp.PowerUpType currentPower{
		get{ return ms_currentPower;}
	}
	[FormerlySerializedAs("m_pAs")]
	[SerializeField]
	private AudioSource m_pPlayerAudioSource;

	/// <summary>
	/// Throws a projectile every CONSTANT_FIRE_RATE seconds while burst fire is the current power;
	/// the power is checked before each throw, so once it changes the stream ends at the next
	/// wake-up.
	/// </summary>
	private IEnumerator ConstantFire()
	{
		while (ms_currentPower == PowerUp.PowerUpType.BURST_FIRE)
		{
			ThrowProjectile();
			yield return new WaitForSeconds(CONSTANT_FIRE_RATE);
		}
	}

	private void Start() {
		// The burst-fire enumerator is created once here; GivePowerUp starts it and ClearPowerUp
		// stops it.
		m_pRapidFireCoroutine = ConstantFire();
		m_powerUpHud.transform.localScale = Vector3.zero;

		ms_pInstance = this;

		// Needs a scene object named CardboardControlManager that carries a CardboardControl; the
		// three handlers are removed again in OnDestroy.
		ms_pCardboard = GameObject.Find("CardboardControlManager").GetComponent<CardboardControl>();
		ms_pCardboard.trigger.OnDown += this.CardboardDown;
		ms_pCardboard.trigger.OnUp += this.CardboardUp;
		ms_pCardboard.trigger.OnClick += this.CardboardClick;

		// The power-up bar starts hidden; GivePowerUp makes it fully opaque.
		m_pPowerUpBar.alpha = 0;
		// Created here so GivePowerUp always has an enumerator to stop before it starts a fresh
		// countdown.
		m_pRemovePowerUp = RemovePowerUp();
	}
	/// <summary>
	/// Ignored once TrackBoxes reports the level over. Otherwise any running power is cleared
	/// first, which also stops burst fire, so a new power replaces the old one rather than
	/// stacking.
	/// </summary>
	public static void GivePowerUp(PowerUp.PowerUpType powerUp)
	{
		if (!TrackBoxes.LevelOver())
		{

			ClearPowerUp();

			ms_currentPower = powerUp;
			// Picks the HUD sprite; only burst fire needs extra work, starting its throwing
			// coroutine. A power type not listed here keeps the previous sprite.
			switch (ms_currentPower)
			{
				case PowerUp.PowerUpType.BURST_FIRE:
					ms_pInstance.m_pPowerUpImage.sprite = ms_pInstance.m_pRapidShotSprite;
					ms_pInstance.StartCoroutine(ms_pInstance.m_pRapidFireCoroutine);
					break;
				case PowerUp.PowerUpType.COLLISION_VELOCITY:
					ms_pInstance.m_pPowerUpImage.sprite = ms_pInstance.m_pCollisionVelocitySprite;
					break;
				case PowerUp.PowerUpType.GIANT_BALL:
					ms_pInstance.m_pPowerUpImage.sprite = ms_pInstance.m_pGiantBallSprite;
					break;
				case PowerUp.PowerUpType.MOVEMENT_SPEED:
					ms_pInstance.m_pPowerUpImage.sprite = ms_pInstance.m_pSuperSpeedSprite;
					break;
				case PowerUp.PowerUpType.MULTI_SHOT:
					ms_pInstance.m_pPowerUpImage.sprite = ms_pInstance.m_pScatterShotSprite;
					break;
			}

			ms_pInstance.m_pPowerUpImage.enabled = true;
			ms_pInstance.m_pPowerUpBar.alpha = FULL_OPACITY;
        
			// Resets the bar to full width before the countdown starts shrinking it.
			ms_pInstance.m_powerUpHud.transform.localScale = ms_pInstance.m_PowerUpStartingScale;

			// The old countdown is stopped and a new enumerator is created, so picking up a power
			// mid-countdown restarts the full 15 seconds instead of resuming.
			ms_pInstance.StopCoroutine(ms_pInstance.m_pRemovePowerUp);

			ms_pInstance.m_pRemovePowerUp = ms_pInstance.RemovePowerUp();

			ms_pInstance.StartCoroutine(ms_pInstance.m_pRemovePowerUp);
		}
	}

	private IEnumerator RemovePowerUp()
	{
		// Each step shrinks the bar. For example, at i = 5 the x scale is (15-5)/15 = 2/3 of the
		// starting scale, and at i = 14 it is 1/15; the power is cleared after the 15th second.
		for (int i = 0; i < POWER_TIME; ++i)
		{
			m_powerUpHud.transform.localScale = new Vector3(((POWER_TIME-i) / POWER_TIME )* m_PowerUpStartingScale.x, m_powerUpHud.transform.localScale.y, m_powerUpHud.transform.localScale.z);
			// Slides the bar from m_StartingX toward m_FinishingX as it shrinks; it reaches only
			// 14/15 of the way, because the last position is set at i = 14, before the final wait.
			m_powerUpHud.transform.localPosition = new Vector3(Mathf.Lerp(m_StartingX, m_FinishingX, i / POWER_TIME), 2, 0);
			yield return new WaitForSeconds(1);

		}
		ClearPowerUp();
	}

	/// <summary>
	/// Hides the icon and bar, resets the power to NONE and stops burst fire; it does not stop the
	/// countdown coroutine, which will call this again when it ends.
	/// </summary>
	public static void ClearPowerUp()
	{
		ms_pInstance.m_pPowerUpImage.enabled = false;
		ms_currentPower = PowerUp.PowerUpType.NONE;
		ms_pInstance.m_pPowerUpBar.alpha = 0;
		ms_pInstance.StopCoroutine(ms_pInstance.m_pRapidFireCoroutine);
	}

	public static bool HasPowerup()
	{
		return ms_currentPower != PowerUp.PowerUpType.NONE;
	}

	/// <summary>
	/// A press only starts the hold timer; Update decides whether the hold has become movement.
	/// </summary>
	public void CardboardDown(
		object sender
		) {
		ms_timePressed = 0;
		ms_down = true;
	}

	/// <summary>
	/// Releasing the trigger stops movement at once and resets the hold; it also starts the game if
	/// the game has not started yet.
	/// </summary>
	public void CardboardUp(
		object sender
		) {
		if (!TrackBoxes.GameStarted)
		{
			TrackBoxes.StartGame();
			
		}
		ms_timePressed = 0;
		ms_down = false;
		m_moving = false;
	}

	/// <summary>
	/// Before the game starts, a click starts it. After that, a click throws only in an unfrozen
	/// game and not during burst fire, whose coroutine throws on its own.
	/// </summary>
	public void CardboardClick(
		object sender
		) {
		SplashScreen.TapButton();
		if (!TrackBoxes.GameStarted)
		{
			TrackBoxes.StartGame();
		} else if (
			ms_currentPower != PowerUp.PowerUpType.BURST_FIRE &&
			!SplashScreen.GameFrozen)
				{
					ThrowProjectile();
				}
	}

	/// <summary>
	/// Throws one projectile, a random 1 to 9 of them under multi-shot (Random.Range on ints
	/// excludes the upper bound), or one giant ball, aimed along the head's forward direction plus
	/// m_upAngle upward.
	/// </summary>
	private void ThrowProjectile()
	{
		if (m_pProjectiles.Length > 0)
		{
			int number = 1;
			float magnitude = 1;
			if (ms_currentPower == PowerUp.PowerUpType.MULTI_SHOT)
				number = UnityEngine.Random.Range(1, 10);
			else if (ms_currentPower == PowerUp.PowerUpType.BURST_FIRE)
				magnitude = BURST_MULTIPLIER;

			for (int i = 0; i < number; ++i)
			{
				GameObject instantiated;
				if (ms_currentPower == PowerUp.PowerUpType.GIANT_BALL)
				{
					instantiated = Instantiate(m_pGiantBall);
					// Giant-ball force is not scaled by mass: with the defaults it is 10000 × 10 =
					// 100000 times the aim vector, followed by a large random spin.
					instantiated.GetComponentInChildren<Rigidbody>().AddForce(m_throwMultiplier * m_giantBallMultiplier * (m_pHead.forward + Vector3.up * m_upAngle));
					
					instantiated.GetComponentInChildren<Rigidbody>().AddTorque(new Vector3(UnityEngine.Random.Range(-m_torqueRandomness, m_torqueRandomness) * 10000, UnityEngine.Random.Range(-m_torqueRandomness, m_torqueRandomness) * 10000, UnityEngine.Random.Range(-m_torqueRandomness, m_torqueRandomness) * 10000));
				}
				else
				{
					int index = UnityEngine.Random.Range(0, m_pProjectiles.Length);
					instantiated = Instantiate(m_pProjectiles[index]);
					// Burst throws use a heavier, larger projectile; since the force below is
					// multiplied by mass, mass 10 and magnitude 4 give 10000 × 4 × 10 = 400000
					// times the aim vector.
					if (magnitude == BURST_MULTIPLIER)
					{
						instantiated.GetComponentInChildren<Rigidbody>().mass = 10;
						instantiated.GetComponentInChildren<SphereCollider>().radius = 1;
					}
        
					instantiated.GetComponentInChildren<Rigidbody>().AddForce(m_throwMultiplier * magnitude * instantiated.GetComponentInChildren<Rigidbody>().mass * (m_pHead.forward + Vector3.up * m_upAngle));
				}
				
        
				// Only a multi-shot volley of two or more is scattered around the throw point and
				// given an extra random push; a roll of 1 behaves like a normal throw.
				if (number > 1)
				{
					Vector3 randomPosition = new Vector3(UnityEngine.Random.Range(-(m_MultiShotPositionRandomness), (m_MultiShotPositionRandomness)), UnityEngine.Random.Range(-(m_MultiShotPositionRandomness), (m_MultiShotPositionRandomness)), UnityEngine.Random.Range(-(m_MultiShotPositionRandomness), (m_MultiShotPositionRandomness)));
					instantiated.transform.position = new Vector3(m_pThrowTransform.position.x + randomPosition.x, m_pThrowTransform.position.y + randomPosition.y, m_pThrowTransform.position.z + randomPosition.z);
					
					instantiated.GetComponentInChildren<Rigidbody>().AddForce(new Vector3(UnityEngine.Random.Range( -m_MultiShotForceRandomness , m_MultiShotForceRandomness),UnityEngine.Random.Range( -m_MultiShotForceRandomness , m_MultiShotForceRandomness),UnityEngine.Random.Range( - m_MultiShotForceRandomness , m_MultiShotForceRandomness )));
				}
				else
				{
					instantiated.transform.position = m_pThrowTransform.position;
				}
				// Every projectile gets a small random spin with integer components from -10 to 9,
				// then a second, mass-scaled random spin below.
				instantiated.GetComponentInChildren<Rigidbody>().AddTorque(new Vector3(UnityEngine.Random.Range(-10, 10), UnityEngine.Random.Range(-10, 10), UnityEngine.Random.Range(-10, 10)));
        
			
				// account for non-visual floor
				if (instantiated.transform.position.y < GROUND_LEVEL + GROUND_BUFFER)
				{
					// Keeps x and z and moves the projectile to one unit above the throw point.
					instantiated.transform.position = new Vector3(instantiated.transform.position.x, m_pThrowTransform.position.y + 1, instantiated.transform.position.z);
				}
				
				float mass = instantiated.GetComponentInChildren<Rigidbody>().mass;
				instantiated.GetComponentInChildren<Rigidbody>().AddTorque(new Vector3(UnityEngine.Random.Range(-m_torqueRandomness, m_torqueRandomness) * mass, UnityEngine.Random.Range(-m_torqueRandomness, m_torqueRandomness) * mass, UnityEngine.Random.Range(-m_torqueRandomness, m_torqueRandomness) * mass));
			}
		}
	}

	/// <summary>
	/// Movement is re-evaluated every frame: it stays false unless the trigger is held, the game
	/// has started, the hold exceeds m_minMovementTime and the game is not frozen.
	/// </summary>
	void Update () {
		m_moving = false;
		if(ms_down && TrackBoxes.GameStarted)
		{
			ms_timePressed += Time.deltaTime;
			if(ms_timePressed > m_minMovementTime && !SplashScreen.GameFrozen)
			{
				m_moving = true;
			}
		}
	}

	void FixedUpdate () {
		if(m_moving)
		{
			m_moveTime += Time.fixedDeltaTime;
			float powerModifier = ms_currentPower == PowerUp.PowerUpType.MOVEMENT_SPEED ? m_movementSpeedMultiplier : 1;
			// The push follows the head's facing flattened onto the ground plane, scaled by the
			// speed power, m_speedModifier and the run curve; for example, after 1.5 s held the
			// curve is sampled at 0.5. A gaze straight up or down leaves a zero vector and no
			// push.
			Vector3 change = new Vector3(m_pHead.forward.normalized.x, 0, m_pHead.forward.normalized.z).normalized * Time.fixedDeltaTime * powerModifier * m_speedModifier * m_pRunCurve.Evaluate(ms_timePressed / 3);
			if((m_pCharacterRigidbody.velocity + change).magnitude < maxMagnitude)
			{
				m_pCharacterRigidbody.AddForce(change);
			}
			// Once movement has lasted longer than MIN_MOVEMENT_TIME, HeldButton is called on
			// every fixed step for as long as it continues.
			if(m_moveTime > MIN_MOVEMENT_TIME)
			{
				SplashScreen.HeldButton();
			}
		}
		else
		{
			m_moveTime = 0;
		}
	}

	/// <summary>
	/// Plays the clip on the player's audio source without cutting off clips already playing; needs
	/// the instance set in Start.
	/// </summary>
	public static void PlaySound(AudioClip ac)
	{
		ms_pInstance.m_pPlayerAudioSource.PlayOneShot(ac);
	}

	/// <summary>
	/// Unsubscribes from the shared Cardboard trigger so its events no longer reach this destroyed
	/// controller.
	/// </summary>
	private void OnDestroy()
	{
		ms_pCardboard.trigger.OnDown -= this.CardboardDown;
		ms_pCardboard.trigger.OnUp -= this.CardboardUp;
		ms_pCardboard.trigger.OnClick -= this.CardboardClick;
	}
}
