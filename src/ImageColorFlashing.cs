/*
 * Pulses an Image's alpha each frame and keeps its other colour channels.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageColorFlashing : MonoBehaviour
{
    private Image _img;
    [SerializeField] private float _speed = 1.0f;
    Color color = new Color();

    private void Awake()
    {
        _img = gameObject.GetComponentSafe<Image>();
    }

    void LateUpdate () {
        color = _img.color;
        // Alpha is |sin(time * speed)|, so with speed 1 it goes 0 to 1 to 0 about every 3.14
        // seconds.
        color.a = Mathf.Abs(Mathf.Sin(Time.time* _speed));
        _img.color = color;
    }
}
