/*
 * Deactivates an effect object after a delay and returns it to the shared effects pool under its
 * id.
 */
using ModernWarplanes.ObjectPool;
using UnityEngine;

public class TimeOutPool : MonoBehaviour
{
    private string _id;
    private float _poolTimestamp;
    private bool _needPool;

    public void Initialize(float delay, string id)
    {
        _id = id;
        // The deadline is relative to level time: called at 10 s with delay 2, it pools once level
        // time passes 12 s, and only once per Initialize.
        _poolTimestamp = Time.timeSinceLevelLoad + delay;
        _needPool = true;
    }

    private void Update()
    {
        if (_needPool && _poolTimestamp < Time.timeSinceLevelLoad)
        {
            _needPool = false;
            Pool();
        }
    }

    private void Pool()
    {
        gameObject.SetActive(false);
        // The Contains check keeps the object from being listed twice under the same id.
        if (!ObjectsPoolsManager.instance.effects.Contains(_id, gameObject))
        {
            ObjectsPoolsManager.instance.effects.Add(_id, gameObject);
        }
    }
}
