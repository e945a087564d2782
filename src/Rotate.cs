/*
 * Spins the object every frame by RotateAngle times RotateSpeed, scaled by frame time.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public Vector3 RotateAngle = Vector3.zero;
    public float RotateSpeed = 10.0f;

    void Update()
    {
        this.transform.Rotate(RotateAngle * RotateSpeed * Time.deltaTime);
    }
}
