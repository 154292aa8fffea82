/*
 * Plays the arena example end to end through Program.Execute, using the same text commands a
 * player types, and checks the results on the level's objects, abilities and action bar. The
 * constructor starts a fresh level for each test, and the helpers read the player, enemies,
 * abilities and buttons straight from Level. Time moves on through wait commands, and the bounds
 * in each test bracket the moment something happens. Parallel runs are off because every test
 * shares the static Level and Engine state.
 */
using System.Collections.Generic;
using Arena;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game's jobs, played in the arena level through the example's own commands.
/// </summary>
public class GameTests {
    /// <summary>
    /// xUnit builds a new instance for each test, so each one starts on its own freshly started
    /// level.
    /// </summary>
    public GameTests() {
        Level.Start();
    }

    private static void Run(params string[] commands) {
        // A command that returns the usage text was not understood, so it fails the test here
        // instead of doing nothing.
        foreach (string command in commands) Assert.NotEqual(Program.Usage, Program.Execute(command));
    }

    /// <summary>
    /// The mouse command for a point on the ground: 36 pixels a unit, the origin at the screen's centre.
    /// </summary>
    private static string Mouse(float x, float z) {
        // Mouse(0, 10) gives 640 and 720, and Mouse(-2.2f, 3.6f) gives about 560.8 and 489.6.
        return "mouse " + (640 + x * 36) + " " + (360 + z * 36);
    }

    private static GameObject Enemy(int number) {
        return Level.enemies[number - 1];
    }

    private static HasHealth Health(GameObject go) {
        return go.GetComponent<HasHealth>();
    }

    private static T Ability<T>() where T : RoboAbility {
        foreach (RoboAbility ability in Level.abilities) if (ability is T) return (T)ability;
        return null;
    }

    private static ActionButtonGfx Gfx(string button) {
        return Level.ui[button].GetComponent<ActionButtonGfx>();
    }

    private static void Near(Vector3 expected, Vector3 actual) {
        // Positions count as equal within a hundredth of a unit, and the message shows both on
        // failure.
        Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual);
    }

    [Fact]
    public void ActionBar_HotkeyTriggersAndTheCooldownWipeFallsBackToReady() {
        KickAbility kick = Ability<KickAbility>();
        ActionButtonGfx gfx = Gfx("KickButton");
        Run("key Q");
        Assert.Equal(AbilityState.COOLING_DOWN, kick.State);
        Assert.Equal(gfx.PortraitColorCooldown, gfx.Portrait.color);
        Assert.Equal(gfx.BorderColorCooldown, gfx.Border.color);
        Assert.True(gfx.CooldownWipe.enabled);
        // The wipe starts near 1 and is near 0.5 after half a second, so it falls over about one
        // second; the 1.05 seconds waited in all take the kick past its cooldown.
        Assert.InRange(gfx.CooldownWipe.material.GetFloat("_Amount"), 0.95f, 1);
        Run("wait 0.5");
        Assert.InRange(gfx.CooldownWipe.material.GetFloat("_Amount"), 0.45f, 0.52f);
        Run("wait 0.55");
        Assert.Equal(AbilityState.READY, kick.State);
        Assert.Equal(gfx.PortraitColorDefault, gfx.Portrait.color);
        Assert.False(gfx.CooldownWipe.enabled);
    }

    [Fact]
    public void ActionBar_PointerLooksShowUntilLockedAndAClickCancelsTargeting() {
        JumpAbility jump = Ability<JumpAbility>();
        ActionButtonGfx gfx = Gfx("JumpButton");
        Run("enter JumpButton");
        Assert.Equal(gfx.PortraitColorHovered, gfx.Portrait.color);
        Run("press JumpButton");
        Assert.Equal(gfx.PortraitColorPressed, gfx.Portrait.color);
        Run("leave JumpButton");
        Assert.Equal(gfx.PortraitColorDefault, gfx.Portrait.color);
        Run("click JumpButton");
        Assert.Equal(AbilityState.TARGETING, jump.State);
        Assert.Equal(gfx.BorderColorTargeting, gfx.Border.color);
        Assert.True(jump.jumpDestination.gameObject.activeSelf);
        // While targeting, hovering shows the targeting colour instead of the hover one, and the W
        // hotkey does not leave targeting.
        Run("enter JumpButton", "key W");
        Assert.Equal(gfx.PortraitColorTargeting, gfx.Portrait.color);
        Assert.Equal(AbilityState.TARGETING, jump.State);
        // A second click cancels targeting and hides the marker, and hovering gives the normal
        // hover colour again.
        Run("click JumpButton");
        Assert.Equal(AbilityState.READY, jump.State);
        Assert.False(jump.jumpDestination.gameObject.activeSelf);
        Run("enter JumpButton");
        Assert.Equal(gfx.PortraitColorHovered, gfx.Portrait.color);
        // A lock that ends shows the one still set.
        gfx.ToggleTargeting(true);
        gfx.ToggleCooldown(true);
        gfx.ToggleCooldown(false);
        Assert.Equal(gfx.BorderColorTargeting, gfx.Border.color);
    }

    [Fact]
    public void ActionBar_AButtonWhoseTagFindsNoAbilityIsDisabled() {
        GameObject button = new GameObject("Lost Button");
        button.SetActive(false);
        ActionButtonGfx gfx = button.AddComponent<ActionButtonGfx>();
        gfx.Border = button.AddComponent<Image>();
        gfx.CooldownWipe = button.AddComponent<Image>();
        gfx.Portrait = button.AddComponent<Image>();
        gfx.BorderColorDisabled = Color.red;
        ActionButton actionButton = button.AddComponent<ActionButton>();
        actionButton.Gfx = gfx;
        actionButton.HotKey = KeyCode.Q;
        actionButton.AbilityBehaviourTag = "NoSuchAbility";
        // Activated only after the images, hotkey and tag are assigned.
        button.SetActive(true);
        // The level's kick button shares the Q hotkey, so this key also starts the real kick,
        // which is still cooling down at the end; clicking the disabled button changes nothing.
        Run("key Q");
        Assert.True(gfx.IsDisabled);
        Assert.Equal(Color.red, gfx.Border.color);
        actionButton.OnPointerEnter(new PointerEventData());
        Assert.Equal(gfx.PortraitColorDisabled, gfx.Portrait.color);
        actionButton.OnPointerClick(new PointerEventData());
        Assert.Equal(AbilityState.COOLING_DOWN, Ability<KickAbility>().State);
    }

    [Fact]
    public void Kick_HitboxIsLiveAfterTheDelayForTheKickAndTheWalkingHitboxesWait() {
        KickAbility kick = Ability<KickAbility>();
        GameObject walking = kick.Effector.WalkEffector1.gameObject;
        // The hitbox goes live between 0.3 and 0.4 seconds after Q, taking 25 from Enemy 1 and
        // pushing it along +z; the walking hitboxes return once it is off again, by 0.8 seconds.
        Run("key Q", "wait 0.3");
        Assert.True(Level.player.GetComponent<Animation>().isPlaying);
        Assert.False(kick.Effector.gameObject.activeSelf);
        Assert.Equal(100, Health(Enemy(1)).health);
        Run("wait 0.1");
        Assert.True(kick.Effector.gameObject.activeSelf);
        Assert.False(walking.activeSelf);
        Assert.Equal(75, Health(Enemy(1)).health);
        Assert.True(Enemy(1).GetComponent<Rigidbody>().velocity.z > 1);
        Run("wait 0.4");
        Assert.False(kick.Effector.gameObject.activeSelf);
        Assert.True(walking.activeSelf);
    }

    [Fact]
    public void Jump_MarkerClampedToRangeThenTheArcLandsAndTheShockwaveHitsHarderNearer() {
        JumpAbility jump = Ability<JumpAbility>();
        Rigidbody body = Level.player.GetComponent<Rigidbody>();
        // A mouse 10 units ahead puts the marker at 6 units; the clicked point, about 4.2 units
        // away, is within reach, so the jump goes there.
        Run("key W", Mouse(0, 10));
        Near(new Vector3(0, 0, 6), jump.jumpDestination.position);
        Run(Mouse(-2.2f, 3.6f), "click ClickMovePanel");
        // During the arc the player is locked and kinematic and is above 5 units at 0.4 seconds;
        // both are released by 0.85 seconds, with the player on the clicked point.
        Assert.True(jump.PlayerActor.locked);
        Assert.True(body.isKinematic);
        Run("wait 0.4");
        Assert.True(Level.player.transform.position.y > 5);
        Run("wait 0.45");
        Assert.False(jump.PlayerActor.locked);
        Assert.False(body.isKinematic);
        Near(new Vector3(-2.2f, 0, 3.6f), Level.player.transform.position);
        // 10 for the hit, then up to 30 more the nearer the landing: 2.5 units away and 3.1.
        Assert.Equal(71, Health(Enemy(1)).health);
        Assert.Equal(78, Health(Enemy(2)).health);
        // Enemy 3 is outside the shockwave; the effector's collider is off after landing, and the
        // effector is inactive a second later.
        Assert.Equal(100, Health(Enemy(3)).health);
        Assert.True(Enemy(1).GetComponent<Rigidbody>().velocity.magnitude > 0);
        Assert.False(jump.Effector.GetComponent<Collider>().enabled);
        Run("wait 1");
        Assert.False(jump.Effector.gameObject.activeSelf);
    }

    [Fact]
    public void RocketBarrage_ArmsThenFiresRoundRobinOverTargetsByPriority() {
        RocketBarrageAbility barrage = Ability<RocketBarrageAbility>();
        // No rocket leaves in the first 0.4 seconds; the first one is out by 0.5, on the player's
        // left.
        Run("key E", "wait 0.4");
        Assert.Null(Object.FindObjectOfType<Rocket>());
        Run("wait 0.1");
        Rocket first = Object.FindObjectOfType<Rocket>();
        Assert.True(first.transform.position.x < -0.9f);
        Assert.Same(Level.player, first.source);
        Run("wait 3");
        // Four rockets over priorities 1, 2, 3: the first target gets two.
        Assert.Equal(60, Health(Enemy(2)).health);
        Assert.Equal(80, Health(Enemy(1)).health);
        Assert.Equal(80, Health(Enemy(3)).health);
        Assert.Null(Object.FindObjectOfType<Rocket>());
        // The cooldown has begun 3.5 seconds after E and ends within one more second.
        Assert.Equal(AbilityState.COOLING_DOWN, barrage.State);
        Run("wait 1");
        Assert.Equal(AbilityState.READY, barrage.State);
    }

    [Fact]
    public void Rocket_WhoseTargetIsGoneRetargetsOrExplodesWhenNoneIsFound() {
        foreach (bool canRetarget in new[] { true, false }) {
            Level.Start();
            // At 20 health, Enemy 2 dies to its first rocket, so its second rocket needs a new
            // target. With retargeting, the other two enemies take three rockets and are left with
            // 140 between them; with no target layers, that rocket explodes and they take two,
            // leaving 160.
            Health(Enemy(2)).health = 20;
            if (!canRetarget) Ability<RocketBarrageAbility>().RocketPrefab.TargetLayers = 0;
            Run("key E", "wait 4");
            Assert.False(Enemy(2));
            Assert.Null(Object.FindObjectOfType<Rocket>());
            Assert.Equal(canRetarget ? 140 : 160, Health(Enemy(1)).health + Health(Enemy(3)).health);
        }
        // A collider with no RocketTarget is passed over for the next one.
        Level.Start();
        Health(Enemy(2)).health = 20;
        Object.Destroy(Enemy(1).GetComponent<RocketTarget>());
        Run("wait 0.02", "key E", "wait 4");
        Assert.Equal(100, Health(Enemy(1)).health);
        // With Enemy 1 passed over, Enemy 2 takes one fatal rocket and the other three reach Enemy
        // 3: 100 less 60 is 40.
        Assert.Equal(40, Health(Enemy(3)).health);
    }

    [Fact]
    public void Walking_AClickSendsThePlayerToTheMouseAndTheHitboxesPushWhatTheyTouch() {
        // At 0.2 seconds the player is between 0.7 and 0.9 along z; by 0.5 it stands on the point,
        // and its walking hitbox has taken 10 from Enemy 1.
        Run(Mouse(0, 1.5f), "click ClickMovePanel", "wait 0.2");
        Assert.InRange(Level.player.transform.position.z, 0.7f, 0.9f);
        Run("wait 0.3");
        Near(new Vector3(0, 0, 1.5f), Level.player.transform.position);
        Assert.Equal(90, Health(Enemy(1)).health);
        Assert.True(Enemy(1).GetComponent<Rigidbody>().velocity.z > 0);
    }

    [Fact]
    public void Walking_ALockedNavigatorStaysPut() {
        Level.player.GetComponent<GroundActorNavigator>().locked = true;
        Run(Mouse(3, 0), "click ClickMovePanel", "wait 0.5");
        // The locked navigator ignores the click, so the player is still at the origin.
        Near(Vector3.zero, Level.player.transform.position);
    }

    [Fact]
    public void Slug_UseKeyFiresItAndItExplodesOnTheTargetLayerHittingEveryoneInRadius() {
        Run("key Space");
        Slug slug = Object.FindObjectOfType<Slug>();
        AudioSource sound = Object.FindObjectOfType<AudioSource>();
        Assert.Same(Level.player, slug.source);
        Assert.Equal("slug", sound.clip.name);
        // Within 0.2 seconds the slug explodes on Enemy 1 for 40; the blast also reaches the
        // player but not Enemy 2.
        Run("wait 0.2");
        Assert.False(slug);
        Assert.Equal(60, Health(Enemy(1)).health);
        Assert.Equal(60, Health(Level.player).health);
        Assert.Equal(100, Health(Enemy(2)).health);
        Assert.True(Enemy(1).GetComponent<Rigidbody>().velocity.z > 0);
        // The explosion particles are detached and keep playing after the slug is destroyed, and
        // they are gone a second later.
        Assert.Null(slug.explosionParticles.transform.parent);
        Assert.True(slug.explosionParticles.isPlaying);
        Assert.True(slug.trailParticles);
        Run("wait 1");
        Assert.False(slug.explosionParticles);
    }

    [Fact]
    public void Slug_TouchingTwoTargetsInOneStepExplodesOnce() {
        // With both enemies on one spot, each still loses 40 just once, so the slug exploded a
        // single time.
        Enemy(2).transform.position = Enemy(1).transform.position;
        Run("key Space", "wait 0.2");
        Assert.Equal(60, Health(Enemy(1)).health);
        Assert.Equal(60, Health(Enemy(2)).health);
    }

    [Fact]
    public void Slug_OffTheTargetLayerGoesOffAfterItsCountdown() {
        // On layer 0, Enemy 1 is not a target, so the slug explodes on its countdown, between 1.9
        // and 2.1 seconds.
        Enemy(1).layer = 0;
        Run("key Space", "wait 1.9");
        Slug slug = Object.FindObjectOfType<Slug>();
        Assert.True(slug);
        Assert.Equal(100, Health(Enemy(1)).health);
        Run("wait 0.2");
        Assert.False(slug);
    }

    [Fact]
    public void Health_AnEffectIsAnnouncedAndZeroHealthKillsOnceThenDestroys() {
        List<string> announced = new List<string>();
        System.Action<int, HealthEffector, HasHealth> record = (change, effector, target) => announced.Add(change + " " + effector.name + " " + target.name);
        int kills = 0;
        Enemy(1).GetComponent<Killable>().onKilled += killable => kills++;
        Health(Enemy(1)).health = 25;
        // onAnyEffect is static and shared by all tests, so the handler is removed in finally even
        // if a command fails.
        HealthEffector.onAnyEffect += record;
        try {
            Run("key Q", "wait 0.4");
        } finally {
            HealthEffector.onAnyEffect -= record;
        }
        // Each entry reads change, effector name and target name; the 25 damage took Enemy 1 from
        // 25 to zero.
        Assert.Equal(new[] { "-25 Kick Hitbox Enemy 1" }, announced);
        Assert.Equal(1, kills);
        Assert.False(Enemy(1));
    }

    [Fact]
    public void Level_PlayerDamageIsScoredWithAFloatingNumberAndTheShownScoreReachesIt() {
        Run("key Q", "wait 0.4");
        // The end score and the floating number show 25 at once, while the shown score is still
        // counting up toward it.
        Assert.Equal("25", Level.scene.endScoreText.text);
        FloatingText floatingText = Object.FindObjectOfType<FloatingText>();
        Assert.Equal("25", floatingText.text.text);
        Assert.True(int.Parse(Level.scene.scoreText.text) < 25);
        Run("wait 1.5");
        Assert.Equal("25", Level.scene.scoreText.text);
        Assert.False(floatingText);
    }

    [Fact]
    public void Level_PlayerDeathHidesTheScoreAndPlaysTheEndAnimation() {
        // The 40 from the slug's blast kills a player at 40 health.
        Health(Level.player).health = 40;
        Run("key Space", "wait 0.2");
        Assert.False(Level.player);
        Assert.False(Level.scene.scoreText.enabled);
        Assert.True(Level.scene.uiAnimation.isPlaying);
    }

    [Fact]
    public void Level_RestartReloadsWithoutASecondSingletonsObjectAndReclaimsAudioSources() {
        SoundEffects soundEffects = Singleton<SoundEffects>.instance;
        Run("key Q", "wait 0.4", "key Space");
        AudioSource sound = Object.FindObjectOfType<AudioSource>();
        // The singleton stays the same live instance, the playing sound's object is deactivated,
        // and after a frame the score reads 0.
        Run("restart");
        Assert.Same(soundEffects, Singleton<SoundEffects>.instance);
        Assert.True(soundEffects);
        Assert.False(sound.gameObject.activeSelf);
        Assert.Equal(100, Health(Enemy(1)).health);
        Run("wait 0.1");
        Assert.Equal("0", Level.scene.scoreText.text);
    }

    [Theory]
    [InlineData("exit")]
    [InlineData("key Escape")]
    public void Level_ExitAndEscapeQuit(string command) {
        Run(command);
        Assert.False(Engine.isRunning);
    }

    [Fact]
    public void Arena_AnUnknownCommandOrBadArgumentGivesTheUsage() {
        // An unknown command, a non-numeric wait and an unknown button each give the usage text.
        Assert.Equal(Program.Usage, Program.Execute("dance"));
        Assert.Equal(Program.Usage, Program.Execute("wait soon"));
        Assert.Equal(Program.Usage, Program.Execute("click Nowhere"));
    }
}
