/*
 * Shows a smoothed frame time and frame rate in a UI text every frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class bl_FramesPerSeconds : MonoBehaviour
{
    [SerializeField]
    private Text FPSText;

    private float deltaTime = 0.0f;

    private void Update()
    {
        if(FPSText == null)
            return;

        // Moving average: each frame moves 10% toward the latest delta, so 0.02 followed by 0.03
        // gives 0.021.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        float ms = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} FPS)", ms, fps);
        FPSText.text = text.ToUpper();
    }
}
