using UnityEngine;

/// <summary>
/// A flying carrier that planes land on: it flies ahead at _forwardSpeed (m/s) and turns at _orientSpeed (degrees a
/// second), carrying the planes parked on its deck point; a plane may start landing within _landingRadius of that point.
/// </summary>
public class Mothership : MonoBehaviour
{
    public Transform _landingPoint;
    public float _landingRadius = 300f;
    public float _forwardSpeed = 15f;
    public float _orientSpeed = 2f;
    /// <summary>Flies level: the climb or descent of its pitch is left out.</summary>
    public bool _dontChangeAltitude;

    private void Update()
    {
        float dt = Time.deltaTime;
        transform.Rotate(0f, _orientSpeed * dt, 0f, Space.World);
        Vector3 step = transform.forward * _forwardSpeed * dt;
        if (_dontChangeAltitude)
        {
            step.y = 0f;
        }
        transform.position += step;
    }
}
