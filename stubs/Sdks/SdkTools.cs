// Stand-in for the SdkTools SDK: SDKInfo.GetKey reads a key from the environment variable named by
// its id ("" where none is set); EventManager keeps listeners by event name.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

public static class SDKInfo
{
    public static string GetKey(string id)
    {
        return Environment.GetEnvironmentVariable(id) ?? "";
    }
}

namespace SdkTools
{
    public static class EventManager
    {
        private static readonly Dictionary<string, UnityAction> listeners = new Dictionary<string, UnityAction>();

        public static void AddEventListener(string eventName, UnityAction listener)
        {
            listeners.TryGetValue(eventName, out UnityAction current);
            listeners[eventName] = current + listener;
        }

        public static void RemoveEventListener(string eventName, UnityAction listener)
        {
            if (listeners.TryGetValue(eventName, out UnityAction current)) listeners[eventName] = current - listener;
        }

        public static bool HasListener(string eventName)
        {
            return listeners.TryGetValue(eventName, out UnityAction current) && current != null;
        }
    }
}
