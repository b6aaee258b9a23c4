/*
 * Two ways for pools to make new objects: one calls a supplied delegate, the other uses T's
 * parameterless constructor. Pool.Allocate calls Create when its cache is empty.
 */
using System;
using UnityEngine;

namespace Sydelio.Common
{
    /// <summary>
    /// Object factory interface
    /// </summary>
    public interface IObjectFactory<T>
    {
        T Create();
    }

    /// <summary>
    /// 自定义对象工厂
    /// </summary>
    /// <typeparam name="T">对象种类</typeparam>
    public class CustomObjectFactory<T> : IObjectFactory<T>
    {
        protected Func<T> mFactoryMethod;

        public CustomObjectFactory(Func<T> factoryMethod)
        {
            mFactoryMethod = factoryMethod;
        }

        public T Create()
        {
            // Calls the delegate on every Create, so whether objects are new or shared depends on
            // that delegate.
            return mFactoryMethod();
        }
    }

    /// <summary>
    /// 默认对象工厂
    /// </summary>
    /// <typeparam name="T">对象种类</typeparam>
    public class DefaultObjectFactory<T> : IObjectFactory<T> where T : new()
    {
        public T Create()
        {
            return new T();
        }
    }
}
