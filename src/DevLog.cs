/*
 * Thin wrappers over Unity's Debug logging that drop every message unless Debug.isDebugBuild is
 * true, so release players write no log, warning or error output.
 */
using UnityEngine;

public class DevLog
{
    public static void Log(string message)
    {
        if (!Debug.isDebugBuild)
            return;
        
        Debug.Log(message);
    }
    
    public static void LogWarning(string message)
    {
        if (!Debug.isDebugBuild)
            return;
        
        Debug.LogWarning(message);
    }
    
    public static void LogError(string message)
    {
        if (!Debug.isDebugBuild)
            return;
        
        Debug.LogError(message);
    }
}
