using UnityEngine;

public class Score : MonoBehaviour
{
  protected    GameManager _gameManager;

  // Use this for initialization
  void Start()
  {
    // Get the game manager
    _gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
  }

  /// <summary>
  /// Reads the score on every GUI event, so changes show at once.
  /// </summary>
  void OnGUI()
  {
    guiText.text = "Score: " + _gameManager.CurrentScore.ToString();
  }
}
