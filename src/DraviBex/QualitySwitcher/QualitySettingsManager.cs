using UnityEngine;

namespace DraviBex.QualitySwitcher
{
    /// <summary>
    /// Scene service that manages the engine's graphics quality settings.
    /// </summary>
    public class QualitySettingsManager : MonoBehaviour
    {
    }
}
