/*
 * Applies the same thresholds as the game prototype ruleset whenever
 * checkConditionsAndTriggerActions runs. Valence picks the avatar speed, arousal picks enemy
 * strength, the emotion label picks the level mood, and the shooting sensor triggers shots.
 * awakeExtraActions adds nothing.
 */
using System;
using Biometrics;

partial class RulesExample1111 : BiometricsRulesetBase {

  protected override void awakeExtraActions() {

  }

  protected override void checkConditionsAndTriggerActions() {
    if (getCurrentValence() < -0.4f) {
      avatarSpeedLow();
    }

    if (getCurrentValence() >= -0.4f && getCurrentValence() <= 0.4f) {
      avatarSpeedNormal();
    }

    if (getCurrentValence() > 0.4f) {
      avatarSpeedHigh();
    }

    // Example: arousal 0.8 selects strong enemies, 0.5 selects normal enemies and -0.1 selects
    // weak ones. Exactly one branch matches any non-NaN value.
    if (getCurrentArousal() >= 0.8f) {
      strongEnemies();
    }

    if (getCurrentArousal() >= 0f && getCurrentArousal() < 0.8f) {
      normalEnemies();
    }

    if (getCurrentArousal() < 0f) {
      weakEnemies();
    }

    if (getCurrentEmotion().Equals("Sadness")) {
      setLevelMoodToDark();
    }

    if (getCurrentEmotion().Equals("Calm")) {
      setLevelMoodToDark();
    }

    if (getCurrentEmotion().Equals("Happiness")) {
      setLevelMoodToFunny();
    }

    if (getCurrentEmotion().Equals("Rage")) {
      setLevelMoodToDark();
    }

    if (getSensorCurrentValue("ShootingSensor") >= 750f) {   //Standard shooting action ;)
      shootEnemies();
    }
  }
}
