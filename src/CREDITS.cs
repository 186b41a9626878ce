using UnityEngine;

/// <summary>
/// This class is meant to credit the resources used for the game.
/// </summary>
public class CREDITS {

}
