using System;
using UnityEngine;

/// <summary>
/// How hard the survival enemies hit: a damage multiplier that grows with each wave up to a cap.
/// </summary>
[Serializable]
public class SurvDamageSettings
{
    public float FirstWaveMultiplier = 1f;
    public float PerWaveIncrease = 0.1f;
    public float MaxMultiplier = 3f;

    /// <summary>
    /// Wave 1 gives FirstWaveMultiplier; with the defaults wave 6 gives 1.5 and wave 21 on gives 3.
    /// </summary>
    public float Evaluate(int wave)
    {
        return Mathf.Min(FirstWaveMultiplier + (wave - 1) * PerWaveIncrease, MaxMultiplier);
    }
}
