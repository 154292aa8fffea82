/*
 * Runs xUnit facts over particle forces, particle and line renderers, audio pooling, easing, ray
 * checks and small collection and toggle types. Each fact builds GameObjects through Level.Root or
 * new GameObject, adds the scripts under test, activates them, and steps the engine with
 * Engine.Frame or Engine.Run before asserting on the resulting state. The expected numbers fit a
 * 0.02-second frame: one step with drag 5 scales velocity by 1 − 5 × 0.02 = 0.9, and a particle
 * from NewParticle ages from 2 to 1.98. The static kill event is unsubscribed in a finally block
 * so its handler cannot reach later facts.
 */
using System.Collections.Generic;
using Arena;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Particle = UnityEngine.ParticleSystem.Particle;

/// <summary>
/// The effect and utility scripts, each on a GameObject that holds just what it needs, stepped by the
/// engine's frame loop.
/// </summary>
public class UtilityTests {
    /// <summary>
    /// xUnit builds a fresh instance for every fact, so this reset runs before each one and no
    /// engine state carries across facts.
    /// </summary>
    public UtilityTests() {
        Engine.Reset();
    }

    /// <summary>
    /// Sets lifetime and startLifetime both to 2, so elapsed simulation time reads as 2 minus
    /// lifetime, for example 1.98 after one 0.02-second step.
    /// </summary>
    private static Particle NewParticle(Vector3 position, Vector3 velocity) {
        Particle particle = new Particle();
        particle.position = position;
        particle.velocity = velocity;
        particle.lifetime = particle.startLifetime = 2;
        particle.size = 1;
        particle.color = Color.white;
        return particle;
    }

    /// <summary>
    /// GetParticles fills at most the 64 slots and returns how many it wrote; the resize trims the
    /// array to that count, so empty systems give a zero-length array that Assert.Empty and
    /// Assert.Single can check.
    /// </summary>
    private static Particle[] Particles(ParticleSystem system) {
        Particle[] buffer = new Particle[64];
        System.Array.Resize(ref buffer, system.GetParticles(buffer));
        return buffer;
    }

    /// <summary>
    /// The forces array is assigned before SetActive, so whatever runs on activation already sees
    /// the full force list.
    /// </summary>
    private static ParticleSystem WithForces(GameObject go, params ParticleForces.ParticleForce[] forces) {
        ParticleSystem system = go.AddComponent<ParticleSystem>();
        go.AddComponent<ParticleForces>().forces = forces;
        go.SetActive(true);
        return system;
    }

    /// <summary>
    /// Allows ±0.001 so products such as 0.9 × 0.9 compare despite float rounding.
    /// </summary>
    private static void Near(float expected, float actual) {
        Assert.InRange(actual, expected - 0.001f, expected + 0.001f);
    }

    [Fact]
    public void ParticleForces_EachFixedStepRunsTheEnabledForcesOnEveryParticle() {
        GameObject go = Level.Root("Particles", Vector3.zero);
        ParticleForceGravity gravity = go.AddComponent<ParticleForceGravity>();
        gravity.accelerationY = -10;
        ParticleForceDrag drag = go.AddComponent<ParticleForceDrag>();
        drag.drag = 5;
        drag.angularDrag = 5;
        ParticleForceSpin spin = go.AddComponent<ParticleForceSpin>();
        ParticleFaceDirection face = go.AddComponent<ParticleFaceDirection>();
        // With face-direction off, the first frame's rotation comes only from spin, and the
        // velocity checks isolate gravity and drag.
        face.enabled = false;
        ParticleSystem system = WithForces(go, gravity, drag, spin, face);
        for (int i = 0; i < 2; i++) {
            Particle particle = NewParticle(Vector3.zero, Vector3.right);
            particle.angularVelocity = 10;
            system.Emit(particle);
        }
        // Trace for one 0.02 step: x velocity 1 × 0.9 = 0.9; y gets gravity −10 × 0.02 = −0.2 and
        // then drag, −0.2 × 0.9 = −0.18; angular velocity 10 × 0.9 = 9 gives rotation 9 × 0.02 =
        // 0.18. Gravity therefore acts before drag, and spin uses the already-dragged angular
        // velocity.
        Engine.Frame();
        foreach (Particle particle in Particles(system)) {
            Near(0.9f, particle.velocity.x);
            Near(-0.18f, particle.velocity.y);
            Near(0.18f, particle.rotation);
        }
        face.enabled = true;
        Engine.Frame();
        // The second frame gives x 0.81 and y (−0.18 − 0.2) × 0.9 = −0.342, and the rotation is
        // expected to equal atan2(x, y) in degrees, so x is the first argument.
        Near(Mathf.Atan2(0.81f, -0.342f) * Mathf.Rad2Deg, Particles(system)[0].rotation);
    }

    [Fact]
    public void ParticleForces_KillDistanceTowardLimitAxisAndColliderSphereWithTheirEvents() {
        GameObject killGo = Level.Root("Kill", Vector3.zero);
        ParticleForceKillDistance kill = killGo.AddComponent<ParticleForceKillDistance>();
        kill.destroyDistance = 5;
        kill.destroyLifetime = 0.1f;
        ParticleSystem killed = WithForces(killGo, kill);
        // One particle sits 10 units out, beyond destroyDistance 5, and the other sits 1 unit out,
        // inside it, so exactly one kill is expected.
        killed.Emit(NewParticle(new Vector3(10, 0, 0), Vector3.zero));
        killed.Emit(NewParticle(new Vector3(1, 0, 0), Vector3.zero));

        GameObject target = new GameObject("Target");
        GameObject towardGo = Level.Root("Toward", Vector3.zero);
        ParticleForceToward toward = towardGo.AddComponent<ParticleForceToward>();
        toward.target = target.transform;
        ParticleForceLimitAxis limit = towardGo.AddComponent<ParticleForceLimitAxis>();
        limit.local = true;
        ParticleSystem pulled = WithForces(towardGo, toward, limit);
        // The target is at the origin and the particle starts at z 3 moving along z; the
        // limit-axis force is expected to zero both z position and z velocity, while the pull
        // toward the target turns y velocity negative.
        pulled.Emit(NewParticle(new Vector3(0, 4, 3), new Vector3(0, 0, 1)));

        GameObject sphereGo = Level.Root("Sphere", Vector3.zero);
        ParticleColliderSphere sphere = sphereGo.AddComponent<ParticleColliderSphere>();
        sphere.target = new GameObject("Sphere Target").transform;
        sphere.target.position = new Vector3(3, 0, 0);
        ParticleSystem collided = WithForces(sphereGo, sphere);
        // The first particle sits 0.5 from the sphere target at (3, 0, 0) and the second sits 3
        // away, so one collision and one survivor are expected.
        collided.Emit(NewParticle(new Vector3(3, 0.5f, 0), Vector3.zero));
        collided.Emit(NewParticle(new Vector3(0, 0, 0), Vector3.zero));

        int killEvents = 0, collisions = 0;
        // onParticleDestroy is reached through the type, so it is static and shared across facts;
        // the handler is kept in a variable so the finally block can remove that exact delegate.
        System.Action<ParticleForceKillDistance, Particle> onKill = (force, particle) => killEvents++;
        ParticleForceKillDistance.onParticleDestroy += onKill;
        // This event belongs to the sphere instance, so its handler is not removed.
        sphere.onParticleCollision += (force, particle) => collisions++;
        try {
            Engine.Frame();
        } finally {
            ParticleForceKillDistance.onParticleDestroy -= onKill;
        }
        Assert.Equal(1, killEvents);
        // The killed particle's lifetime is cut to within destroyLifetime 0.1, not removed at
        // once, while the near particle only ages by one step to 1.98.
        Assert.InRange(Particles(killed)[0].lifetime, 0, 0.1f);
        Near(1.98f, Particles(killed)[1].lifetime);
        Particle pulledParticle = Particles(pulled)[0];
        Assert.True(pulledParticle.velocity.y < 0);
        Assert.Equal(0, pulledParticle.position.z);
        Assert.Equal(0, pulledParticle.velocity.z);
        Assert.Equal(1, collisions);
        Assert.Single(Particles(collided));
    }

    [Fact]
    public void ParticleSystems_PlayStopAndSetTheRateOfEveryChild() {
        GameObject parent = Level.Root("Systems", Vector3.zero);
        List<ParticleSystem> children = new List<ParticleSystem>();
        for (int i = 0; i < 2; i++) {
            GameObject child = new GameObject("Child");
            child.transform.SetParent(parent.transform);
            children.Add(child.AddComponent<ParticleSystem>());
        }
        ParticleSystems systems = parent.AddComponent<ParticleSystems>();
        parent.SetActive(true);
        systems.Play();
        systems.SetRate(7);
        // Both children must be playing at the set rate, so Play and SetRate reach every child
        // system under the parent.
        Assert.All(children, system => Assert.True(system.isPlaying && system.emissionRate == 7));
        systems.Stop();
        Assert.All(children, system => Assert.False(system.isPlaying));
    }

    [Fact]
    public void ParticleSpurterStopMotionAndClearOnDisable() {
        GameObject spurting = new GameObject("Spurter");
        ParticleSystem spurted = spurting.AddComponent<ParticleSystem>();
        ParticleSpurter spurter = spurting.AddComponent<ParticleSpurter>();
        spurter.baseRate = 2;
        spurter.amount = 10;
        HashSet<float> rates = new HashSet<float>();
        // Each of 20 frames must land the rate between baseRate 2 and baseRate plus amount, 12,
        // and more than 10 distinct values must appear, so the rate is re-drawn per frame rather
        // than fixed.
        for (int i = 0; i < 20; i++) {
            Engine.Frame();
            Assert.InRange(spurted.emissionRate, 2, 12);
            rates.Add(spurted.emissionRate);
        }
        Assert.True(rates.Count > 10);

        GameObject stepping = Level.Root("Stop Motion", Vector3.zero);
        ParticleSystem stepped = stepping.AddComponent<ParticleSystem>();
        stepping.AddComponent<ParticleStopMotion>().FPS = 10;
        stepping.AddComponent<ParticleClearOnDisable>();
        stepping.SetActive(true);
        stepped.Emit(NewParticle(Vector3.zero, Vector3.zero));
        // After one frame the system is expected to be paused yet aged by 0.12 to 1.88; the next
        // four frames leave it unchanged and the fifth ages it 0.1 more, one 1/FPS step per five
        // 0.02-second frames.
        Engine.Frame();
        Assert.False(stepped.isPlaying);
        Near(1.88f, Particles(stepped)[0].lifetime);
        for (int i = 0; i < 4; i++) Engine.Frame();
        Near(1.88f, Particles(stepped)[0].lifetime);
        Engine.Frame();
        Near(1.78f, Particles(stepped)[0].lifetime);
        // Deactivating the object must empty the system, which is what ParticleClearOnDisable is
        // added for.
        stepping.SetActive(false);
        Assert.Empty(Particles(stepped));
    }

    [Fact]
    public void ParticleSystemMultiRenderer_OneQuadAParticleFadingTowardTheEndValues() {
        GameObject go = Level.Root("Renderer", new Vector3(1, 0, 0));
        MeshFilter filter = go.AddComponent<MeshFilter>();
        ParticleSystemMultiRenderer multi = go.AddComponent<ParticleSystemMultiRenderer>();
        multi.maxParticles = 4;
        // End size 0 and transparent end colour, with each particle at lifetime 1 of start 2, put
        // both particles halfway: size 2 fades to 1 and white fades to (0.5, 0.5, 0.5, 0.5).
        multi.endSize = 0;
        multi.endColor = new Color(0, 0, 0, 0);
        for (int i = 0; i < 2; i++) {
            ParticleSystem system = new GameObject("System").AddComponent<ParticleSystem>();
            system.startLifetime = 2;
            Particle particle = NewParticle(new Vector3(i * 3, 2, 0), Vector3.zero);
            particle.size = 2;
            particle.lifetime = 1;
            system.Emit(particle);
            multi.particleSystems.Add(system);
        }
        go.SetActive(true);
        Engine.Frame();
        Mesh mesh = filter.mesh;
        // The first particle at (0, 2, 0), relative to the renderer at (1, 0, 0), is (−1, 2, 0); a
        // size of 1 puts corners 0.5 away, so the first vertex is (−1.5, 2.5, 0). The second
        // particle gives (2, 2, 0), and its last corner, vertex 7, is (2.5, 1.5, 0).
        Assert.Equal(new Vector3(-1.5f, 2.5f, 0), mesh.vertices[0]);
        Assert.Equal(new Vector3(2.5f, 1.5f, 0), mesh.vertices[7]);
        // Each particle owns four vertices and six indices, so the second particle's indices 6 to
        // 11 point at vertices 4 to 7.
        Assert.Equal(new[] { 4, 7, 5, 6, 7, 4 }, new[] { mesh.triangles[6], mesh.triangles[7], mesh.triangles[8], mesh.triangles[9], mesh.triangles[10], mesh.triangles[11] });
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.5f), mesh.colors[5]);
        // maxParticles is 4 but only two particles exist, so the third quad's first index stays 0.
        Assert.Equal(0, mesh.triangles[12]);
    }

    [Fact]
    public void VoxelParticles_BurstOneParticleAVoxelColouredFromThePalette() {
        Texture2D texture = new Texture2D(16, 1);
        Color blue = new Color(0, 0, 1);
        texture.SetPixel(0, 0, Color.red);
        // Only pixels 0 and 8 are set; the expected colours below give palette index 0 and 2 blue
        // and index 1 red.
        texture.SetPixel(8, 0, blue);
        GameObject palette = Level.Root("Palette", Vector3.zero);
        palette.AddComponent<VoxelColors>().fromTexture = texture;
        palette.SetActive(true);
        GameObject go = new GameObject("Voxels");
        // Rotating the local voxel offset (0, 0, 1) by 90° about y gives (1, 0, 0); added to (0,
        // 5, 0) this is the expected world position (1, 5, 0).
        go.transform.position = new Vector3(0, 5, 0);
        go.transform.rotation = Quaternion.Euler(0, 90, 0);
        VoxelParticles voxels = go.AddComponent<VoxelParticles>();
        voxels.particles = go.AddComponent<ParticleSystem>();
        voxels.particles.simulationSpace = ParticleSystemSimulationSpace.World;
        // Equal min and max make speed and lifetime exact, so the velocity is the up direction
        // times 2 and the lifetime is 3.
        voxels.minVelocity = voxels.maxVelocity = 2;
        voxels.minLifetime = voxels.maxLifetime = 3;
        for (int color = 0; color < 3; color++) {
            VoxelParticles.VoxelParticle voxel = new VoxelParticles.VoxelParticle();
            voxel.position = new Vector3(0, 0, 1);
            voxel.color = color;
            voxels.AddParticle(voxel);
        }
        voxels.Emit(Vector3.up);
        Particle[] particles = Particles(voxels.particles);
        Assert.Equal(new[] { blue, Color.red, blue }, new[] { particles[0].color, particles[1].color, particles[2].color });
        Assert.Equal(new Vector3(1, 5, 0), particles[0].position);
        Assert.Equal(new Vector3(0, 2, 0), particles[0].velocity);
        Assert.Equal(3, particles[0].lifetime);
        Assert.True(voxels.particles.isPlaying);
    }

    [Fact]
    public void TransformsLineRendererAndLineRendererMulti_DrawLinesThroughTransforms() {
        GameObject camera = new GameObject("Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        GameObject lineGo = Level.Root("Line", Vector3.zero);
        TransformsLineRenderer line = lineGo.AddComponent<TransformsLineRenderer>();
        // The offset adds 1 to z of each point, so the third point (2, 2, 0) appears in the
        // LineRenderer as (2, 2, 1).
        line.offset = new Vector3(0, 0, 1);
        Vector3[] points = { Vector3.zero, new Vector3(2, 0, 0), new Vector3(2, 2, 0) };
        foreach (Vector3 point in points) {
            GameObject go = new GameObject("Point");
            go.transform.position = point;
            line.AddTransform(go.transform);
        }
        lineGo.SetActive(true);
        GameObject multiGo = Level.Root("Lines", new Vector3(0, 1, 0));
        MeshFilter filter = multiGo.AddComponent<MeshFilter>();
        LineRendererMulti multi = multiGo.AddComponent<LineRendererMulti>();
        multi.lineRenderers.Add(line);
        multi.width = 1;
        // Three segments of four vertices give 12 vertices, even though three points make only two
        // segments; the unused segment's first index, triangles[12], is expected to be 0.
        multi.maxSegments = 3;
        multiGo.SetActive(true);
        Engine.Frame();
        LineRenderer lineRenderer = lineGo.GetComponent<LineRenderer>();
        Assert.Equal(3, lineRenderer.positionCount);
        Assert.Equal(new Vector3(2, 2, 1), lineRenderer.GetPosition(2));
        line.SetBothColors(Color.red);
        Assert.Equal(Color.red, lineRenderer.endColor);
        Vector3[] vertices = filter.mesh.vertices;
        Assert.Equal(12, vertices.Length);
        // Relative to the multi-renderer at (0, 1, 0), the first point is (0, −1, 0); with width 1
        // the first vertex lies 0.5 below it, at (0, −1.5, 0).
        Assert.Equal(new Vector3(0, -1.5f, 0), vertices[0]);
        Assert.Equal(new Vector3(2, -0.5f, 0), vertices[3]);
        // For the second segment the side vector is the normalized cross of (0, −2, 0), pointing
        // back along the segment, and (−2, 0, −10), from the point (2, 0, 0) toward the camera at
        // (0, 0, −10); vertex 4 sits half the width along it.
        Vector3 right = Vector3.Cross(new Vector3(0, -2, 0), new Vector3(-2, 0, -10)).normalized;
        Assert.Equal(new Vector3(2, -1, 0) + right * 0.5f, vertices[4]);
        Assert.Equal(0, filter.mesh.triangles[12]);
    }

    [Fact]
    public void ProgressBar_ScaleAndColourFollowTheEasedSmoothedProgress() {
        GameObject go = Level.Root("Bar", Vector3.zero);
        ProgressBar bar = go.AddComponent<ProgressBar>();
        bar.progressPanel = go.AddComponent<Image>();
        bar.easing = EaseSelection.EaseIn;
        bar.colors = new[] { Color.red, new Color(0, 1, 0), new Color(0, 0, 1) };
        go.SetActive(true);
        bar.progress = 0.5f;
        Engine.Frame();
        // EaseIn squares progress here: 0.5 gives a scale of 0.25. The colour (0.5, 0.5, 0) is
        // halfway between red and green, so the colour also uses the eased 0.25 spread over two
        // colour spans.
        Assert.Equal(0.25f, go.transform.localScale.x);
        Assert.Equal(1, go.transform.localScale.y);
        Assert.Equal(new Color(0.5f, 0.5f, 0), bar.progressPanel.color);
        bar.smoothRate = 5;
        bar.progress = 2;
        Engine.Frame();
        // 0.55 fits a move of 5 × 0.02 = 0.1 of the way from 0.5 toward 1, with progress 2 held to
        // 1, then squared by EaseIn.
        Near(0.55f * 0.55f, go.transform.localScale.x);
    }

    [Fact]
    public void EaseFunctions_EveryCurveRunsFromZeroToOneInItsDirection() {
        foreach (EaseSelection selection in System.Enum.GetValues(typeof(EaseSelection))) {
            Ease ease = EaseFunctions.getEaseForSelection(selection);
            string name = selection.ToString();
            Near(0, ease(0));
            Near(1, ease(1));
            float middle = ease(0.5f);
            // Names with InOut and Linear must pass through 0.5; other EaseIn curves lie below it
            // and all remaining curves lie above it.
            if (name.Contains("InOut") || name == "Linear") Near(0.5f, middle);
            else if (name.StartsWith("EaseIn")) Assert.True(middle < 0.5f, name);
            else Assert.True(middle > 0.5f, name);
        }
        // Cubic in gives 0.5³ = 0.125; quartic out gives 1 − 0.5⁴ = 1 − 1/16.
        Near(0.125f, EaseFunctions.getEaseForSelection(EaseSelection.EaseInCubic)(0.5f));
        Near(1 - 1 / 16f, EaseFunctions.getEaseForSelection(EaseSelection.EaseOutQuart)(0.5f));
    }

    [Fact]
    public void Overlay_ToggleFadesTheImageOverFadeTimeUnlessTheTogglerIsDisabled() {
        GameObject go = Level.Root("Overlay", Vector3.zero);
        Image image = go.AddComponent<Image>();
        Overlay overlay = go.AddComponent<Overlay>();
        overlay.fadeTime = 0.5f;
        go.SetActive(true);
        Assert.True(overlay.toggler.Toggle());
        Assert.Equal(1, image.color.a);
        Engine.Run(0.24f);
        // The fade is linear over fadeTime: after 0.24 of 0.5 seconds alpha is 1 − 0.24 / 0.5 =
        // 0.52.
        Near(0.52f, image.color.a);
        Engine.Run(0.3f);
        // After 0.54 seconds in total the fade has ended at alpha 0, and the red channel is
        // untouched.
        Assert.Equal(0, image.color.a);
        Assert.Equal(1, image.color.r);
        overlay.toggler.enabled = false;
        // A disabled toggler returns false, and the alpha stays 0 through a full fadeTime.
        Assert.False(overlay.toggler.Toggle());
        Engine.Run(0.5f);
        Assert.Equal(0, image.color.a);
    }

    [Fact]
    public void Shaker_MovesAroundItsAnchorAndItsShakesEndWithOnComplete() {
        GameObject go = new GameObject("Shaken");
        go.transform.position = new Vector3(1, 2, 3);
        Shaker shaker = go.AddComponent<Shaker>();
        HashSet<float> xs = new HashSet<float>();
        for (int i = 0; i < 50; i++) {
            Engine.Frame();
            Vector3 p = go.transform.position;
            // Without an explicit shake, each frame must stay within 0.5 of the anchor (1, 2, 3)
            // on x and y, keep z exact, and give more than 40 distinct x values in 50 frames.
            Assert.True(Mathf.Abs(p.x - 1) <= 0.5f && Mathf.Abs(p.y - 2) <= 0.5f && p.z == 3);
            xs.Add(p.x);
        }
        Assert.True(xs.Count > 40);
        int completed = 0;
        shaker.ShakeUp(1, 4, null, () => completed++);
        Engine.Run(0.5f);
        // Half a second into ShakeUp(1, 4), randomMotion is 2, half of 4.
        Near(2, shaker.randomMotion);
        shaker.ShakeDown(1, 1);
        Engine.Run(0.3f);
        // At 0.8 seconds the value is 3.2 = 4 × 0.8, so it keeps following the rise despite the
        // ShakeDown call made at 0.5 seconds.
        Near(3.2f, shaker.randomMotion);
        Engine.Run(0.25f);
        // By 1.05 seconds the rise has ended at 4 and onComplete has run exactly once.
        Assert.Equal(1, completed);
        Assert.Equal(4, shaker.randomMotion);
        shaker.ShakeDown(1, 4, EaseFunctions.getEaseForSelection(EaseSelection.EaseIn));
        Engine.Run(0.5f);
        // With EaseIn squaring 0.5 to 0.25, the value halfway through is 4 − 4 × 0.25 = 3.
        Near(3, shaker.randomMotion);
        shaker.Finish();
        // Finish sets randomMotion to 0 at once, without waiting for the running shake.
        Assert.Equal(0, shaker.randomMotion);
    }

    /// <summary>
    /// Builds a pool whose only listed prefab holds an AudioSource, plus one sound named "beep"
    /// with a 0.5-second clip at volume 0.5. One frame runs before returning, and callers read the
    /// pool count right after it.
    /// </summary>
    private static SoundEffects SoundsWithPool(string path, int preCache) {
        GameObject prefab = Level.Root("Source", Vector3.zero);
        prefab.AddComponent<AudioSource>();
        GameObject go = Level.Root("Sounds", Vector3.zero);
        SoundEffects sounds = go.AddComponent<SoundEffects>();
        GameObject poolGo = new GameObject("Pool");
        poolGo.transform.SetParent(go.transform);
        sounds.audioSourcePool = poolGo.AddComponent<AudioSourcePool>();
        sounds.audioSourcePool.prefabs.Add(prefab.GetComponent<AudioSource>());
        sounds.audioSourcePool.path = path;
        sounds.audioSourcePool.preCache = preCache;
        SoundEffects.SoundEffect beep = new SoundEffects.SoundEffect();
        beep.name = "beep";
        beep.clips = new[] { new AudioClip("beep", 0.5f) };
        beep.volume = 0.5f;
        sounds.sounds = new[] { beep };
        go.SetActive(true);
        Engine.Frame();
        return sounds;
    }

    [Fact]
    public void SoundEffects_ANamedSoundPlaysFromThePoolAndGoesBackWhenDone() {
        SoundEffects sounds = SoundsWithPool("", 1);
        // An unknown name must leave the pool count at 1, so nothing is taken.
        sounds.PlaySound("nothing", Vector3.zero);
        Assert.Equal(1, sounds.audioSourcePool.count);
        sounds.PlaySound("beep", new Vector3(1, 2, 3));
        AudioSource source = Object.FindObjectOfType<AudioSource>();
        Assert.Equal(0, sounds.audioSourcePool.count);
        Assert.Equal("beep", source.clip.name);
        // Volume and pitch are checked within ±0.1 of 0.5 and 1, so both vary per play.
        Assert.InRange(source.volume, 0.4f, 0.6f);
        Assert.InRange(source.pitch, 0.9f, 1.1f);
        Assert.Equal(new Vector3(1, 2, 3), source.transform.position);
        // The clip lasts 0.5 seconds: at 0.45 seconds the source is still active, and at 0.55 it
        // has been deactivated and returned, bringing the count back to 1.
        Engine.Run(0.45f);
        Assert.True(source.gameObject.activeSelf);
        Engine.Run(0.1f);
        Assert.False(source.gameObject.activeSelf);
        Assert.Equal(1, sounds.audioSourcePool.count);
    }

    [Fact]
    public void Pool_CallsTheProviderOnlyWhenEmpty() {
        int made = 0;
        Pool<object> pool = new Pool<object>(() => { made++; return new object(); });
        object first = pool.Take();
        pool.Release(first);
        // A released object is handed out again before the provider is called, so the count of
        // made objects stays 1 until the pool is empty.
        Assert.Same(first, pool.Take());
        Assert.Equal(1, made);
        Assert.NotSame(first, pool.Take());
        Assert.Equal(2, made);
        Assert.Throws<System.ArgumentNullException>(() => new Pool<object>(null));
    }

    [Fact]
    public void PrefabPool_PreCachesAddsResourcePrefabsAndReleasesAllItsChildren() {
        GameObject resource = Level.Root("Resource Source", Vector3.zero);
        resource.AddComponent<AudioSource>();
        Engine.AddResource("Sounds", resource);
        AudioSourcePool pool = SoundsWithPool("Sounds", 3).audioSourcePool;
        // The "Sounds" resource adds a second prefab to the one SoundsWithPool listed, and
        // preCache 3 leaves three pooled instances.
        Assert.Equal(2, pool.prefabs.Count);
        Assert.Equal(3, pool.count);
        AudioSource taken = pool.Take();
        Assert.True(taken.gameObject.activeSelf);
        Assert.Equal(2, pool.count);
        pool.ReleaseAll();
        Assert.Equal(3, pool.count);
        Assert.False(taken.gameObject.activeSelf);
        // These three takes empty the three cached instances, so the fourth take must make a new
        // instance, and that one has no parent.
        pool.Take(false, false);
        pool.Take();
        pool.Take();
        AudioSource made = pool.Take();
        Assert.Null(made.transform.parent);
    }

    [Fact]
    public void RayCheck_CastsOnceAFrameAlongItsRightAndSweepsASphereWithARadius() {
        GameObject target = new GameObject("Target");
        target.transform.position = new Vector3(3, 0, 0);
        target.AddComponent<SphereCollider>();
        RayCheck ray = new GameObject("Ray").AddComponent<RayCheck>();
        // Mask 1 selects only layer 0; layer 3 below is bit 8, outside the mask, so the last check
        // misses.
        ray.layerMask = 1;
        ray.distance = 5;
        Engine.Frame();
        Assert.True(ray.Check());
        Assert.Same(target.GetComponent<Collider>(), ray.hitInfo.collider);
        target.transform.position = new Vector3(3, 0.8f, 0);
        // The target moved off the ray but Check still reports a hit, so the cast result is reused
        // until the next frame.
        Assert.True(ray.Check());
        Engine.Frame();
        Assert.False(ray.Check());
        // A 0.5 radius sweeps a sphere along the ray, which reaches the target again at y 0.8.
        ray.radius = 0.5f;
        Engine.Frame();
        Assert.True(ray.Check());
        target.layer = 3;
        Engine.Frame();
        Assert.False(ray.Check());
    }

    [Fact]
    public void RayCheck2d_CountsTheCirclesAlongTheRay() {
        Vector3[] positions = { new Vector3(4, 0, 0), new Vector3(2, 0, 0), new Vector3(2, 3, 0) };
        List<Collider2D> circles = new List<Collider2D>();
        foreach (Vector3 position in positions) {
            GameObject circle = new GameObject("Circle");
            circle.transform.position = position;
            circles.Add(circle.AddComponent<CircleCollider2D>());
        }
        RayCheck2d ray = new GameObject("Ray").AddComponent<RayCheck2d>();
        ray.layerMask = 1;
        ray.distance = 10;
        // The circle at (2, 3, 0) is off the ray, so two hits are counted; firstHit is the nearer
        // circle at x 2 even though it was added second.
        Assert.Equal(2, ray.Check());
        Assert.Same(circles[1], ray.firstHit.collider);
    }

    [Fact]
    public void NumberRange_IntersectsInclusivelyAndDisjointRangesGiveAnInvertedIntersection() {
        NumberRange overlap = new NumberRange(0, 2).Intersection(new NumberRange(1, 3));
        Assert.Equal(1, overlap.min);
        Assert.Equal(2, overlap.max);
        NumberRange disjoint = new NumberRange(0, 1).Intersection(new NumberRange(3, 4));
        // Disjoint ranges intersect to min 3 and max 1, so length is 1 − 3 = −2, and no value is
        // contained.
        Assert.Equal(-2, disjoint.length);
        Assert.False(disjoint.Contains(2));
        // Touching endpoints count as intersecting, and one range inside another does too; a gap
        // of 0.5 does not.
        Assert.True(NumberRange.Intersects(0, 1, 1, 2));
        Assert.True(NumberRange.Intersects(2, 3, 0, 5));
        Assert.False(NumberRange.Intersects(0, 1, 1.5f, 2));
    }

    [Fact]
    public void OrderedSet_KeepsInsertionOrderWithoutDuplicates() {
        OrderedSet<string> set = new OrderedSet<string> { "a", "b", "c" };
        Assert.False(set.Add("a"));
        Assert.True(set.Remove("a"));
        Assert.False(set.Remove("a"));
        set.Add("a");
        // Removing "a" and adding it again puts it after "b" and "c", so order follows the latest
        // insertion.
        Assert.Equal(new[] { "b", "c", "a" }, set);
        string[] copy = new string[4];
        set.CopyTo(copy, 1);
        // CopyTo starts at index 1 and leaves slot 0 as null.
        Assert.Equal(new[] { null, "b", "c", "a" }, copy);
        Assert.Contains("c", set);
        Assert.Equal(3, set.Count);
    }

    [Fact]
    public void Toggler_FlipsOnlyOnAChangeAndNotWhenDisabled() {
        List<bool> heard = new List<bool>();
        Toggler toggler = new Toggler(heard.Add, false);
        // Setting the state it already has returns false and does not call the listener; a real
        // change returns true and calls it.
        Assert.False(toggler.SetToggled(false));
        Assert.True(toggler.SetToggled(true));
        Assert.True(toggler.Toggle(true));
        // Toggle(true) returns true yet adds nothing to heard, which still holds only the single
        // true.
        Assert.Equal(new[] { true }, heard);
        toggler.enabled = false;
        Assert.False(toggler.Toggle());
        // Once disabled, Toggle returns false, and the state read afterwards is false.
        Assert.False(toggler.toggled);
    }

    private class Teardown : MonoBehavior2 {
        public int destroyed;

        /// <summary>
        /// Counts how often the hook runs, so the fact can tell an ordinary destroy from one during
        /// quit.
        /// </summary>
        protected override void OnDestroyNotQuit() {
            destroyed++;
        }
    }

    [Fact]
    public void SmallComponents_RandomScaleParallaxTriggerEventsAndDestroyHooks() {
        GameObject scaled = Level.Root("Scaled", Vector3.zero);
        RandomScale randomScale = scaled.AddComponent<RandomScale>();
        randomScale.minScale = Vector3.one;
        randomScale.maxScale = new Vector3(3, 5, 1);
        scaled.SetActive(true);
        GameObject followed = new GameObject("Followed");
        GameObject backdrop = Level.Root("Backdrop", Vector3.zero);
        backdrop.AddComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(0.5f, 0);
        backdrop.AddComponent<ParallaxUv>().relativeTo = followed.transform;
        backdrop.SetActive(true);
        GameObject trigger = new GameObject("Trigger");
        trigger.AddComponent<SphereCollider>().isTrigger = true;
        TriggerEventProvider provider = trigger.AddComponent<TriggerEventProvider>();
        List<string> events = new List<string>();
        provider.onTriggerEnter = collider => events.Add("enter " + collider.name);
        provider.onTriggerStay = collider => events.Add("stay");
        provider.onTriggerExit = collider => events.Add("exit");
        GameObject visitor = new GameObject("Visitor");
        visitor.AddComponent<SphereCollider>();
        int destroyEvents = 0;
        trigger.AddComponent<OnDestroyProvider>().onDestroy += () => destroyEvents++;
        Teardown teardown = trigger.AddComponent<Teardown>();
        Engine.Frame();
        // The visitor starts at the origin, overlapping the trigger, so the first frame gives
        // "enter" and the second gives "stay"; moving it to x 5 then gives "exit".
        Engine.Frame();
        Vector3 scale = scaled.transform.localScale;
        Assert.InRange(scale.x, 1, 3);
        // y = (x − 1) × 2 + 1 means one random fraction t drives both axes: x = 1 + 2t and y = 1 +
        // 4t.
        Near((scale.x - 1) * 2 + 1, scale.y);
        followed.transform.position = new Vector3(10, 0, 0);
        visitor.transform.position = new Vector3(5, 0, 0);
        Engine.Frame();
        // Moving the followed object to x 10 takes the texture offset from 0.5 to −0.5.
        Near(-0.5f, backdrop.GetComponent<Renderer>().material.mainTextureOffset.x);
        Assert.Equal(new[] { "enter Visitor", "stay", "exit" }, events);
        Object.Destroy(trigger);
        Engine.Frame();
        // After Destroy and one frame, both the onDestroy event and the OnDestroyNotQuit override
        // must each have run once.
        Assert.Equal(1, destroyEvents);
        Assert.Equal(1, teardown.destroyed);
        Teardown quitting = new GameObject("Quitting").AddComponent<Teardown>();
        Application.Quit();
        Engine.Frame();
        // When the object is destroyed during Application.Quit, OnDestroyNotQuit must not run.
        Assert.Equal(0, quitting.destroyed);
    }
}
