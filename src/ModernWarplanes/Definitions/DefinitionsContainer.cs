/*
 * Loads the game's definitions once, from a JSON text asset in Resources, into
 * DraviBex.SharedLogic.Definitions using System.Text.Json. Public fields are read as well as
 * properties, and enums are read from their names. The result is exposed through a static
 * instance. If the asset is missing, Resources.Load returns null and reading its text throws.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

namespace ModernWarplanes.Definitions
{
    /// <summary>
    /// Holds the game's definitions, read once from Resources/Definitions when it wakes.
    /// </summary>
    public class DefinitionsContainer : MonoBehaviour
    {
        private const string DefinitionsPath = "Definitions";

        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            IncludeFields = true,
            Converters = { new JsonStringEnumConverter() }
        };

        public static DefinitionsContainer instance { get; private set; }

        public DraviBex.SharedLogic.Definitions data { get; private set; }

        private void Awake()
        {
            instance = this;
            var asset = Resources.Load<TextAsset>(DefinitionsPath);
            data = JsonSerializer.Deserialize<DraviBex.SharedLogic.Definitions>(asset.text, JsonOptions);
        }
    }
}
