using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Owns the waiting queue, the score and the end-of-game display; people are spawned on a repeating
/// invoke and taken out by Door clicks.
/// </summary>
public class GameManager : MonoBehaviour
{
  public GameObject        mainCamera;
  // Variable for storing the persons currently waiting
  public GameObject[]      personsInQueue;
  public GUIText           alertText;

  public GUIText           bestScoreText;
  public GUIText           yourScoreText;

  public GUIText           playAgainText;

  // Score points.
  private int   _currentScore;

  // Timer for the invoke repeating
  public float   startTime = 15.0f;
  /// <summary>
  /// Seconds between spawns once the first spawn has happened after startTime.
  /// </summary>
  public float   repeatTime = 15.0f;
  public int     minPoints = 5;
  /// <summary>
  /// Passed to the int Random.Range, so maxPoints itself is never awarded.
  /// </summary>
  public int     maxPoints = 10;

  // Container while people wait for the toilet
  private Queue<GameObject>      targetQueue = new Queue<GameObject>();

  public int CurrentScore
  {
    get { return _currentScore; }
    set { _currentScore = value; }
  }

  void Start()
  {
    // Set up our queue text 
    UpdatePersonsCountText();

    // Start to invoke the time to add people to the queue
    InvokeRepeating("AddPersonToQueue", startTime, repeatTime);

    AudioSource audio = mainCamera.GetComponent<AudioSource>();
    audio.Play();
  }

  void Update()
  {
    // Runs every frame, so the queue keeps drifting even after the game ends.
    ShiftQueue();
  }

  /// <summary>
  /// This ensures that the people moved towards the toilet door always keep a fixed gap from each other.
  /// </summary>
  void ShiftQueue()
  {
    // Make sure we've got people waiting in the queue
    if (targetQueue.Count > 0)
    {
      // Get the next person in line
      GameObject person = targetQueue.Peek();

      // Move people waiting for the toilet, they will move towards it very slowly
      if (person.transform.position.x > 0.0f)
      {
        // Get all the people waiting
        GameObject[] people = targetQueue.ToArray();

        // Move each of them towards the queue, they must keep at a fixed distance between each other
        foreach (GameObject p in people)
        {
          // Normal vector for where our person will move towards
          Vector3 gap = new Vector3((p.transform.position.x - person.transform.position.x), 0.0f, 0.0f);

          // Move them slowly towards their target
          p.transform.position = Vector3.Lerp(p.transform.position, gap, Time.deltaTime);
        }
      }
    }
  }

  /// <summary>
  /// Add a new person to the queue.
  /// </summary>
  public void AddPersonToQueue()
  {
    // The first person spawns at the origin.
    Vector3 spawnerPosition = Vector3.zero;

    if (targetQueue.Count > 0)
    {
      GameObject firstInLine = targetQueue.Peek();

      // Places the newcomer behind the front person, 1.5 units per person already queued; with the
      // front at x = 2 and 3 waiting, the spawn is at x = 6.5.
      spawnerPosition = new Vector3(firstInLine.transform.position.x + (targetQueue.Count * 1.5f), 0.0f, 0.0f);
    }

    // Randomly spawn a body
    int randomNumber = UnityEngine.Random.Range(0, personsInQueue.Length);

    // personsInQueue must hold at least one prefab; an empty array makes this index out of range.
    GameObject body = personsInQueue[randomNumber];

    // Instatiate body
    GameObject person = Instantiate( body, spawnerPosition, Quaternion.identity ) as GameObject;

    // Add the person to the container
    targetQueue.Enqueue(person);

    // Update the queue count
    UpdatePersonsCountText();
  }

  /// <summary>
  /// Remove a person from the queue.
  /// </summary>
  public GameObject RemovePersonFromQueue()
  {
    // Make sure we've got people waiting in the queue
    if (targetQueue.Count > 0)
    {
      // Remove the next person in line and send them
      return targetQueue.Dequeue();
    }

    // Callers treat null as an empty queue.
    return null;
  }

  /// <summary>
  /// Updates the persons count text.
  /// </summary>
  public void UpdatePersonsCountText()
  {
    if (targetQueue.Count == 0)
    {
      alertText.text = "There are no persons waiting";
    }
    else if (targetQueue.Count == 1)
    {
      alertText.text = "There is 1 person waiting";
    }
    else
    {
      // With 4 people waiting this reads "There are 4 persons waiting".
      alertText.text = "There are " + targetQueue.Count  +" persons waiting";
    }
  }

  /// <summary>
  /// Finishes the game.
  /// </summary>
  public void EndGame()
  {
    // Called by Timer on every frame after the countdown passes zero, so everything here repeats
    // each frame.
    AudioSource audio = mainCamera.GetComponent<AudioSource>();
    audio.Stop();

    // Cancel all Invokes and repeats
    CancelInvoke();

    // Store the player preferences
    PlayerPrefs.SetInt("YourScore", CurrentScore);
    // Returns 0 when no best score has been saved yet, so any positive first score becomes the
    // best.
    int bestScore = PlayerPrefs.GetInt("BestScore");

    // Show end game texts
    yourScoreText.gameObject.SetActive(true);
    bestScoreText.gameObject.SetActive(true);
    // These texts start inactive and are shown only here.
    playAgainText.gameObject.SetActive(true);

    // Set out texts
    bestScoreText.text = "Best Score: " + bestScore.ToString();
    yourScoreText.text = "Your Score: " + CurrentScore.ToString();

    // New high score
    if (CurrentScore > bestScore)
    {
      // Saved after the best-score text is filled in; EndGame runs again next frame, and from then
      // on the text shows the new best.
      PlayerPrefs.SetInt("BestScore", CurrentScore);
    }
  }
}
