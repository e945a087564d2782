using UnityEngine;

public class SkyDemoGUI : MonoBehaviour
{
    public GUISkin guiSkin;
    public Transform skyPrefab;
    public Color guiColor = Color.white;

    private bool hidden;
    private MobileSkySystem skyScript;

    void Start()
    {
        if (skyPrefab == null)
            skyPrefab = transform;

        // This searches skyPrefab and its children. If nothing is found, OnGUI draws nothing.
        skyScript = skyPrefab.GetComponentInChildren(typeof(MobileSkySystem)) as MobileSkySystem;
    }

    void OnGUI()
    {
        // Safety check, does the sky component exist? Is it destroyed?
        if (skyScript == null) return;

        // Apply GUI skin, if any
        if (guiSkin != null) GUI.skin = guiSkin;

        // Set GUI Color (takes efffect on next GUI operation)
        GUI.color = guiColor;

        // Setup the game time display based on normalized time
        float seconds = skyScript.time * 86400;
        // For example, time 0.4 gives 34560 s, shown as 09:36:00.
        float hours = Mathf.Floor(seconds / 3600);
        float mins = Mathf.Floor(seconds % 3600 / 60);
        float secs = Mathf.Floor(seconds % 3600 % 60);

        GUILayout.Label("Game Time: " + (hours < 10 ? "0" + hours.ToString() + ":" : hours.ToString() + ":") + (mins < 10 ? "0" + mins.ToString() : mins.ToString()) + ":" + (secs < 10 ? "0" + secs.ToString() : secs.ToString()), GUILayout.Width(200));

        // Slider that allows to control the day duration in real-time
        GUILayout.Label("Day Duration: " + skyScript.dayInterval.ToString("f0"));
        // Day length in seconds, from 90 to 86400. MobileSkySystem reads it every frame, so the
        // cycle speed changes at once.
        skyScript.dayInterval = GUILayout.HorizontalSlider(skyScript.dayInterval, 90, 86400);

        // Toggles all non-light children in the sky prefab
        if (!hidden && GUILayout.Button("Disable Sky"))
        {
            // Disable all renderers in the children objects...
            for (int i = 0; i < skyPrefab.childCount; i++)
            {
                // Children carrying a Light stay active so the scene keeps its lighting.
                Light l = SafeGetComponent.GetComponentSafe<Light>(skyPrefab.GetChild(i));
                if (l == null)
                    skyPrefab.GetChild(i).gameObject.SetActiveRecursively(false);
            }

            // Disable all sprite billboards
            skyScript.sunBillboard.gameObject.active = false;
            // The billboards sit under the light objects, which the loop skips, so they are
            // toggled here.
            skyScript.moonBillboard.gameObject.active = false;

            // After so, we don't have to do the same thing next time, so replace the method to Enable Sky
            hidden = true;
        }
        if (hidden && GUILayout.Button("Enable Sky"))
        {
            // Enable all renderers in the children objects...
            for (int i = 0; i < skyPrefab.childCount; i++)
            {
                Light l = SafeGetComponent.GetComponentSafe<Light>(skyPrefab.GetChild(i));
                if (l == null)
                    skyPrefab.GetChild(i).gameObject.SetActiveRecursively(true);
            }

            // Enable all sprite billboards
            skyScript.sunBillboard.gameObject.active = true;
            skyScript.moonBillboard.gameObject.active = true;

            // After so, we don't have to do the same thing next time, so replace the method to Disable Sky
            hidden = false;
        }
    }
}
