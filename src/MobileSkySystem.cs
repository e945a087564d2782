using UnityEngine;

public class MobileSkySystem : MonoBehaviour
{
	// The longer the day duration, the slower day-night cycle
	public float dayInterval = 1800;
	
	// Speed relative to dayInterval double-check if you change the value
    public float cloudsSpeed = 0.333f;

	// Game time (0 = midnight, 1 = morning, 0.5 = noon, 0.75 = evening)
	public float time = 0.4f;

	// Target objects we want to attach to the sky the sky (like the player or the camera)
	public Transform Target;

	// Sky GFX (You can make the sky for any occaision)
	public Texture2D morningSky;
	public Texture2D afternoonSky;
	public Texture2D eveningSky;
	public Texture2D nightSky;
	
	// If you want to use special sky colors for your needs
	public bool useSkyForEffects = false;
	
	// ...or if you want to feed sky data with your own textures
	public Texture2D customAmbientLight;
	public Texture2D customFogColor;
	public Texture2D customCloudsTint;
	
	// Cloud textures, one is picked at random each day
	public Texture2D[] clouds;

	// Attach skydome meshes here
	public Transform cloudsMesh;
    public Transform clearSkyMesh;
		
	// Sky coloring for directional lights that represent the sun
	// 0 = color at midnight, 0.5 = color at sunrise, 1 = color at noon
	public Texture2D sunColorGradient;

	// The billboard with sun texture (optional)
	public Transform sunBillboard;

	// Directional lights that synchronize the environment
	public Transform sunDirectLight;
	public Transform moonBillboard;
	public Transform moonDirectLight;

	// The smaller the value, the better precision of sampling the colors
	public float pixelCorrect = 0.5f;

	// The smaller the value, the darker your scene/terrain would look
    public float ambientCorrect = 0.6f;

	// Globally affect terrain surface by ambient sky color?
	public bool affectTerrain = false;

	// don't edit these unless you want to lose sunrise & sunset effects
	public float scaleFactor = 1000;
	
	// Edit this if you want to rotate the sky on the start
    public Vector3 sunStartAngles = new Vector3(-90, 270, 0);
	public Vector3 moonStartAngles = new Vector3(90, 0, 0);

	// Sky color stuff (for internal use only, do not edit)
    private Color lerpedColor = Color.gray;
    private Color mainColor, secondColor, aMainColor, aSecondColor, aLerpedColor = Color.gray;

	// Current day counter
    private int day = 1;
    private int cloud;

    // Private variables for internal use
    private Renderer sr;
    private Renderer cr;

    void Start()
    {
        // Detect Skydome Renderer(s)
        sr = SafeGetComponent.GetComponentSafe<Renderer>(clearSkyMesh);
        cr = SafeGetComponent.GetComponentSafe<Renderer>(cloudsMesh);

        // Scale up the sky (you can scale it up in Editor view instead by simply editing scale values)
        clearSkyMesh.root.localScale *= scaleFactor;

		// Get & set sun & moon directional lights in sky mesh position
		sunDirectLight.position = clearSkyMesh.position;
		moonDirectLight.position = clearSkyMesh.position;
	
		// Rotate sun & moon directional lights representing cycle in specified start time
		sunStartAngles.x = sunStartAngles.x + (time * 360);
		moonStartAngles.x = moonStartAngles.x + (time * 360);
		
		sunDirectLight.localEulerAngles = sunStartAngles;
		moonDirectLight.localEulerAngles = moonStartAngles;
		
		// Rotate sun & moon billboards in the same directions as their directional lights
		// (make the corresponding axis of billboard transform face right).
		// Also, get & set sun & moon billboards in sky mesh position
		sunBillboard.position = clearSkyMesh.position;
		moonBillboard.position = clearSkyMesh.position;
		
		sunBillboard.rotation = sunDirectLight.rotation;
		moonBillboard.rotation = moonDirectLight.rotation;
		
		// Freeze sun and moon billboard movement by making them child objects of directional lights
		// (Yup, they're now rotation will be entirely dependent on their parents, but we can still move
		// them with parent).
		sunBillboard.parent = sunDirectLight;
		moonBillboard.parent = moonDirectLight;
		
		// Place sun billboard far positive on the Z axis and moon billboard negative on the Z axis
		// to make them cover sky mesh. You surely can change the scale of terms "near" and "far"
		// if you like, all you need to modify is value weight. I.E. exchange 0.9 to, let's say 1.45.
		// Do not exchange to something bigger than 1.5 as it will ruin the depth of view exceeding
		// the furthermost mesh of the sky.
		sunBillboard.Translate (-Vector3.forward * scaleFactor * 0.9f);
		moonBillboard.Translate (-Vector3.forward * scaleFactor * 0.9f);
    }

    void Update()
    {
        // Make every day unique and mixed up
        time += Time.deltaTime / dayInterval;
        if (time > 1) { time = 0; day++; }

        // Make sun & moon rotate around skydome and use both for lighting in the scene (yea, we got two suns now)
        float dayfakt = (Time.deltaTime / dayInterval) * 360;
        sunDirectLight.Rotate(Vector3.right * dayfakt);
        moonDirectLight.Rotate(Vector3.right * dayfakt);

        // Make clouds spin
        cloudsMesh.Rotate(0f, cloudsSpeed * Time.deltaTime, 0f);

        // Time of Day and Blend Modes to Animate
        #region 1. Day/Light Switcher (Midnight ~ Morning)
		float blend = 0;
		
        if (time < 0.25)
        {
			// Re-map to range from 0..1
			blend = time * 4;
			
			// Apply clear skydome
            sr.material.SetFloat("_Blend", blend);
            sr.material.SetTexture("_MainTex", nightSky);
            sr.material.SetTexture("_Texture2", morningSky);

            // Sampling the part of clear skydome to get the camera fog color
            if (useSkyForEffects)
            {
                mainColor = nightSky.GetPixelBilinear(0.5f, pixelCorrect);
                secondColor = morningSky.GetPixelBilinear(0.5f, pixelCorrect);
                lerpedColor = Color.Lerp(mainColor, secondColor, blend);

                aMainColor = nightSky.GetPixelBilinear(0.5f, ambientCorrect);
                aSecondColor = morningSky.GetPixelBilinear(0.5f, ambientCorrect);
                aLerpedColor = Color.Lerp(aMainColor, aSecondColor, blend);
            }
        }
        #endregion
		
        #region 2. Day/Afternoon Switcher (Morning ~ Noon ~ Switch chain ~ Noon ~ Evening)
        else if (time < 0.5)
        {
			// Re-map to range from 0..1
			// Decrease value for smoothness & step effects (flickering)! [Add steps if necessary]
			blend = 1 - ((time - 0.25f) * 4);

            sr.material.SetFloat("_Blend", blend);
            sr.material.SetTexture("_MainTex", afternoonSky);
            sr.material.SetTexture("_Texture2", morningSky);

			// Sampling the part of dusty skydome to get the camera fog color (ambient occulusion)
			if (useSkyForEffects)
			{
				mainColor = afternoonSky.GetPixelBilinear(0.5f, pixelCorrect);
                secondColor = morningSky.GetPixelBilinear (0.5f, pixelCorrect);
				lerpedColor = Color.Lerp(mainColor, secondColor, blend);

                aMainColor = afternoonSky.GetPixelBilinear(0.5f, ambientCorrect);
                aSecondColor = morningSky.GetPixelBilinear(0.5f, ambientCorrect);
                aLerpedColor = Color.Lerp(aMainColor, aSecondColor, blend);
			}
        }
        else if (time < 0.75)
        {
			// Re-map to range from 0..1
			blend = (time - 0.5f) * 4;
			
			// Swith to orange skydome
			sr.material.SetFloat ("_Blend", blend);
			sr.material.SetTexture ("_MainTex", afternoonSky);
			sr.material.SetTexture ("_Texture2", eveningSky);

			// Sampling the part of dusty skydome to get the camera fog color (ambient occulusion)
			if (useSkyForEffects)
			{
				mainColor = afternoonSky.GetPixelBilinear(0.5f, pixelCorrect);
                secondColor = eveningSky.GetPixelBilinear (0.5f, pixelCorrect);
				lerpedColor = Color.Lerp(mainColor, secondColor, blend);

                aMainColor = afternoonSky.GetPixelBilinear(0.5f, ambientCorrect);
                aSecondColor = eveningSky.GetPixelBilinear(0.5f, ambientCorrect);
                aLerpedColor = Color.Lerp(aMainColor, aSecondColor, blend);
			}
        }
        #endregion
		
        #region 3. Night/Light Switcher (Evening ~ Night)
        else if (time < 1)
        {
			// Re-map to range from 0..1
			blend = 1 - ((time - 0.75f) * 4);
			
			// Apply night skydome
            sr.material.SetFloat("_Blend", blend);
            sr.material.SetTexture("_MainTex", nightSky);
            sr.material.SetTexture("_Texture2", eveningSky);

            // Sampling the part of night skydome to get the camera fog color
            if (useSkyForEffects)
            {
                mainColor = nightSky.GetPixelBilinear(0.5f, pixelCorrect);
                secondColor = eveningSky.GetPixelBilinear(0.5f, pixelCorrect);
                lerpedColor = Color.Lerp(mainColor, secondColor, blend);

                aMainColor = nightSky.GetPixelBilinear(0.5f, ambientCorrect);
                aSecondColor = eveningSky.GetPixelBilinear(0.5f, ambientCorrect);
                aLerpedColor = Color.Lerp(aMainColor, aSecondColor, blend);
            }
        }
        #endregion

        // Sampling sun's colors from the SUN COLOR GRADIENT texture to get light color
        // we need for environment relighting
		Color sunColor = sunColorGradient.GetPixelBilinear(time, 0.5f);
		
        // ambientCorrect = 0 ~ 03f
        Color ambientLightColor = useSkyForEffects ? aLerpedColor : customAmbientLight.GetPixelBilinear(time, 0.5f);

        // Relighting the environment by sampling sky gradient
        RenderSettings.ambientLight = ambientLightColor;
		
        RenderSettings.fogColor = useSkyForEffects ? lerpedColor : customFogColor.GetPixelBilinear(time, 0.5f);

        // If we dont want to overide clouds, then correct their light & fog by lerped colors
        Color cloudsTint = useSkyForEffects ? sunColor : customCloudsTint.GetPixelBilinear(time, 0.5f);
		cr.material.SetColor("_TintColor", cloudsTint);
		
		// Change clouds daily
        if (cloud < day)
		{
			// Change clouds only when clouds are "invisible"
			if (cloudsTint.a == 0)
			{
				cr.material.SetTexture("_MainTex", clouds[Random.Range(0, clouds.Length)]);
				cloud = day;
			}
		}
		
		// Enable/disable relighting component based on time (yea, night lights get switched off)
		// if you want to add more stars, add additional billboard which fades between 12 and 6
		Light sunLight = SafeGetComponent.GetComponentSafe<Light>(sunDirectLight);
        sunLight.color = sunColor;
        sunLight.enabled = sunBillboard.position.y > clearSkyMesh.position.y;
		
        Light moonLight = SafeGetComponent.GetComponentSafe<Light>(moonDirectLight); 
        moonLight.enabled = moonBillboard.position.y > clearSkyMesh.position.y;
	
		// Globally update terrain surface shader by current sky ambient lighting (including applied tinting effects)
		if (affectTerrain && Terrain.activeTerrain)
			Terrain.activeTerrain.terrainData.wavingGrassTint = ambientLightColor;
		
		// Attach the sky to anything (like a player, camera, or target object)
        if (Target != null)
            transform.position = Target.transform.position;
    }
}
