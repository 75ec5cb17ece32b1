using System.Collections.Generic;
using UnityEngine;

public class GameEvent : ScriptableObject
{
    private List<System.Action> listeners = new List<System.Action>();

    public void Raise()
    {
        // Runs over a copy, last registered first, so a listener may unregister itself.
        System.Action[] current = listeners.ToArray();
        for (int i = current.Length - 1; i >= 0; i--)
        {
            current[i]();
        }
    }

    public void RegisterListener(System.Action listener)
    {
        listeners.Add(listener);
    }

    public void UnregisterListener(System.Action listener)
    {
        listeners.Remove(listener);
    }
}
