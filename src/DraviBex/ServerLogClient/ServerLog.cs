using UnityEngine;

namespace DraviBex.ServerLogClient
{
    /// <summary>
    /// The log of events that matter to support (saves, sign-in), each line under its topic.
    /// </summary>
    public static class ServerLog
    {
        public static void LogInfo(string topic, string message)
        {
            Debug.Log("[" + topic + "] " + message);
        }

        public static void LogError(string topic, string message)
        {
            Debug.LogError("[" + topic + "] " + message);
        }
    }
}
