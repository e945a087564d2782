using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's table of nations, looked up by type.
/// </summary>
public class BB_NationBehaviour : MonoBehaviour
{
    public List<Nation> _nations = new List<Nation>();

    /// <summary>
    /// A type the table lacks gets a nation with no flag, so every type has one.
    /// </summary>
    public Nation GetNation(NationType type)
    {
        Nation nation = _nations.Find(x => x.Type == type);

        if (nation == null)
        {
            nation = new Nation { Type = type };
            _nations.Add(nation);
        }

        return nation;
    }
}
