/*
 * Checks the island decorations, some driven by pointer events and some by their own timers. Press
 * and Release send pointer-down and pointer-up through ExecuteEvents to an object, using a pointer
 * from Host.Pointer. Taps set the Click bool on the cactus and danger-sign animators and play the
 * boat's sound, and while the campfire is held its fire grows to 1.3 and its sound and smoke turn
 * on. The whale swims between two waypoints and spouts when tapped, and other objects fire geysers
 * and thunder, pick idle animations, scroll the river, resize by scale and remove a cloud, all by
 * time.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class DecorationTests
{
    private static void Press(GameObject go) { ExecuteEvents.Execute(go, Host.Pointer(go), ExecuteEvents.pointerDownHandler); }
    private static void Release(GameObject go) { ExecuteEvents.Execute(go, Host.Pointer(go), ExecuteEvents.pointerUpHandler); }

    [Fact]
    public void TapsPlayTheirSoundsAndAnimations()
    {
        Host.NewWorld("archipelagov3");
        GameObject cactus = null, sign = null, boat = null, campfire = null, fire = null;
        ParticleSystem smoke = null;
        StandIn.Build(() =>
        {
            cactus = new GameObject("Cactus", typeof(Animator), typeof(CactusBehaviour));
            sign = new GameObject("DangerSign", typeof(Animator), typeof(DangerSignBehaviour));
            boat = new GameObject("Boat", typeof(AudioSource), typeof(BoatBehaviour));
            campfire = new GameObject("Campfire", typeof(AudioSource));
            fire = Host.Child(campfire.transform, "Fire");
            smoke = Host.Child(campfire.transform, "Smoke", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            // The fire and the smoke are children passed in as fields, while the sound is the
            // AudioSource on the campfire itself.
            Host.Set(campfire.AddComponent<CampfireBehaviour>(), "fireTransform", fire.transform, "smokeParticle", smoke);
        });
        StandIn.Frame();

        Press(cactus); Press(sign); Press(boat); Press(campfire);
        StandIn.Run(1);
        Assert.True(cactus.GetComponent<Animator>().GetBool("Click"));
        Assert.True(sign.GetComponent<Animator>().GetBool("Click"));
        Assert.True(boat.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(new Vector3(1.3f, 1.3f, 1.3f), fire.transform.localScale);
        Assert.True(campfire.GetComponent<AudioSource>().enabled && smoke.emission.enabled);

        Release(campfire);
        StandIn.Run(1);
        // Releasing restores scale 1 and turns the sound and the smoke off again, so the press
        // effect lasts only while the campfire is held.
        Assert.Equal(Vector3.one, fire.transform.localScale);
        Assert.False(campfire.GetComponent<AudioSource>().enabled || smoke.emission.enabled);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void TheWhaleSwimsItsWaypointsAndSpoutsWhenTapped()
    {
        Host.NewWorld("archipelagov3");
        Transform a = null, b = null;
        WhaleBehaviour whale = null;
        StandIn.Build(() =>
        {
            a = new GameObject("A").transform; a.localPosition = new Vector3(0, 5, 0);
            b = new GameObject("B").transform; b.localPosition = new Vector3(10, 5, 0);
            var go = new GameObject("Whale", typeof(AudioSource));
            // The waypoints sit at y = 5, but the checks below expect y = -1: the whale keeps its
            // own height and follows only the waypoints' x and z.
            go.transform.localPosition = new Vector3(3, -1, 3);
            var geyser = Host.Child(go.transform, "Geyser", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            whale = Host.Set(go.AddComponent<WhaleBehaviour>(), "waypoints", new[] { a, b },
                "timeToReachWaypoint", 0.5f, "waitTimeOnCheckpoint", 1.1f, "geyser", geyser);
        });
        StandIn.Run(1.5f);
        // After 1.5 s it is within 0.5 of B's x and z at height -1; after a further 2.5 s it is
        // back at A's.
        Assert.True(Vector3.Distance(whale.transform.localPosition, new Vector3(10, -1, 0)) < 0.5f);
        StandIn.Run(2.5f);
        Assert.True(Vector3.Distance(whale.transform.localPosition, new Vector3(0, -1, 0)) < 0.5f);

        Press(whale.gameObject);
        // The geyser and the sound start within the press itself, with no frame run in between.
        Assert.True(whale.geyser.isPlaying && whale.GetComponent<AudioSource>().isPlaying);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void AmbienceRunsOnItsOwnTimers()
    {
        Host.NewWorld("archipelagov3");
        ParticleSystem geyser = null;
        GameObject thunder = null, river = null, scaled = null, cloud = null;
        Animator idle = null;
        Transform target = null;
        StandIn.Build(() =>
        {
            geyser = new GameObject("Geyser", typeof(ParticleSystem), typeof(GeyserBehaviour)).GetComponent<ParticleSystem>();
            thunder = new GameObject("Thunder", typeof(Animator), typeof(AudioSource), typeof(ThunderBehaviour));
            river = new GameObject("River", typeof(MeshRenderer), typeof(RiverBehaviour));
            idle = new GameObject("Character", typeof(Animator)).GetComponent<Animator>();
            Host.Set(idle.gameObject.AddComponent<IdleAnimationBehaviour>(), "animator", idle);
            scaled = new GameObject("Scaled");
            scaled.transform.localScale = new Vector3(2, 2, 2);
            Host.Set(Host.Child(scaled.transform, "Light", typeof(Light)).AddComponent<LightRangeResizer>(), "defaultRange", 3f);
            Host.Set(Host.Child(scaled.transform, "Rain", typeof(ParticleSystem)).AddComponent<ParticleGravityResizer>(), "baseGravity", 0.5f);
            target = new GameObject("CurtainTarget", typeof(RectTransform)).transform;
            target.localPosition = new Vector3(400, 0, 0);
            cloud = new GameObject("Cloud", typeof(RectTransform));
            Host.Set(cloud.AddComponent<CurtainCloudBehaviour>(), "targetPositionTransform", target);
        });
        StandIn.Run(1.9f);
        // At 1.9 s neither the geyser nor the thunder has fired, but by 2.1 s both have, so their
        // first timers fall between the two; the idle animator already holds a transition from 1
        // to 5.
        Assert.False(geyser.isPlaying || thunder.GetComponent<AudioSource>().isPlaying);
        Assert.InRange(idle.GetInteger("IdleTransition"), 1, 5);
        StandIn.Run(0.2f);
        Assert.True(geyser.isPlaying && thunder.GetComponent<AudioSource>().isPlaying && thunder.GetComponent<Animator>().GetBool("Strike"));

        // After 2.1 s the river's texture offset in y has scrolled by at least 0.01 and stays
        // within 1.
        Assert.InRange(river.GetComponent<Renderer>().material.mainTextureOffset.y, 0.01f, 1f);
        // Both resizers scale by the length of the parent's scale (2, 2, 2), which is sqrt(12),
        // about 3.4641: a light range of 3 becomes about 10.392 and a gravity of 0.5 becomes about
        // 1.732, compared to 4 decimal places.
        var length = new Vector3(2, 2, 2).magnitude;
        Assert.Equal(3f * length, scaled.GetComponentInChildren<Light>().range, 4);
        Assert.Equal(0.5f * length, scaled.GetComponentInChildren<ParticleSystem>().main.gravityModifierMultiplier, 4);
        // This uses the object's conversion to bool: the cloud still exists at 2.1 s and is
        // destroyed by 3.1 s.
        Assert.True(cloud);
        StandIn.Run(1);
        Assert.False(cloud);
        Assert.Empty(StandIn.Exceptions);
    }
}
