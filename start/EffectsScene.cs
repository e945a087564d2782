// The battle's effect prefabs: the explosion (a unit's death, a missile's end) and the hit of a gun's bullet or shell.
using UnityEngine;

public static partial class Scenes
{
    private static void RegisterEffects()
    {
        Engine.RegisterPrefab("Explosion", ExplosionPrefab);
        Engine.RegisterPrefab("BulletHit", BulletHitPrefab);
    }

    /// <summary>
    /// An explosion: its flash (a light that fades) with its bang, the fireball drawn over the smoke, the smoke that rises
    /// half a second later with the debris' sound, and the whole gone after three seconds (unless a pool keeps it).
    /// </summary>
    private static GameObject ExplosionPrefab()
    {
        var explosion = Add("Explosion", null, typeof(Light));
        explosion.GetComponent<Light>().intensity = 2f;
        explosion.AddComponent<FxController>().Sound = new AudioClip { name = "Explosion", length = 2f };
        Add("Fireball", explosion.transform, typeof(MeshRenderer), typeof(ExplosionsShaderQueue));
        var smoke = explosion.AddComponent<ActivateByTime>();
        smoke.ActivateObject = Add("Smoke", explosion.transform, typeof(ParticleSystem));
        smoke.ActivateSound = new AudioClip { name = "Debris" };
        smoke.TimeToActivate = 0.5f;
        explosion.AddComponent<DestroyByTime>().time = 3f;
        return explosion;
    }

    /// <summary>A bullet's hit: sparks drawn over what they hit, with the sound of the hit.</summary>
    private static GameObject BulletHitPrefab()
    {
        var hit = Add("BulletHit", null, typeof(ParticleSystem), typeof(ParticleSystemRenderer), typeof(ExplosionsShaderQueue));
        hit.AddComponent<FxController>().Sound = new AudioClip { name = "Hit", length = 0.3f };
        return hit;
    }
}
