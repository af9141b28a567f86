using UnityEngine;

/// <summary>
/// The game's countdown; Door refuses clicks and scoring once CurrentTime is below zero.
/// </summary>
public class Timer : MonoBehaviour
{
  private float _currentTime;
  public float CurrentTime
  {
    get { return _currentTime; }
  }

  public float  startingTime = 60.0f;

  // Use this for initialization
  void Start()
  {
    _currentTime = startingTime;
  }

  // Update is called once per frame
  void Update()
  {
    // Subtract the time since the player has been playing
    if (_currentTime >= 0.0f)
    {
      // Stops subtracting once below zero, leaving the value just under zero for the rest of the
      // game.
      _currentTime -= Time.deltaTime;
    }
    // Time has run out, the game is complete.
    else
    {
      GameManager gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
      gameManager.EndGame();
    }
  }

  // Display the time
  void OnGUI()
  {
    // Get the minutes
    int mins = (int)(_currentTime / 60.0f);

    // Get the seconds
    string seconds = System.String.Empty;
    // At 75.4 s this gives mins 1 and sec 15, shown as "1:15".
    int sec = (int)System.Math.Floor( _currentTime - (mins * 60.0f));

    // Combining the two values
    // Check if the sec is good
    if (sec < 10)
    {
      // Remove any negative sec
      if (sec < 0)
      {
        // The last frame runs slightly below zero, so seconds would be negative; show 00 instead.
        seconds = "00";
      }
      // Add the 0 before the sec
      else
      {
        seconds = "0" + sec.ToString();
      }
    }
    else
    {
      seconds = sec.ToString();
    }

    // Update the text
    guiText.text = mins.ToString() + ":" + seconds;
  }
}
