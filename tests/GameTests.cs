/*
 * Plays the game on the stub engine through the console host's own Levels and Program helpers,
 * then asserts on texts, sprites, console lines and stored scores. Each test builds its level
 * afresh with Levels.Start or LoadGame, so Engine.Objects never holds objects from an earlier
 * test. PlayerPrefs is not reset, so score tests add to the stored best rather than assume it
 * starts at zero. Click, Wait and StepUntil advance simulated time only through Engine.Step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the game through the levels the console host builds. The engine's state is static, so
/// the tests stay in one class, which runs them one at a time, each from its own level load.
/// </summary>
public class GameTests
{
  static GameManager LoadGame()
  {
    // Levels.Start loads Menu first, so loading Game afterwards marks the menu objects destroyed
    // and clears them.
    Levels.Start();
    Application.LoadLevel("Game");
    return GameObject.Find("GameManager").GetComponent<GameManager>();
  }

  static void Click(string name)
  {
    Program.Click(name);
    // A zero-length frame runs Start on behaviours that the click has just created, and OnGUI,
    // without advancing simulated time.
    Engine.Step(0.0f);
  }

  static string Text(string name)
  {
    return GameObject.Find(name).GetComponent<GUIText>().text;
  }

  static List<GameObject> Persons()
  {
    // Instantiate names each copy "Person(Clone)". The prefab itself was taken out of
    // Engine.Objects, so it is never counted, and the list keeps creation order.
    return Engine.Objects.FindAll(o => o.name == "Person(Clone)");
  }

  static StringWriter Capture()
  {
    StringWriter output = new StringWriter();
    // Console output stays on this writer until the next call to Capture, so the stub
    // AudioSource's lines can be searched afterwards.
    Console.SetOut(output);
    return output;
  }

  /// <summary>
  /// Steps frames until the condition holds, a minute at most, and returns the seconds it took.
  /// </summary>
  static float StepUntil(Func<bool> condition)
  {
    float seconds = 0.0f;
    // The one-minute cap stops a condition that never holds. A return of 60 lies outside every
    // range the callers assert, so that case fails.
    while (!condition() && seconds < 60.0f)
    {
      Engine.Step(Program.FrameTime);
      seconds += Program.FrameTime;
    }
    return seconds;
  }

  [Fact]
  public void StartTargetLoadsTheGame()
  {
    Levels.Start();
    Click("Start");
    Assert.Null(GameObject.Find("Start"));
    // The timer already shows 1:00 because Click's zero-length step ran the new level's first
    // frame.
    Assert.Equal("1:00", Text("Timer"));
  }

  [Fact]
  public void ClickedButtonAloneIsInFront()
  {
    Levels.Start();
    Click("Button1");
    Click("Button2");
    Assert.Equal(0, GameObject.Find("Button1Down").renderer.sortingOrder);
    Assert.Equal(2, GameObject.Find("Button2Down").renderer.sortingOrder);
  }

  [Fact]
  public void PeopleQueueBehindTheFrontOneAndMoveUp()
  {
    StringWriter output = Capture();
    LoadGame();
    // No behaviour starts before the first Step, so neither the music line nor the alert text
    // exists until this frame.
    Engine.Step(0.0f);
    Assert.Contains("Music plays", output.ToString());
    Assert.Equal("There are no persons waiting", Text("Alert"));
    // Wait rounds 16 / FrameTime, so this runs 480 frames.
    Program.Wait(16.0f);
    Assert.Equal("There is 1 person waiting", Text("Alert"));
    Program.Wait(30.0f);
    Assert.Equal("There are 3 persons waiting", Text("Alert"));
    List<GameObject> people = Persons();
    // People stand 1.5 apart starting at x = 0, read in the order they were created.
    Assert.Equal(new[] { 0.0f, 1.5f, 3.0f }, people.Select(p => p.transform.position.x));

    // Once the front person leaves, the next one moves up toward x = 0
    Click("Door1");
    Program.Wait(1.0f);
    // The range excludes both 1.5 and 0, so the person must be partway along after one second.
    Assert.InRange(people[1].transform.position.x, 0.1f, 1.4f);
  }

  [Fact]
  public void DoorTakesTheNextPersonAndScoresTheVisit()
  {
    StringWriter output = Capture();
    GameManager gameManager = LoadGame();
    GameObject door = GameObject.Find("Door1");
    Program.Wait(16.0f);
    Click("Door1");
    // The closed door shows again once the person reaches it, which must happen 1 to 3 s after the
    // click.
    Assert.InRange(StepUntil(() => door.renderer.enabled), 1.0f, 3.0f);
    Assert.False(GameObject.Find("Door1Open").renderer.enabled);
    Assert.Empty(Persons());
    Assert.Equal("There are no persons waiting", Text("Alert"));

    // Busy for 5 to 15 s, give or take the frame it ends in
    Assert.InRange(StepUntil(() => !door.renderer.enabled), 5.0f, 15.05f);
    Assert.True(GameObject.Find("Door1Open").renderer.enabled);
    Assert.Contains("Sound: WaterFlush", output.ToString());
    Assert.InRange(gameManager.CurrentScore, 5, 9);
  }

  [Fact]
  public void DoorClickIsRefusedWhenItCannotTakeAPerson()
  {
    LoadGame();
    Engine.Step(0.0f);
    Click("Door1");
    Program.Wait(31.0f);

    // Someone is already walking to the door, and then the door is busy: the second person stays
    Click("Door1");
    Click("Door1");
    Program.Wait(3.0f);
    Click("Door1");
    Program.Wait(3.0f);
    Assert.Single(Persons());
    Assert.Equal("There is 1 person waiting", Text("Alert"));

    // Time has run out
    Program.Wait(30.0f);
    // This count is taken after the round ends, so that a refused Door2 click can be seen to
    // change nothing.
    int waiting = Persons().Count;
    Click("Door2");
    Program.Wait(3.0f);
    Assert.Equal(waiting, Persons().Count);
    Assert.False(GameObject.Find("Door2").renderer.enabled);
  }

  [Fact]
  public void ScoreTextFollowsTheScore()
  {
    GameManager gameManager = LoadGame();
    Engine.Step(0.0f);
    Assert.Equal("Score: 0", Text("Score"));
    // The score is changed directly, and the Score text only catches up on the next frame.
    gameManager.CurrentScore += 7;
    Engine.Step(Program.FrameTime);
    Assert.Equal("Score: 7", Text("Score"));
  }

  [Fact]
  public void TimerCountsDownAndEndsTheRound()
  {
    LoadGame();
    Engine.Step(0.0f);
    Assert.Equal("1:00", Text("Timer"));
    Program.Wait(1.0f);
    Assert.Equal("0:59", Text("Timer"));
    // After 1 + 58.5 s the round has not yet ended; one more second passes the 60 s mark.
    Program.Wait(58.5f);
    Assert.Null(GameObject.Find("YourScore"));
    Program.Wait(1.0f);
    Assert.Equal("0:00", Text("Timer"));
    Assert.NotNull(GameObject.Find("YourScore"));
  }

  [Theory]
  [InlineData(75.4f, "1:15")]
  [InlineData(9.0f, "0:09")]
  [InlineData(-0.5f, "0:00")]
  public void TimerShowsMinutesAndSeconds(float seconds, string shown)
  {
    LoadGame();
    // The timer is set before any Step, so its first frame reads this value. For example, 75.4
    // shows 1:15 with the fraction dropped, and -0.5 shows 0:00.
    GameObject.Find("Timer").GetComponent<Timer>().startingTime = seconds;
    Engine.Step(0.0f);
    Assert.Equal(shown, Text("Timer"));
  }

  [Fact]
  public void RoundEndShowsStoresAndStopsEverything()
  {
    StringWriter output = Capture();
    GameManager gameManager = LoadGame();
    // PlayerPrefs persists across tests, so building on the stored best guarantees this score
    // beats it.
    int score = PlayerPrefs.GetInt("BestScore") + 3;
    gameManager.CurrentScore = score;
    Program.Wait(61.0f);
    Assert.Contains("Music stops", output.ToString());
    Assert.Equal("Your Score: " + score, Text("YourScore"));
    Assert.Equal("Best Score: " + score, Text("BestScore"));
    Assert.Equal("Play again", Text("PlayAgain"));
    Assert.Equal(score, PlayerPrefs.GetInt("YourScore"));
    Assert.Equal(score, PlayerPrefs.GetInt("BestScore"));

    int waiting = Persons().Count;
    Program.Wait(30.0f);
    // Once the round is over, no more people join the queue.
    Assert.Equal(waiting, Persons().Count);
  }

  [Fact]
  public void PlayAgainStartsAFreshRoundAndKeepsTheBest()
  {
    GameManager gameManager = LoadGame();
    int best = PlayerPrefs.GetInt("BestScore") + 1;
    gameManager.CurrentScore = best;
    Program.Wait(61.0f);
    Click("PlayAgain");
    Assert.Equal("Score: 0", Text("Score"));
    Assert.Equal("1:00", Text("Timer"));
    // PlayAgain is inactive again, so Find, which sees only active objects, returns null.
    Assert.Null(GameObject.Find("PlayAgain"));

    // A lower score leaves the stored best as it was
    Program.Wait(61.0f);
    Assert.Equal("Your Score: 0", Text("YourScore"));
    Assert.Equal("Best Score: " + best, Text("BestScore"));
    Assert.Equal(best, PlayerPrefs.GetInt("BestScore"));
  }
}
