using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the engine's part: builds the levels, reads "click NAME" and "wait SECONDS" from standard
/// input, steps frames and prints what the screen would show after each command.
/// </summary>
public static class Program
{
  public const float FrameTime = 1.0f / 30.0f;

  static void Main()
  {
    Levels.Start();
    Show();

    string line;
    while ((line = Console.ReadLine()) != null)
    {
      string[] words = line.Trim().Split(' ', 2);
      if (words.Length == 2 && words[0] == "click")
      {
        Click(words[1]);
      }
      else if (words.Length == 2 && words[0] == "wait")
      {
        Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
      }

      // Every command ends with a frame of no length, so its effect shows without time passing
      Engine.Step(0.0f);
      Show();
    }
  }

  /// <summary>
  /// Clicks the active object of that name; a name that is not in the level does nothing.
  /// </summary>
  public static void Click(string name)
  {
    GameObject target = GameObject.Find(name);
    if (target)
    {
      target.SendMessage("OnMouseDown");
    }
  }

  /// <summary>
  /// Runs frames of simulated time for the given seconds.
  /// </summary>
  public static void Wait(float seconds)
  {
    for (int frame = (int)Math.Round(seconds / FrameTime); frame > 0; frame--)
    {
      Engine.Step(FrameTime);
    }
  }

  /// <summary>
  /// Prints each active text, and each other active object whose renderer is on.
  /// </summary>
  static void Show()
  {
    foreach (GameObject obj in Engine.Objects.Where(o => o.activeSelf))
    {
      GUIText text = obj.GetComponent<GUIText>();
      if (text)
      {
        Console.WriteLine(text.text);
      }
      else if (obj.renderer && obj.renderer.enabled)
      {
        int order = obj.renderer.sortingOrder;
        string x = obj.transform.position.x.ToString("0.00", CultureInfo.InvariantCulture);
        Console.WriteLine(obj.name + " at x " + x + (order != 0 ? ", order " + order : ""));
      }
    }
    Console.WriteLine();
  }
}

/// <summary>
/// Builds the game's two levels in code, wired as the scripts look things up.
/// </summary>
public static class Levels
{
  /// <summary>
  /// Registers both levels and loads the first.
  /// </summary>
  public static void Start()
  {
    Engine.Levels["Menu"] = Menu;
    Engine.Levels["Game"] = Game;
    Application.LoadLevel("Menu");
  }

  static void Menu()
  {
    Sprite("Start", 0.0f).AddComponent<StartGame>();

    for (int i = 1; i <= 2; i++)
    {
      GameObject downImage = Sprite("Button" + i + "Down", i * 3.0f);
      GameObject button = Sprite("Button" + i, i * 3.0f);
      button.tag = "Button";
      button.AddComponent<Button>().downImage = downImage;
    }
  }

  static void Game()
  {
    GameObject mainCamera = new GameObject("Main Camera");
    mainCamera.AddComponent<AudioSource>();

    // The person prefab is kept out of the level; GameManager puts copies of it in
    GameObject person = Sprite("Person", 0.0f);
    Engine.Objects.Remove(person);

    GameObject manager = new GameObject("GameManager");
    manager.tag = "GameManager";
    GameManager gameManager = manager.AddComponent<GameManager>();
    gameManager.mainCamera = mainCamera;
    gameManager.personsInQueue = new GameObject[] { person };
    gameManager.alertText = Text("Alert", "", true);
    gameManager.yourScoreText = Text("YourScore", "", false);
    gameManager.bestScoreText = Text("BestScore", "", false);
    gameManager.playAgainText = Text("PlayAgain", "Play again", false);
    gameManager.playAgainText.gameObject.AddComponent<StartGame>();

    Text("Timer", "", true).gameObject.AddComponent<Timer>();
    Text("Score", "", true).gameObject.AddComponent<Score>();

    AudioClip waterFlush = new AudioClip();
    waterFlush.name = "WaterFlush";

    // The doors stand left of the queue, which forms at x = 0 and grows to the right
    for (int i = 1; i <= 3; i++)
    {
      GameObject door = Sprite("Door" + i, i * -2.0f);
      door.AddComponent<AudioSource>();
      Door script = door.AddComponent<Door>();
      script.waterFlush = waterFlush;
      script.open = Sprite("Door" + i + "Open", i * -2.0f);
    }
  }

  static GameObject Sprite(string name, float x)
  {
    GameObject obj = new GameObject(name);
    obj.AddComponent<Renderer>();
    obj.transform.position = new Vector3(x, 0.0f, 0.0f);
    return obj;
  }

  static GUIText Text(string name, string text, bool active)
  {
    GameObject obj = new GameObject(name);
    obj.SetActive(active);
    GUIText guiText = obj.AddComponent<GUIText>();
    guiText.text = text;
    return guiText;
  }
}
