/*
 * Component with empty Start and Update; SkillUIBehaviour only keeps a list of them.
 */
using UnityEngine;

public class SkillScrollRectUI : MonoBehaviour
{

    
    
    void Start()
    {
        
    }
    
    void Update()
    {
        
    }
}
