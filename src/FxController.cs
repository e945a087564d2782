/*
 * Plays a one-shot effect: on start it plays the assigned sound once at a slightly random pitch,
 * adding an AudioSource if none exists, and then each frame it dims any Light on the same object.
 */
using UnityEngine;

public class FxController : MonoBehaviour
{
    private Light light;
    public AudioClip Sound;
    public float FadeSpeed = 1f;

    void Start()
    {
        light = SafeGetComponent.GetComponentSafe<Light>(gameObject);

        if (Sound == null)
        {
            return;
        }
        if (SafeGetComponent.GetComponentSafe<AudioSource>(gameObject) == null)
        {
            gameObject.AddComponent<AudioSource>();
        }
        if (SafeGetComponent.GetComponentSafe<AudioSource>(gameObject) != null)
        {
            SafeGetComponent.GetComponentSafe<AudioSource>(gameObject).pitch = UnityEngine.Random.Range(0.95f, 1.05f);
            SafeGetComponent.GetComponentSafe<AudioSource>(gameObject).PlayOneShot(Sound);
        }
    }

    void Update()
    {
        if (light != null)
        {
            // Intensity falls by FadeSpeed per second, so with FadeSpeed 2 a light at intensity 4
            // reaches zero after 2 seconds.
            light.intensity -= 1f * FadeSpeed * Time.deltaTime;
        }
    }
}
