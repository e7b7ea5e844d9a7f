/*
 * Lazily creates one instance of a plain class through its parameterless constructor.
 * Double-checked locking makes sure concurrent first calls create only one.
 */
using System;

public class SingletonNormal<T> where T : class,new()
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
