using UnityEngine;

public static class Locator
{
    // The scene's object of type T.
    public static T Get<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }
}
