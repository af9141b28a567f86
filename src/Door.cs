using UnityEngine;

public class Door : MonoBehaviour
{
  /// <summary>
  /// Located by the "GameManager" tag in Start; that tag must be on exactly the object holding
  /// GameManager.
  /// </summary>
  protected    GameManager _gameManager;

  public AudioClip    waterFlush;
  public GameObject   open;
  public float        minTimeNeededForPerson = 5.0f;
  public float        maxTimeNeededForPerson = 15.0f;

  private float       _currentTime;

  private bool _busy;

  private GameObject _currentPerson;
  private Timer      _timer;

  // Use this for initialization
  void Start()
  {
    // Get game manager, find it by it's tag.
    _gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

    // Found by object name, so the scene must contain an object named exactly "Timer".
    _timer = GameObject.Find("Timer").GetComponent<Timer>();
  }
	
  // Update is called once per frame
  void Update()
  {
    // This door has been assigned to a person
    if (_busy)
    {
      // Make the door solid, this prevents people from looking inside
      transform.renderer.enabled = true;

      // Open door image must be turned off
      open.renderer.enabled = false;
    }
    else
    {
      // When the door is not busy, it should be initially non-solid
      transform.renderer.enabled = false;

      // Door open image is only visible when the door is not busy
      open.renderer.enabled = true;
    }

    // Count down the time the current person needs in the toilet
    if (_currentTime >= 0.0f)
    {
      // Keeps counting down while at or above zero, so the value ends slightly below zero and then
      // stays put.
      _currentTime -= Time.deltaTime;
    }

    // Door timer has finished
    if ((_currentTime <= 0.0f) && (_busy == true) && (_timer.CurrentTime >= 0.0f))
    {
      // After we've completed our toilet break, allow someone else to use it.
      _busy = false;

      // Flush the toilet
      audio.PlayOneShot(waterFlush);

      // Add to the score
      AddPointsToScore();
    }

    // If we've got a person outside the toilet, the move them towards it
    if (_currentPerson)
    {
      // Lerp the person from their current position towards the toilet door
      _currentPerson.transform.position = Vector3.Lerp(_currentPerson.transform.position, transform.position, Time.deltaTime * 2.0f);

      // If our person has reach their destination, remove them from the queue.
      if (RoughlyEqual(_currentPerson.transform.position.x, transform.position.x, 0.08f))
      {
        // Remove person from the queue
        Destroy(_currentPerson);

        // Update the text
        _gameManager.UpdatePersonsCountText();

        // Put person into the toilet
        _busy = true;

        // Set up the doors waiting timer
        _currentTime = Random.Range(minTimeNeededForPerson, maxTimeNeededForPerson);
      }
    }
  }

  /// <summary>
  /// Returns whether a and b lie within epsilon of each other.
  /// </summary>
  private static bool RoughlyEqual(float a, float b, float epsilon)
  {
    // Strict comparison: a difference equal to the tolerance counts as not equal.
    return Mathf.Abs(a - b) < epsilon;
  }

  void AddPointsToScore()
  {
    // The int overload of Random.Range excludes the maximum, so with 5 and 10 a visit scores 5 to
    // 9.
    _gameManager.CurrentScore +=  Random.Range( _gameManager.minPoints, _gameManager.maxPoints);
  }

  /// <summary>
  /// Only accepts a click while the countdown is running, the door is free and no one is already
  /// walking to it, so one door never holds two people.
  /// </summary>
  void OnMouseDown()
  {
    // If the door is available the player may move the next person in the queue into the door.
    if ((_timer.CurrentTime >= 0.0f) && (!_busy) && (!_currentPerson))
    {
      // Get next person from the queue
      GameObject personInQueue = _gameManager.RemovePersonFromQueue();

      // If there is a person waiting, dequeue them and move them to the door.
      if(personInQueue)
      {
        // Removed from the queue here already; Door's Update walks them in and destroys them on
        // arrival.
        MovePersonToDoor( personInQueue );
      }
    }
  }

  /// <summary>
  /// Only records the person; the movement happens each frame in Update.
  /// </summary>
  void MovePersonToDoor(GameObject personInQueue)
  {
    // Set the current person to the given person
    _currentPerson = personInQueue;
  }
}
