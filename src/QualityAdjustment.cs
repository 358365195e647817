/*
 * Adapts rendering quality at runtime from the measured frame rate. Start collects the scene's
 * lights, water scripts and camera-child particle systems once. Each frame, unscaled time goes to
 * a QualityHelper, which counts frames per sampling window, turns them into an FPS figure and
 * keeps a signed score of fast and slow samples. When the score reaches the threshold, the helper
 * calls back to step through three QualityProfile presets, which set shadows, enable or disable
 * water scripts and play or stop particles. The chosen level is static, so it carries over to
 * later instances.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class QualityAdjustment : MonoBehaviour, IQualityAdjustment
{
    /// <summary>
    /// The cap is set only when adaptation runs. The upper threshold of 38 sits just under it, so a
    /// device running near the cap counts as fast.
    /// </summary>
    private const int FPS_CAP = 40;
    private const int SUPERIOR_FPS_THRESHOLD = 38;
    private const int INFERIOR_FPS_THRESHOLD = 30;
    /// <summary>
    /// Lights on this layer keep their shadow settings whatever the profile.
    /// </summary>
    private const int CHARACTER_LAYER = 8;

    /// <summary>
    /// Looked up by name at runtime. Type.GetType yields null when a type cannot be found, and
    /// GetWater then skips it.
    /// </summary>
    private static readonly Type planarReflectionType = Type.GetType("UnityStandardAssets.Water.PlanarReflection");
    private static readonly Type specularLightingType = Type.GetType("UnityStandardAssets.Water.SpecularLighting");
    private static readonly Type waterTileType = Type.GetType("UnityStandardAssets.Water.WaterTile");

    private static readonly QualityProfile noShadows = new QualityProfile(LightShadows.None, UnityEngine.Rendering.LightShadowResolution.Low, false,
        false);

    private static readonly QualityProfile basicShadowsAndParticles = new QualityProfile(LightShadows.Hard, UnityEngine.Rendering.LightShadowResolution.Low, false,
        true);

    private static readonly QualityProfile waterReflection = new QualityProfile(LightShadows.Hard, UnityEngine.Rendering.LightShadowResolution.High, true, 
        true);

    /// <summary>
    /// Ordered from lowest to highest quality. currentQuality indexes this list.
    /// </summary>
    private static readonly List<QualityProfile> profiles = new List<QualityProfile>
    {
        noShadows, 
        basicShadowsAndParticles,
        waterReflection
    };

    [Range(0.5f,10f)]
    public float fpsSampleTempo = 1f;
    [Range(1,5)]
	public int amountOfSamplesForChangingQuality = 2;

    /// <summary>
    /// Static, so it persists across instances and scene loads. It starts at the top profile.
    /// </summary>
    private static int currentQuality = 2;
    private List<Light> sceneLights;
    private List<MonoBehaviour> waterScripts;
    private List<ParticleSystem> cameraParticles;
    private float currentFps;
    private QualityHelper helper;

    public void Start()
    {
        // These lists must be filled before the helper is built, because the helper's constructor
        // applies the current profile to them.
        sceneLights = GetLights();
        waterScripts = GetWater();
        cameraParticles = GetParticles();

        // In the editor and debug builds the top profile is forced. A threshold of int.MaxValue
        // means the score never triggers a change, but FPS is still measured for display.
        if ( SkipChangingQuality() )
        {
            currentQuality = profiles.Count - 1;
            helper = new QualityHelper( this, fpsSampleTempo, int.MaxValue, INFERIOR_FPS_THRESHOLD, SUPERIOR_FPS_THRESHOLD );
        }
        else
        {
            Application.targetFrameRate = FPS_CAP;
            helper = new QualityHelper( this, fpsSampleTempo, amountOfSamplesForChangingQuality, INFERIOR_FPS_THRESHOLD, SUPERIOR_FPS_THRESHOLD );
        }
    }

    private bool SkipChangingQuality()
    {
        return Application.isEditor || Debug.isDebugBuild;
    }

    public void Update()
    {
        helper.Tick( Time.unscaledTime );
    }

    public void OnGUI()
    {
        if( Debug.isDebugBuild || Application.isEditor)
        {
            GUI.Box(new Rect(Screen.width/2 - 50, 10, 100, 30), "FPS: " + currentFps.ToString("0.0"));
        }
    }

    public void DisplayFps( float fps )
    {
        currentFps = fps;
    }

    public void LoadCurrentQuality()
    {
        ChangeQualityProfile(profiles[currentQuality]);
    }

    public void IncreaseQuality()
    {
        // Clamped to the profile list, so extra requests at either end do nothing.
        if ( currentQuality < profiles.Count - 1 )
        {
            currentQuality++;
            LoadCurrentQuality();
        }
    }

    public void DecreaseQuality()
    {
        if ( currentQuality > 0 )
        {
            currentQuality--;
            LoadCurrentQuality();
        }
    }

    private void ChangeQualityProfile( QualityProfile profile )
    {
        foreach ( Light light in sceneLights )
        {
            // Skips lights on the character layer.
            if ( light.gameObject.layer == CHARACTER_LAYER )
            {
                continue;
            }

            profile.ConfigureLight( light );
        }

        foreach ( MonoBehaviour sceneScript in waterScripts )
        {
            profile.ConfigureWater( sceneScript );
        }

        foreach ( ParticleSystem particle in cameraParticles )
        {
            profile.ConfigureParticles( particle );
        }
    }

    private List<ParticleSystem> GetParticles()
    {
        var particles = new List<ParticleSystem>();
        var cameras = FindObjectsOfType<Camera>();
        foreach ( var cam in cameras )
        {
            // Only particle systems under cameras are managed.
            particles.AddRange( cam.GetComponentsInChildren<ParticleSystem>() );
        }

        return particles;
    }

    private List<Light> GetLights()
    {
        return new List<Light>( FindObjectsOfType<Light>() );
    }

    private List<MonoBehaviour> GetWater()
    {
        var scripts = new List<MonoBehaviour>();

        // At most one planar reflection and one specular script are picked up, but every water
        // tile is.
        var planarReflection = planarReflectionType != null ? FindObjectOfType( planarReflectionType ) : null;
        var specular = specularLightingType != null ? FindObjectOfType( specularLightingType ) : null;
        var tiles = waterTileType != null ? FindObjectsOfType( waterTileType ) : null;

        if ( planarReflection is MonoBehaviour )
        {
            scripts.Add( (MonoBehaviour)planarReflection );
        }

        if ( specular is MonoBehaviour )
        {
            scripts.Add( (MonoBehaviour)specular );
        }

        if ( tiles != null )
        {
            foreach ( var waterTile in tiles )
            {
                if ( waterTile is MonoBehaviour )
                {
                    scripts.Add( (MonoBehaviour)waterTile );
                }
            }
        }

        return scripts;
    }
}

/// <summary>
/// Turns frame timestamps into FPS samples and a signed score. Each fast sample adds one, each slow
/// sample subtracts one, and reaching plus or minus threshold steps quality and moves the score one
/// step back.
/// </summary>
public class QualityHelper
{
    private int threshold;
    private float fpsSample;
    /// <summary>
    /// Score of fast minus slow samples. It is never reset to zero after a quality change.
    /// </summary>
    private int sampleAccumulator = 0;
    private int framesSinceLastSampling = 0;
    /// <summary>
    /// Starts at 0, so the first sampling window is measured from time zero.
    /// </summary>
    private float timeLastSampling = 0;
    private int superiorFpsThreshold;
    private int inferiorFpsThreshold;

    private IQualityAdjustment behaviour;

    public QualityHelper( IQualityAdjustment adjustment, float sample, int threshold, int inferiorFpsThreshold, int superiorFpsThreshold)
    {
        this.behaviour = adjustment;
        this.threshold = threshold;
        this.fpsSample = sample;
        this.superiorFpsThreshold = superiorFpsThreshold;
        this.inferiorFpsThreshold = inferiorFpsThreshold;
        // Applies the current profile straight away, before any sample is taken.
        behaviour.LoadCurrentQuality();
    }

    public void Tick( float currentFrameTime )
    {
        framesSinceLastSampling++;
        var gap = currentFrameTime - timeLastSampling;
        // Example: with fpsSample 1, 45 frames over a 1.02 s gap give about 44 fps.
        if ( gap > fpsSample )
        {
            float fps = framesSinceLastSampling/gap;
            AdjustQuality( fps );

            framesSinceLastSampling = 0;
            timeLastSampling = currentFrameTime;
        }
    }

    public void AdjustQuality( float currentFps )
    {
        behaviour.DisplayFps(currentFps);

        // Samples between the two thresholds leave the score unchanged.
        if ( currentFps > superiorFpsThreshold )
        {
            IncreaseAccumulator();
        }
        else if ( currentFps < inferiorFpsThreshold )
        {
            DecreaseAccumulator();
        }

        // Example with threshold 2: two fast samples bring the score to 2, quality rises and the
        // score drops to 1. From then on, each further fast sample raises quality again, while a
        // slow sample takes the score to 0.
        if ( sampleAccumulator >= threshold )
        {
            IncreaseQuality();
        }
        else
        if ( sampleAccumulator <= -threshold )
        {
            DecreaseQuality();
        }
    }

    public void IncreaseQuality()
    {
        behaviour.IncreaseQuality();
        DecreaseAccumulator();
    }

    public void DecreaseQuality()
    {
        behaviour.DecreaseQuality();
        IncreaseAccumulator();
    }

    private void IncreaseAccumulator()
    {
        sampleAccumulator++;
    }

    private void DecreaseAccumulator()
    {
        sampleAccumulator--;
    }
}

/// <summary>
/// Holds one quality preset for shadows, water and particles. Its values are set only in the
/// constructor.
/// </summary>
public class QualityProfile
{
    public QualityProfile( LightShadows shadowsMode, LightShadowResolution shadowsResolution, bool enableWaterDetails, bool enableCameraParticles )
    {
        this.shadowsMode = shadowsMode;
        this.shadowsResolution = shadowsResolution;
        this.enableWaterDetails = enableWaterDetails;
        this.enableCameraParticles = enableCameraParticles;
    }

    public LightShadows shadowsMode { get; private set; }
    public LightShadowResolution shadowsResolution { get; private set; }
    public bool enableWaterDetails { get; private set; }
    public bool enableCameraParticles { get; private set; }

    public void ConfigureLight( Light light )
    {
        light.shadowResolution = shadowsResolution;
        light.shadows = shadowsMode;
    }

    public void ConfigureWater( MonoBehaviour water )
    {
        // Water scripts are enabled or disabled as a whole.
        water.enabled = enableWaterDetails;
    }

    public void ConfigureParticles( ParticleSystem particles )
    {
        if ( enableCameraParticles )
        {
            // Play or Stop is called on every profile change, whatever state the particles are
            // already in.
            particles.Play();
        }
        else
        {
            particles.Stop();
        }
    }
}
