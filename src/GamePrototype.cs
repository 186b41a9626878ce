/*
 * Turns the ruleset's current valence, arousal, emotion label and the shooting sensor reading into
 * gameplay changes. It does this by calling GameElementsModifier, which is fetched from the same
 * GameObject when the ruleset wakes.
 */
using System;
using UnityEngine;
using Biometrics;

class GamePrototype : BiometricsRulesetBase {
	public GameElementsModifier scriptFunctions;

  /// <summary>
  /// GameElementsModifier must sit on this same GameObject, or the wrappers below throw.
  /// </summary>
  protected override void awakeExtraActions() {
    scriptFunctions = GetComponent<GameElementsModifier>();
  }

  /// <summary>
  /// The valence bands are below -0.4, from -0.4 to 0.4 inclusive, and above 0.4, so exactly one
  /// speed is set. For example, 0.4 gives normal speed. Arousal bands are below 0, from 0 up to but
  /// not including 0.8, and 0.8 or more.
  /// </summary>
  protected override void checkConditionsAndTriggerActions() {
  if(getCurrentValence() < -0.4f){
		avatarSpeedLow();
	}

	if(getCurrentValence() >= -0.4f && getCurrentValence() <= 0.4f) {
		avatarSpeedNormal();
	}

	if(getCurrentValence() > 0.4f){
		avatarSpeedHigh();
	}

	if(getCurrentArousal() >= 0.8f) {
		strongEnemies();
	}

	if(getCurrentArousal() >= 0f && getCurrentArousal() < 0.8f) {
		normalEnemies();
	}

	if(getCurrentArousal() < 0f) {
		weakEnemies();
	}

	// Sadness, Calm and Rage all select the dark mood, and Happiness selects the cheerful one. Any
	// other label leaves the mood unchanged.
	if(getCurrentEmotion().Equals("Sadness")){
		setLevelMoodToDark();
	}

	if(getCurrentEmotion().Equals("Calm")){
		setLevelMoodToDark();
	}

	if(getCurrentEmotion().Equals("Happiness")){
		setLevelMoodToFunny();
	}

	if(getCurrentEmotion().Equals("Rage")){
		setLevelMoodToDark();
	}

  // A shot fires every time this check runs while the reading stays at 750 or above.
  if (getSensorCurrentValue("ShootingSensor") >= 750f) {
    shootEnemies();
  }
  }

	void avatarSpeedLow() {
    scriptFunctions.alterPlayersPerformanceLow();
	}

	void avatarSpeedNormal() {
    scriptFunctions.alterPlayersPerformanceNormal();
	}

	void avatarSpeedHigh() {
	  scriptFunctions.alterPlayersPerformanceHigh();
	}

	void strongEnemies() {
	  scriptFunctions.makeEnemiesStronger();
	}

	void normalEnemies() {
    scriptFunctions.makeEnemiesNormal();
	}

	void weakEnemies() {
    scriptFunctions.makeEnemiesWeak();
	}

	void setLevelMoodToDark() {
    scriptFunctions.changeAestheticsNegaticeEmotion();
	}

	void setLevelMoodToFunny() {
    scriptFunctions.changeAestheticsPositiveEmotion();
	}

	void shootEnemies() {
    scriptFunctions.shootThroughBiosignal();
	}
}
