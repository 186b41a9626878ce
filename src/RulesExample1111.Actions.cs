/// <summary>
/// The actions of RulesExample1111, through the GameElementsModifier set in the Inspector.
/// </summary>
partial class RulesExample1111 {
  public GameElementsModifier scriptFunctions;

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
