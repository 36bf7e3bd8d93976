/*
 * Lazy singleton for plain classes: double-checked locking on a private lock object ensures only
 * one T is created through its parameterless constructor, even under concurrent first access.
 */
using System;

public class SingletonNormal<T> where T : class, new()
{
    private static T _instance;

    private static readonly object locker = new object();

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (locker)
                {
                    if (_instance == null)
                    {
                        _instance = Activator.CreateInstance<T>();
                    }
                }
            }

            return _instance;
        }
    }
}
