using UnityEngine;

/// <summary>
/// A carrier that planes land on: its deck point, and the distance from it within which a plane may start landing.
/// </summary>
public class Mothership : MonoBehaviour
{
    public Transform _landingPoint;
    public float _landingRadius = 300f;
}
