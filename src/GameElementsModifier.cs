/*
 * Changes gameplay through cached components and shared settings: player movement speed, a static
 * enemy damage bonus, background music with matching scene lighting, and a player shot. Each
 * change can be called directly. It can also be requested by setting a public flag, which Update
 * consumes on the next frame.
 */
using UnityEngine;
using CompleteProject;

public class GameElementsModifier : MonoBehaviour {
	public GameObject gameObjectPlayer;
	PlayerMovement movement;

	public GameObject gameObjectShooting;
	PlayerShooting shotScript;

	public GameObject backgroundMusicGameObject;
	AudioSource backgroundMusicPlayer;
	public AudioClip backgroundMusicHigherValence;
	public AudioClip backgroundMusicLowerValence;
	public GameObject normalSceneLightning;
	public GameObject darkerSceneLightning;

	public bool setHappySoundtrack = false;
	public bool setHorrorSoundtrack = false;

	public bool lowPerformance = false;
	public bool normalPerformance = false;
	public bool highPerformance = false;

	public bool enemiesStronger = false;
	public bool enemiesNormal = false;
	public bool enemiesWeak = false;

	public bool performShoot = false;

	// Use this for initialization
	void Awake () {
		// All three referenced GameObjects must be assigned before Awake, or these lookups fail
		// and later calls throw.
		backgroundMusicPlayer = backgroundMusicGameObject.GetComponent<AudioSource>();
		shotScript = gameObjectShooting.GetComponent<PlayerShooting>();
		movement = gameObjectPlayer.GetComponent<PlayerMovement>();
	}

	public void alterPlayersPerformanceLow() {
		// The three performance levels set speeds of 2, 6 and 10.
		movement.speed = 2f;
	}

	public void alterPlayersPerformanceNormal() {
		movement.speed = 6f;
	}

	public void alterPlayersPerformanceHigh() {
		movement.speed = 10f;
	}

	public void makeEnemiesStronger() {
		// This field is static, so the bonus applies to every EnemyAttack at once: +10 when
		// stronger, 0 when normal, -5 when weak.
		EnemyAttack.extraDamageArousal = 10;
	}

	public void makeEnemiesNormal() {
		EnemyAttack.extraDamageArousal = 0;
	}

	public void makeEnemiesWeak() {
		EnemyAttack.extraDamageArousal = -5;
	}

	public void changeAestheticsPositiveEmotion() {
		// Acts only when the clip differs, so repeated calls with the same mood do not restart the
		// music from the beginning.
		if (backgroundMusicPlayer.clip != backgroundMusicHigherValence) {
			backgroundMusicPlayer.Stop();
            backgroundMusicPlayer.clip = backgroundMusicHigherValence;
            backgroundMusicPlayer.Play();
            normalSceneLightning.SetActive(true);
            darkerSceneLightning.SetActive(false);
		}
	}

	public void changeAestheticsNegaticeEmotion() {
		if (backgroundMusicPlayer.clip != backgroundMusicLowerValence) {
			backgroundMusicPlayer.Stop();
            backgroundMusicPlayer.clip = backgroundMusicLowerValence;
            backgroundMusicPlayer.Play();
            normalSceneLightning.SetActive(false);
            darkerSceneLightning.SetActive(true);
		}
	}

	public void shootThroughBiosignal() {
		shotScript.Shoot();
	}

	// Update is called once per frame
	void Update () {
		// Each flag is cleared before its action runs, so a single set triggers exactly one call.
		// If several flags in a group are set in the same frame, the later check wins: horror over
		// happy, high over low, and stronger over weak.
		if (setHappySoundtrack) {
			setHappySoundtrack = false;
			changeAestheticsPositiveEmotion();
		}

		if (setHorrorSoundtrack) {
			setHorrorSoundtrack = false;
			changeAestheticsNegaticeEmotion();
		}

		if (lowPerformance) {
			lowPerformance = false;
			alterPlayersPerformanceLow();
		}

		if (normalPerformance) {
			normalPerformance = false;
			alterPlayersPerformanceNormal();
		}

		if (highPerformance) {
			highPerformance = false;
			alterPlayersPerformanceHigh();
		}

		if (enemiesWeak) {
			enemiesWeak = false;
			makeEnemiesWeak();
		}

		if (enemiesNormal) {
			enemiesNormal = false;
			makeEnemiesNormal();
		}

		if (enemiesStronger) {
			enemiesStronger = false;
			makeEnemiesStronger();
		}

		if (performShoot) {
			performShoot = false;
			shootThroughBiosignal();
		}
	}
}
