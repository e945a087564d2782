using UnityEngine;

namespace DraviBex.QualitySwitcher
{
    /// <summary>
    /// Scene service of the graphics quality; nothing asks it for a setting, so the container only holds the one instance.
    /// </summary>
    public class QualitySettingsManager : MonoBehaviour
    {
    }
}
