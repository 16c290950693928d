using System;

public static class GameObjectUtility
{
    /// <summary>
    /// Runs the callback when there is one.
    /// </summary>
    public static void UseCallback(this Action callback)
    {
        if (callback != null)
        {
            callback();
        }
    }

    public static void UseCallback<T>(this Action<T> callback, T value)
    {
        if (callback != null)
        {
            callback(value);
        }
    }
}
