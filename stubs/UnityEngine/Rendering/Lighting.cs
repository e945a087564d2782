// Stand-in for UnityEngine.Light, FlareLayer, Projector, Terrain and the global render state (RenderSettings, QualitySettings, GL, Gizmos): data only.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
    }

    public class FlareLayer : Behaviour
    {
    }

    public class Projector : Behaviour
    {
        public Material material { get; set; } = new Material();
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData { get; set; } = new TerrainData();

        public static Terrain activeTerrain
        {
            get { return FindObjectOfType<Terrain>(); }
        }
    }

    public class TerrainData : Object
    {
        public Color wavingGrassTint { get; set; }
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
        public static Color fogColor { get; set; }
    }

    public static class QualitySettings
    {
        // Unity's default levels are Very Low, Low, Medium, High, Very High and Ultra; mobile builds start at Medium.
        private static int _level = 2;

        public static int GetQualityLevel()
        {
            return _level;
        }
    }

    public static class GL
    {
        public static bool invertCulling { get; set; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}
