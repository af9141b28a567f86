using UnityEngine;

/// <summary>
/// The scene named "Game" must be included in the build settings for this to load.
/// </summary>
public class StartGame : MonoBehaviour
{
  void OnMouseDown()
  {
    // Load the main game level, as the user has pressed the start hit me target
    Application.LoadLevel("Game");
  }
}
