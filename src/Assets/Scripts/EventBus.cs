using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Global string-keyed event hub that survives scene loads. Every static method uses Instance, so
/// none may run before an EventBus has run Awake; until then they throw NullReferenceException.
/// </summary>
public class EventBus : MonoBehaviour
{
    private Dictionary<string, Action<EventArgs>> eventDictionary = new Dictionary<string, Action<EventArgs>>();

    public static EventBus Instance { get; private set; }

    void Awake()
    {
        // A second EventBus, for example from reloading a scene that holds one, destroys itself so
        // the first keeps its listeners.
        if (Instance)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public static void AddListener(string eventName, Action<EventArgs> listener)
    {
        Instance.StartListener(eventName, listener);
    }

    /// <summary>
    /// RemoveListener, UnregisterListener and UnsubscribeListener behave identically.
    /// </summary>
    public static void RemoveListener(string eventName, Action<EventArgs> listener)
    {
        Instance.StopListener(eventName, listener);
    }

    public static void UnregisterListener(string eventName, Action<EventArgs> listener)
    {
        Instance.StopListener(eventName, listener);
    }

    public static void UnsubscribeListener(string eventName, Action<EventArgs> listener)
    {
        Instance.StopListener(eventName, listener);
    }

    /// <summary>
    /// Listeners receive null here and must handle a null argument.
    /// </summary>
    public static void DispatchEvent(string eventName) { DispatchEvent(eventName, null); }

    public static void DispatchEvent(string eventName, EventArgs eventArgs)
    {
        Instance.TriggerEvent(eventName, eventArgs);
    }

    public static void DispatchEventWithoutArgs(string eventName) { DispatchEvent(eventName, null); }

    public static void PostEvent(string eventName, EventArgs eventArgs)
    {
        Instance.TriggerEvent(eventName, eventArgs);
    }

    public static void PostEventWithoutArgs(string eventName) { PostEvent(eventName, null); }

    public static void SendEventWithoutArgs(string eventName) { PostEvent(eventName, null); }

    /// <summary>
    /// Adding the same listener twice makes it run twice per dispatch; one removal drops only one
    /// copy.
    /// </summary>
    private void StartListener(string eventName, Action<EventArgs> listener)
    {
        // Check if eventName exists as a key
        if (eventDictionary.ContainsKey(eventName))
        {
            // if exist, add to eventName key's eventlistener list
            eventDictionary[eventName] += listener;
        }
        else
        {
            // else create new list and add event listener to list
            eventDictionary[eventName] = listener;
        }
    }

    /// <summary>
    /// Removing the last listener leaves a null delegate under the key. The key is never deleted,
    /// so TriggerEvent must null-check before invoking.
    /// </summary>
    private void StopListener(string eventName, Action<EventArgs> listener)
    {
        // Check if eventName exists as a key
        if (eventDictionary.ContainsKey(eventName))
        {
            // remove event listener from the list of the corresponding eventName key
            eventDictionary[eventName] -= listener;
        }
        else
        {
            Debug.LogWarning("no key " + eventName + " registered in eventbus");
        }
    }

    /// <summary>
    /// An unknown key is ignored silently. Listeners run synchronously in the order added, and an
    /// exception in one stops the rest.
    /// </summary>
    private void TriggerEvent(string eventName, EventArgs eventArgs)
    {
        // Check if eventName exists as a key
        if (eventDictionary.ContainsKey(eventName))
        {
            // Get the listener list of corresponding eventName key
            var action = eventDictionary[eventName];
            // dereferention check (?.)
            action?.Invoke(eventArgs);
        }
    }
}
