// Stand-in for the Unity engine: objects in the current level, their components, tags and
// active state; only the members the game's scripts and its console host call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public class Object
  {
    public string name;

    internal bool destroyed;

    /// <summary>
    /// False for null and for an object that has been destroyed.
    /// </summary>
    public static implicit operator bool(Object obj)
    {
      return !ReferenceEquals(obj, null) && !obj.destroyed;
    }

    /// <summary>
    /// Puts a copy of the prefab and its components into the current level at the given position.
    /// </summary>
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
      GameObject prefab = (GameObject)original;
      GameObject copy = new GameObject(prefab.name + "(Clone)");
      copy.tag = prefab.tag;
      copy.SetActive(prefab.activeSelf);

      // The first component is the Transform, which the copy already has
      foreach (Component component in prefab.components.Skip(1))
      {
        Component clone = (Component)component.MemberwiseClone();
        clone.gameObject = copy;
        copy.components.Add(clone);
      }
      copy.transform.position = position;
      return copy;
    }

    /// <summary>
    /// Takes the object out of the level.
    /// </summary>
    public static void Destroy(Object obj)
    {
      obj.destroyed = true;
      Engine.Objects.Remove(obj as GameObject);
    }
  }

  public class GameObject : Object
  {
    public string tag;

    internal readonly List<Component> components = new List<Component>();

    public bool activeSelf { get; private set; } = true;

    /// <summary>
    /// Makes an object with a Transform in the current level.
    /// </summary>
    public GameObject(string name)
    {
      this.name = name;
      AddComponent<Transform>();
      Engine.Objects.Add(this);
    }

    public Transform transform
    {
      get { return (Transform)components[0]; }
    }

    public Renderer renderer
    {
      get { return GetComponent<Renderer>(); }
    }

    public T GetComponent<T>() where T : Component
    {
      return components.OfType<T>().FirstOrDefault();
    }

    public T AddComponent<T>() where T : Component, new()
    {
      T component = new T();
      component.gameObject = this;
      components.Add(component);
      return component;
    }

    public void SetActive(bool value)
    {
      activeSelf = value;
    }

    /// <summary>
    /// Calls the named method, public or not, on each component that has it.
    /// </summary>
    public void SendMessage(string methodName)
    {
      foreach (Component component in components.ToList())
      {
        Engine.Call(component, methodName);
      }
    }

    public static GameObject Find(string name)
    {
      return Active().FirstOrDefault(o => o.name == name);
    }

    public static GameObject FindGameObjectWithTag(string tag)
    {
      return FindGameObjectsWithTag(tag).FirstOrDefault();
    }

    public static GameObject[] FindGameObjectsWithTag(string tag)
    {
      return Active().Where(o => o.tag == tag).ToArray();
    }

    static IEnumerable<GameObject> Active()
    {
      return Engine.Objects.Where(o => o.activeSelf);
    }
  }

  public class Component : Object
  {
    public GameObject gameObject { get; internal set; }

    public Transform transform
    {
      get { return gameObject.transform; }
    }

    public Renderer renderer
    {
      get { return GetComponent<Renderer>(); }
    }

    public AudioSource audio
    {
      get { return GetComponent<AudioSource>(); }
    }

    public GUIText guiText
    {
      get { return GetComponent<GUIText>(); }
    }

    public T GetComponent<T>() where T : Component
    {
      return gameObject.GetComponent<T>();
    }
  }

  public class MonoBehaviour : Component
  {
    internal bool started;

    internal readonly List<Invocation> invokes = new List<Invocation>();

    /// <summary>
    /// Calls the named method after time seconds, then every repeatRate seconds.
    /// </summary>
    public void InvokeRepeating(string methodName, float time, float repeatRate)
    {
      invokes.Add(new Invocation { method = methodName, due = Engine.time + time, rate = repeatRate });
    }

    public void CancelInvoke()
    {
      invokes.Clear();
    }
  }

  internal class Invocation
  {
    public string method;
    public double due;
    public float rate;
  }
}
