// Stand-in for the Unity engine: values, maths, time, stored preferences, level loading and the
// plain components. Nothing is drawn and no sound plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
  public struct Vector3
  {
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z)
    {
      this.x = x;
      this.y = y;
      this.z = z;
    }

    public static Vector3 zero
    {
      get { return new Vector3(0.0f, 0.0f, 0.0f); }
    }

    /// <summary>
    /// The point t of the way from a to b, with t clamped to 0..1.
    /// </summary>
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
      t = Math.Clamp(t, 0.0f, 1.0f);
      return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }
  }

  public struct Quaternion
  {
    public static Quaternion identity
    {
      get { return new Quaternion(); }
    }
  }

  public static class Mathf
  {
    public static float Abs(float f)
    {
      return Math.Abs(f);
    }
  }

  public static class Random
  {
    static readonly System.Random generator = new System.Random();

    /// <summary>
    /// Both ends included.
    /// </summary>
    public static float Range(float min, float max)
    {
      return min + (max - min) * (generator.Next(16777217) / 16777216.0f);
    }

    /// <summary>
    /// The maximum excluded.
    /// </summary>
    public static int Range(int min, int max)
    {
      return generator.Next(min, max);
    }
  }

  public static class Time
  {
    /// <summary>
    /// Seconds of the frame that runs now.
    /// </summary>
    public static float deltaTime { get; internal set; }
  }

  /// <summary>
  /// Kept while the program runs.
  /// </summary>
  public static class PlayerPrefs
  {
    static readonly Dictionary<string, int> values = new Dictionary<string, int>();

    public static void SetInt(string key, int value)
    {
      values[key] = value;
    }

    public static int GetInt(string key)
    {
      return values.GetValueOrDefault(key);
    }
  }

  public static class Application
  {
    /// <summary>
    /// Drops the current level's objects and builds the level registered under that name.
    /// </summary>
    public static void LoadLevel(string name)
    {
      foreach (GameObject obj in Engine.Objects)
      {
        obj.destroyed = true;
      }
      Engine.Objects.Clear();
      Engine.Levels[name]();
    }
  }

  public class Transform : Component
  {
    public Vector3 position;
  }

  public class Renderer : Component
  {
    public bool enabled = true;
    public int sortingOrder;
  }

  public class GUIText : Component
  {
    public string text;
  }

  public class AudioClip : Object
  {
  }

  /// <summary>
  /// No sound device: writes a line when music starts, when it stops, and for each clip played once.
  /// </summary>
  public class AudioSource : Component
  {
    bool playing;

    public void Play()
    {
      playing = true;
      Console.WriteLine("Music plays");
    }

    public void Stop()
    {
      if (playing)
      {
        Console.WriteLine("Music stops");
      }
      playing = false;
    }

    public void PlayOneShot(AudioClip clip)
    {
      Console.WriteLine("Sound: " + clip.name);
    }
  }
}
