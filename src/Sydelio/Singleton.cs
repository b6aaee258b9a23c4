/*
 * Gives a Component type one shared instance that survives scene loads. Instance finds an existing
 * T or adds one to a new GameObject. Awake keeps the first instance, marks it DontDestroyOnLoad
 * and calls OnAwake, and destroys any later copy's GameObject.
 */
namespace Sydelio
{
  using Sydelio.Common;
  using UnityEngine;

  public class Singleton<T> : MonoBehaviourBase where T : Component
  {
    protected static T _instance;

    public static T Instance
    {
      get
      {
        if (_instance == null)
        {
          _instance = FindObjectOfType<T>();
          if (_instance == null)
          {
            GameObject singletonObject = new GameObject();
            _instance = singletonObject.AddComponent<T>();
          }
        }
        return _instance;
      }
    }

    // Use this for initialization
    protected virtual void Awake()
    {
      if (_instance == null)
      {
        _instance = this as T;
        DontDestroyOnLoad(transform.gameObject);
        OnAwake();
      }
      else if (this != _instance)
      {
        Destroy(gameObject);
      }
    }

    protected virtual void OnAwake()
    {

    }
  }
}
