/*
 * Mission game mode whose Start and Update do nothing.
 */
using UnityEngine;

public class GameModeMission : GameModeBase
{
    void Start()
    {
        
    }

    
    void Update()
    {
        
    }
}
