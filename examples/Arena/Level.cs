using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Arena {
    /// <summary>
    /// Builds the arena level as its scene would hold it: every field is set while the objects are
    /// inactive, then they are activated in the order the scripts look each other up. Prefabs are kept
    /// inactive like assets. Missing art is left blank.
    /// </summary>
    public static class Level {
        public const int EnemyLayer = 8;
        public static GameObject player;
        public static List<GameObject> enemies;
        public static List<RoboAbility> abilities;
        public static Dictionary<string, GameObject> ui;
        public static Scene scene;

        public static void Start() {
            Engine.Reset();
            Engine.RegisterLevel(0, Build);
            Application.LoadLevel(0);
            Engine.Frame();
        }

        /// <summary>
        /// An inactive object, so that its fields can be set before Awake.
        /// </summary>
        public static GameObject Root(string name, Vector3 position) {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            go.transform.position = position;
            return go;
        }

        private static GameObject Child(string name, GameObject parent, Vector3 localPosition) {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            go.transform.localPosition = localPosition;
            return go;
        }

        private static T Sphere<T>(GameObject go, float radius, bool isTrigger) where T : Component {
            SphereCollider collider = go.AddComponent<SphereCollider>();
            collider.radius = radius;
            collider.isTrigger = isTrigger;
            return go.AddComponent<T>();
        }

        private static ParticleSystem Particles(string name, GameObject parent, float rate) {
            ParticleSystem particles = Child(name, parent, Vector3.zero).AddComponent<ParticleSystem>();
            particles.emissionRate = rate;
            particles.startLifetime = 0.5f;
            particles.simulationSpace = ParticleSystemSimulationSpace.World;
            return particles;
        }

        private static void Build() {
            enemies = new List<GameObject>();
            abilities = new List<RoboAbility>();
            ui = new Dictionary<string, GameObject>();
            List<GameObject> roots = new List<GameObject>();

            // The camera looks straight down from a height where 36 pixels make one unit, the screen's
            // centre (640, 360) over the origin, x to the right and z up the screen.
            GameObject camera = Root("Main Camera", new Vector3(0, 10 / Mathf.Sin(30 * Mathf.Deg2Rad) * Mathf.Cos(30 * Mathf.Deg2Rad), 0));
            camera.tag = "MainCamera";
            camera.transform.rotation = Quaternion.Euler(90, 0, 0);
            camera.AddComponent<Camera>();
            roots.Add(camera);
            roots.Add(Root("Move Target", Vector3.zero));
            roots[1].AddComponent<MoveTarget>();
            roots.Add(Root("ClickMovePanel", Vector3.zero));
            roots[2].AddComponent<Image>();
            roots[2].AddComponent<ClickMoveDetectionPanel>();
            ui["ClickMovePanel"] = roots[2];
            roots.Add(Root("Quit On Escape", Vector3.zero));
            roots[3].AddComponent<QuitOnEscape>();

            int[] priorities = { 2, 1, 3 };
            Vector3[] positions = { new Vector3(0, 0, 2.5f), new Vector3(-5, 0, 5), new Vector3(5, 0, 7) };
            for (int i = 0; i < 3; i++) {
                GameObject enemy = Root("Enemy " + (i + 1), positions[i]);
                enemy.layer = EnemyLayer;
                enemy.AddComponent<HasHealth>();
                enemy.AddComponent<Killable>();
                Sphere<Rigidbody>(enemy, 0.5f, false).drag = 4;
                enemy.AddComponent<RocketTarget>().Priority = priorities[i];
                enemies.Add(enemy);
                roots.Add(enemy);
            }

            BuildPlayer(roots);
            BuildActionBar(roots);
            BuildScene(roots);
            foreach (GameObject root in roots) root.SetActive(true);
        }

        private static void BuildPlayer(List<GameObject> roots) {
            player = Root("Player", Vector3.zero);
            player.tag = "Player";
            player.AddComponent<HasHealth>();
            player.AddComponent<Killable>();
            Sphere<Rigidbody>(player, 0.5f, false).drag = 4;
            player.AddComponent<GroundActorNavigator>();
            PlayerRobot robot = player.AddComponent<PlayerRobot>();
            roots.Add(player);

            WalkEffector[] walk = new WalkEffector[2];
            for (int i = 0; i < 2; i++) {
                walk[i] = Sphere<WalkEffector>(Child("Walk Hitbox " + i, player, new Vector3(i * 0.8f - 0.4f, 0, 0.5f)), 0.3f, true);
                walk[i].HealthEffect = -5;
                walk[i].ExplosionRadius = 2;
                walk[i].ExplosionForce = 4;
                walk[i].source = player;
            }

            SlugWeapon weapon = Child("Weapon", player, new Vector3(0, 0.5f, 0.7f)).AddComponent<SlugWeapon>();
            weapon.useKey = KeyCode.Space;
            weapon.useSound = "slug";
            weapon.slugSpeed = 12;
            GameObject slug = Root("Slug", Vector3.zero);
            weapon.slugPrefab = Sphere<Slug>(slug, 0.2f, true);
            slug.AddComponent<Rigidbody>();
            weapon.slugPrefab.HealthEffect = -40;
            weapon.slugPrefab.explosionRadius = 2.5f;
            weapon.slugPrefab.explosionForce = 8;
            weapon.slugPrefab.triggerOnLayerMask = 1 << EnemyLayer;
            weapon.slugPrefab.trailParticles = Particles("Trail", slug, 20);
            weapon.slugPrefab.explosionParticles = Particles("Explosion", slug, 100);

            KickAbility kick = Ability<KickAbility>("KickAbility", 1);
            kick.robot = robot;
            GameObject kickHitbox = Child("Kick Hitbox", kick.gameObject, new Vector3(0, 0, 1.2f));
            kickHitbox.SetActive(false);
            kick.Effector = Sphere<KickAbilityEffector>(kickHitbox, 1, true);
            kick.Effector.HealthEffect = -25;
            kick.Effector.ExplosionRadius = 3;
            kick.Effector.ExplosionForce = 10;
            kick.Effector.WalkEffector1 = walk[0];
            kick.Effector.WalkEffector2 = walk[1];
            kick.Effector.source = player;

            JumpAbility jump = Ability<JumpAbility>("JumpAbility", 2);
            jump.HasTargetingPhase = true;
            jump.Range = 6;
            jump.JumpTime = 0.8f;
            jump.jumpDestination = Child("Jump Marker", jump.gameObject, Vector3.zero).transform;
            jump.jumpDestination.gameObject.AddComponent<MeshRenderer>();
            GameObject shockwave = Child("Jump Shockwave", jump.gameObject, Vector3.zero);
            shockwave.SetActive(false);
            jump.Effector = Sphere<JumpAbilityEffector>(shockwave, 3, true);
            shockwave.GetComponent<Collider>().enabled = false;
            jump.Effector.HealthEffect = -10;
            jump.Effector.ExplosionRadius = 4;
            jump.Effector.ExplosionForce = 8;
            jump.Effector.ProximityHealthEffect = -30;
            jump.Effector.explosionParticles = Particles("Shockwave Particles", shockwave, 0);
            jump.Effector.source = player;

            RocketBarrageAbility barrage = Ability<RocketBarrageAbility>("RocketBarrageAbility", 4);
            barrage.SpawnPointL = Child("Spawn Point L", barrage.gameObject, new Vector3(-1, 2, 0)).transform;
            barrage.SpawnPointR = Child("Spawn Point R", barrage.gameObject, new Vector3(1, 2, 0)).transform;
            barrage.NumRockets = 4;
            barrage.TimeBetweenRockets = 0.2f;
            barrage.Range = 15;
            barrage.ArmDuration = 0.5f;
            barrage.DisarmDuration = 0.5f;
            barrage.TargetLayers = 1 << EnemyLayer;
            GameObject rocket = Root("Rocket", Vector3.zero);
            barrage.RocketPrefab = Sphere<Rocket>(rocket, 0.3f, true);
            barrage.RocketPrefab.HealthEffect = -20;
            barrage.RocketPrefab.TargetLayers = 1 << EnemyLayer;
            barrage.RocketPrefab.DurationCurve = new AnimationCurve(new Keyframe(0, 0.4f), new Keyframe(20, 1.2f));
            barrage.RocketPrefab.FlySpeed = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
            barrage.RocketPrefab.StrayStrenth = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
            barrage.RocketPrefab.SpiralSpeed = new AnimationCurve(new Keyframe(0, 5), new Keyframe(1, 5));
            barrage.RocketPrefab.SpiralSpeedMod = 1;
            barrage.RocketPrefab.MaxStrayDistance = 0.5f;
            barrage.RocketPrefab.RocketGfx = Child("Rocket Gfx", rocket, Vector3.zero).transform;
            barrage.RocketPrefab.trailParticles = Particles("Trail", rocket, 20);
            barrage.RocketPrefab.explosionParticles = Particles("Explosion", rocket, 100);
        }

        private static T Ability<T>(string tag, float cooldown) where T : RoboAbility {
            GameObject go = Child(tag, player, Vector3.zero);
            go.tag = tag;
            T ability = go.AddComponent<T>();
            ability.CooldownDuration = cooldown;
            ability.EnabledOnStart = true;
            abilities.Add(ability);
            return ability;
        }

        private static void BuildActionBar(List<GameObject> roots) {
            string[] names = { "KickButton", "JumpButton", "BarrageButton" };
            string[] tags = { "KickAbility", "JumpAbility", "RocketBarrageAbility" };
            KeyCode[] hotKeys = { KeyCode.Q, KeyCode.W, KeyCode.E };
            for (int i = 0; i < 3; i++) {
                GameObject button = Root(names[i], Vector3.zero);
                ActionButtonGfx gfx = button.AddComponent<ActionButtonGfx>();
                gfx.Border = Child("Border", button, Vector3.zero).AddComponent<Image>();
                gfx.CooldownWipe = Child("Cooldown Wipe", button, Vector3.zero).AddComponent<Image>();
                gfx.Portrait = Child("Portrait", button, Vector3.zero).AddComponent<Image>();
                gfx.TimerText = Child("Timer", button, Vector3.zero).AddComponent<Text>();
                gfx.PortraitColorHovered = new Color(0.8f, 0.8f, 1);
                gfx.PortraitColorPressed = new Color(0.6f, 0.6f, 0.8f);
                gfx.BorderColorCooldown = new Color(0.3f, 0.3f, 0.3f);
                gfx.PortraitColorCooldown = new Color(0.5f, 0.5f, 0.5f);
                gfx.BorderColorTargeting = new Color(1, 0.8f, 0);
                gfx.PortraitColorTargeting = new Color(1, 1, 0.6f);
                gfx.BorderColorDisabled = new Color(0.2f, 0.2f, 0.2f);
                gfx.PortraitColorDisabled = new Color(0.2f, 0.2f, 0.2f);
                ActionButton actionButton = button.AddComponent<ActionButton>();
                actionButton.Gfx = gfx;
                actionButton.HotKey = hotKeys[i];
                actionButton.AbilityBehaviourTag = tags[i];
                ui[names[i]] = button;
                roots.Add(button);
            }
        }

        private static void BuildScene(List<GameObject> roots) {
            GameObject singletons = Root("Singletons", Vector3.zero);
            singletons.tag = "singletons";
            singletons.AddComponent<App>();
            SoundEffects soundEffects = singletons.AddComponent<SoundEffects>();
            GameObject audioSource = Root("Audio Source", Vector3.zero);
            audioSource.AddComponent<AudioSource>();
            soundEffects.audioSourcePool = Child("Audio Sources", singletons, Vector3.zero).AddComponent<AudioSourcePool>();
            soundEffects.audioSourcePool.prefabs.Add(audioSource.GetComponent<AudioSource>());
            soundEffects.audioSourcePool.preCache = 2;
            SoundEffects.SoundEffect sound = new SoundEffects.SoundEffect();
            sound.name = "slug";
            sound.clips = new[] { new AudioClip("slug", 0.3f) };
            soundEffects.sounds = new[] { sound };

            GameObject floatingText = Root("Floating Text", Vector3.zero);
            FloatingText floatingTextPrefab = floatingText.AddComponent<FloatingText>();
            floatingTextPrefab.text = floatingText.AddComponent<Text>();

            GameObject sceneObject = Root("Scene", Vector3.zero);
            scene = sceneObject.AddComponent<Scene>();
            scene.singletonsPrefab = singletons;
            scene.floatingTextPrefab = floatingTextPrefab;
            scene.scoreAnimationRate = 5;
            scene.scoreText = Child("Score", sceneObject, Vector3.zero).AddComponent<Text>();
            GameObject endScreen = Child("End Screen", sceneObject, Vector3.zero);
            scene.uiAnimation = endScreen.AddComponent<Animation>();
            scene.endScoreText = Child("End Score", endScreen, Vector3.zero).AddComponent<Text>();
            roots.Add(sceneObject);
        }
    }
}
