/*
 * Raises the render queue of this object's renderer material by AddQueue at start; without a
 * renderer, a Projector's material is raised after 0.1 seconds instead. Disabling resets the
 * renderer's queue.
 */
using UnityEngine;

public class ExplosionsShaderQueue : MonoBehaviour
{
    Renderer rend;
    public int AddQueue = 1;

    void Start()
    {
        rend = SafeGetComponent.GetComponentSafe<Renderer>(gameObject);
        if (rend != null)
        {
            rend.sharedMaterial.renderQueue += AddQueue;
        }
        else
        {
            Invoke("SetProjectorQueue", 0.1f);
        }
    }

    void SetProjectorQueue()
    {
        SafeGetComponent.GetComponentSafe<Projector>(gameObject).material.renderQueue += AddQueue;
    }

    void OnDisable()
    {
        if (rend != null)
        {
            // In Unity, -1 makes the material use its shader's default queue again.
            rend.sharedMaterial.renderQueue = -1;
        }
    }
}
