using UnityEngine;

/// <summary>
/// A loading spinner: turns its object while it is shown. bl_LoadingUtils finds one by its ID.
/// </summary>
public class bl_LoadingEffect : MonoBehaviour
{
    public int ID;
    /// <summary>Degrees a second, clockwise on the screen.</summary>
    public float Speed = 180f;

    void Update()
    {
        transform.Rotate(0f, 0f, -Speed * Time.deltaTime);
    }
}
