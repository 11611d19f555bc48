/*
 * Declares the shared game enums and a lazily created plain-class singleton base. Its Instance
 * builds one T with new() on first access, then returns that same object every time.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Advertisements;


public enum ObstacleType
{
    Positive,
    Negative
}
//模板基类
public abstract class Singletons<T> : System.IDisposable where T : new()
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
            }

            return _instance;
        }
    }

    public virtual void Dispose()
    {
    }
}


public enum GameState
{
    Start,
    Game,
}
