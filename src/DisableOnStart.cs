/*
 * Deactivates every object listed in the inspector once, when this component first starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class DisableOnStart : MonoBehaviour
{
    [SerializeField] private List<GameObject> _objectsToDisable;

    private void Start()
    {
        foreach (GameObject objectToDisable in _objectsToDisable)
        {
            objectToDisable.SetActive(false);
        }
    }
}
