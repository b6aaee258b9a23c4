/*
 * Provides lazily created single instances of services. ServiceCreator builds plain classes
 * through their non-public parameterless constructor and then calls OnServiceInit on them.
 * Service<T> keeps the instance on a base class, while ServiceProperty<T> keeps it for any
 * IService type. MonoServiceProperty<T> does the same for MonoBehaviour services through
 * MonoServiceCreator, and each Dispose clears the cache so the next Instance read creates a new
 * object.
 */
namespace Sydelio.Common
{
  using Sydelio.Hierarchy;
  using System;
  using System.Reflection;
  using UnityEngine;

  [AttributeUsage(AttributeTargets.Class)]
  public class MonoServicePath : Attribute
  {
    public MonoServicePath(string pathInHierarchy)
    {
      PathInHierarchy = pathInHierarchy;
    }

    public string PathInHierarchy { get; private set; }
  }

  /// <summary>
  /// Unlike Service&lt;T&gt; and ServiceProperty&lt;T&gt;, Instance here takes no lock.
  /// </summary>
  public static class MonoServiceProperty<T> where T : MonoBehaviour, IService
  {
    private static T mInstance = null;
    public static T Instance
    {
      get
      {
        if (null == mInstance) {
          mInstance = MonoServiceCreator.CreateMonoServiceSingleton<T>();
        }
        return mInstance;
      }
    }


    /// <summary>
    /// Needs an existing instance. Unit-test mode uses DestroyImmediate, because Destroy only takes
    /// effect later and cannot run in edit mode.
    /// </summary>
    public static void Dispose()
    {
      if (MonoServiceCreator.IsUnitTestMode) {
        MonoBehaviour.DestroyImmediate(MonoServiceProperty<T>.mInstance.gameObject);
      }
      else {
        MonoBehaviour.Destroy(MonoServiceProperty<T>.mInstance.gameObject);
      }
      mInstance = default(T);
    }
  }

  public class Service<T> : IService where T : Service<T>
  {
    protected static T mInstance;

    static readonly object mLock = new object();
    public static T Instance
    {
      get
      {
        lock (mLock) {
          if (mInstance == null) {
            mInstance = ServiceCreator.CreateService<T>();
          }
          return mInstance;
        }
      }
    }
    public virtual void OnServiceInit()
    {
    }

    public virtual void Dispose()
    {
      mInstance = default(T);
    }
  }

  public static class ServiceCreator
  {
    /// <summary>
    /// Requires a non-public parameterless constructor, and a type with only public ones makes this
    /// throw. The service must therefore be declared with a private or protected constructor.
    /// </summary>
    public static T CreateService<T>() where T : class, IService
    {
      ConstructorInfo[] nonPublicCtors = typeof(T).GetConstructors(
        BindingFlags.Instance | BindingFlags.NonPublic);

      // Get constructor with zero parameters.
      ConstructorInfo ctorWithZeroParams = System.Array.Find(nonPublicCtors, c => c.GetParameters().Length == 0);

      if (ctorWithZeroParams == null) {
        throw new System.Exception("Non-Public Constructor() not found! in " + typeof(T));
      }
      // Invoke constructor with zero parameters.
      T service = ctorWithZeroParams.Invoke(null) as T;
      service.OnServiceInit();
      return service;
    }
  }

  public static class ServiceProperty<T> where T : class, IService
  {
    private static T mInstance = null;
    private static readonly object mLock = new object();

    public static T Instance
    {
      get
      {
        lock (mLock) {
          if (mInstance == null) {
            mInstance = ServiceCreator.CreateService<T>();
          }
        }
        return mInstance;
      }
    }

    public static void Dispose()
    {
      mInstance = default(T);
    }
  }
}
