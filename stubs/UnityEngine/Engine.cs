// Stand-in for the Unity engine: its frame loop on simulated time and its levels, built by code.
// Engine itself is the stand-in's own, not an engine API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  /// <summary>
  /// Holds the current level's objects and the levels registered by name, and steps frames.
  /// </summary>
  public static class Engine
  {
    public static readonly List<GameObject> Objects = new List<GameObject>();

    /// <summary>
    /// The code that builds each level, by the name Application.LoadLevel is given.
    /// </summary>
    public static readonly Dictionary<string, Action> Levels = new Dictionary<string, Action>();

    // Simulated seconds since the program started
    internal static double time;

    /// <summary>
    /// One frame of the given length: Start for behaviours not yet started, Update, due invokes,
    /// OnGUI.
    /// </summary>
    public static void Step(float deltaTime)
    {
      Time.deltaTime = deltaTime;
      time += deltaTime;

      foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
      {
        behaviour.started = true;
        Call(behaviour, "Start");
      }

      foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
      {
        Call(behaviour, "Update");
      }

      foreach (MonoBehaviour behaviour in Behaviours())
      {
        foreach (Invocation invoke in behaviour.invokes.ToList())
        {
          // CancelInvoke from the invoked method ends the repeats
          while (invoke.due <= time && behaviour.invokes.Contains(invoke))
          {
            invoke.due += invoke.rate;
            Call(behaviour, invoke.method);
          }
        }
      }

      foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
      {
        Call(behaviour, "OnGUI");
      }
    }

    /// <summary>
    /// The behaviours of the active objects in the level, as they stand now.
    /// </summary>
    static List<MonoBehaviour> Behaviours()
    {
      return Objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
    }

    /// <summary>
    /// Calls the named method, public or not, if the target has one.
    /// </summary>
    internal static void Call(object target, string methodName)
    {
      MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
    }
  }
}
