// The battle levels' environment scene (01_Training, 02_Survival, 03_ArmyBattle, 04_Raid _enviroment): the level's settings, the sky,
// the sea with its buffer cameras and the lens flares on the battle's main camera, the weather, the islands' vegetation
// and the frame counter.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    private static void Environment()
    {
        Add("Environment", null, typeof(LevelSettings));
        var eye = Camera.main.gameObject;
        var sky = Add("Sky", null).AddComponent<MobileSkySystem>();
        sky.clearSkyMesh = Add("ClearSky", sky.transform, typeof(MeshRenderer)).transform;
        sky.cloudsMesh = Add("Clouds", sky.transform, typeof(MeshRenderer)).transform;
        sky.sunDirectLight = Add("Directional Light", sky.transform, typeof(Light)).transform;
        sky.moonDirectLight = Add("Moon Light", sky.transform, typeof(Light)).transform;
        sky.sunBillboard = Add("Sun", sky.transform).transform;
        sky.moonBillboard = Add("Moon", sky.transform).transform;
        sky.sunColorGradient = Gradient(new Color(0.1f, 0.1f, 0.3f), new Color(1f, 0.95f, 0.8f));
        sky.customAmbientLight = Gradient(new Color(0.05f, 0.05f, 0.15f), new Color(0.7f, 0.7f, 0.65f));
        sky.customFogColor = Gradient(new Color(0.1f, 0.1f, 0.2f), new Color(0.6f, 0.7f, 0.8f));
        sky.Target = eye.transform;

        Add("Sea", null, typeof(MeshFilter), typeof(MeshRenderer), typeof(WaterController));
        Add("Weather", null, typeof(ParticleSystem), typeof(WeatherEffectController));
        var vegetation = Add("Vegetation", null, typeof(ParticleSystem), typeof(ParticleSystemRenderer), typeof(VegetationRenderer));
        for (int i = 0; i < 3; i++)
        {
            Add("Palm" + i, vegetation.transform).transform.position = new Vector3(-200f + 20f * i, 2f, 600f);
        }

        var fps = Add("FPS", Add("Stats", null, typeof(RectTransform)).transform, typeof(RectTransform), typeof(Text)).AddComponent<bl_FramesPerSeconds>();
        Set(fps, "FPSText", fps.GetComponent<Text>());

        // On the main camera, which lives in the level's scene: its components wake at once, after the sea above exists.
        eye.AddComponent<FlareLayer>();
        eye.AddComponent<LensFlareController>();
        Add("WaterBuffer", eye.transform).AddComponent<WaterBufferGenerator>();
        Add("ReflectionBuffer", eye.transform).AddComponent<ReflectionBufferGenerator>();
        Add("FoamBuffer", eye.transform).AddComponent<FoamBufferGenerator>();
    }

    /// <summary>A day's colours along u: night at midnight, day around noon.</summary>
    private static Texture2D Gradient(Color night, Color day)
    {
        var texture = new Texture2D(4, 1);
        texture.SetPixel(0, 0, night);
        texture.SetPixel(1, 0, day);
        texture.SetPixel(2, 0, day);
        texture.SetPixel(3, 0, night);
        return texture;
    }
}
