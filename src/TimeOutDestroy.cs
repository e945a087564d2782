using UnityEngine;

/// <summary>
/// Destroys its object once it has been enabled for _timeOut seconds; turning the component off stops the clock.
/// </summary>
public class TimeOutDestroy : MonoBehaviour
{
    public float _timeOut = 2f;

    private float _time;

    private void Update()
    {
        _time += Time.deltaTime;
        if (_time >= _timeOut)
        {
            Destroy(gameObject);
        }
    }
}
