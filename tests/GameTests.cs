// The gameplay jobs played through scene 4 as the example builds it, with the example's
// commands, and the rules they rest on.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each test and disposes it afterwards, so every test ends with
/// the Errors check below.
/// </summary>
public class GameTests : System.IDisposable
{
    /// <summary>No script threw while the test played.</summary>
    public void Dispose() { Assert.Empty(Engine.Errors); }

    /// <summary>
    /// These points are 20 units down the z axis, at heights 1 and 1.8. The tests aim at them to
    /// hit Soldier1 in the body and in the head.
    /// </summary>
    static readonly Vector3 Body = new Vector3(0, 1, 20), Head = new Vector3(0, 1.8f, 20);

    /// <summary>Starts the game and opens a level with the choices a level button would make.</summary>
    static void Play(int level, int mode, int enemies = 3, bool vehicles = false, bool drones = false, float difficulty = 1, int rifle = 0, int sniper = 0, int seed = 1)
    {
        // Everything is written before "load 4" so the level finds these choices as it loads.
        Host.Start();
        PlayerPrefs.SetInt("rifle", rifle); PlayerPrefs.SetInt("sniper", sniper);
        Level_Selection.currentLevel = level; Level_Selection.currentMode = mode; Level_Selection.CurrentEnemies = enemies;
        Level_Selection.isEnemyVehicle = vehicles; Level_Selection.isEnemyDrone = drones; Level_Selection.currentDifficulty = difficulty;
        Level_Selection.currentSkybox = 1; Level_Selection.currentTime = 100;
        // A static flag outlives a test, so a shield raised in an earlier test is cleared here.
        MiniGun.isShieldAnim = false;
        // A fixed seed makes the random timings repeat from run to run. Several tests pick a seed
        // for when an enemy arrives or a grenade is thrown.
        Random.InitState(seed);
        Do("load 4", "run 0.1");
    }

    static void Do(params string[] commands)
    {
        // An answer that starts with "error" or says "not interactable" fails the test, so a tap
        // on a hidden or disabled control cannot pass unnoticed.
        foreach (string c in commands) Assert.DoesNotMatch("^error|not interactable", Host.Do(c));
    }
    /// <summary>
    /// Invariant culture always writes a dot as the decimal separator, so numbers in commands read
    /// the same on any machine.
    /// </summary>
    static string F(float v) { return v.ToString(CultureInfo.InvariantCulture); }
    static T Get<T>(string name) { return Host.Find<T>(name); }
    /// <summary>
    /// Returns false both when no object has the name and when the object or one of its parents is
    /// inactive.
    /// </summary>
    static bool Active(string name) { GameObject go = Host.Find(name); return go != null && go.activeInHierarchy; }
    /// <summary>
    /// Counts by exact name across all objects, so every clone of a prefab is included.
    /// </summary>
    static int Count(string name) { return Engine.Objects.Count(g => g.name == name); }
    static PlayerMovement Player { get { return Get<PlayerMovement>("Player"); } }
    static HandleShooting Gun { get { return Get<HandleShooting>("Player"); } }
    static EnemyBehavior Soldier { get { return Get<EnemyBehavior>("Soldier1"); } }
    /// <summary>
    /// The tests read the first crosshair line turning red as the crosshair resting on a target.
    /// </summary>
    static bool Red { get { return Get<Image>("Line0").color == Color.red; } }

    /// <summary>Turns the camera rig toward a point with look input held for one frame, as a player aims.</summary>
    static void AimAt(Vector3 p, string rigName = "CamRig")
    {
        Transform rig = Host.Find(rigName).transform;
        Vector3 d = p - rig.GetChild(0).position; // the camera sits on the pivot's forward line
        // Yaw comes from the horizontal direction, and pitch from the rise over the horizontal
        // distance. Pitch is negated because a positive turn about x tips the view down. For
        // example, a point 20 ahead and 2 up gives yaw 0 and pitch about -5.7.
        float yaw = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, pitch = -Mathf.Atan2(d.y, new Vector2(d.x, d.z).magnitude) * Mathf.Rad2Deg;
        // Each look frame turns by input times turnSpeed times sensitivity, and rate assumes
        // turnSpeed is at its default of 1.5. Dividing the wanted angle by rate therefore lands on
        // it in one frame. Tilt is mapped to -180..180 as FreeCameraLook maps it.
        float tilt = rig.GetChild(0).localEulerAngles.x, rate = 1.5f * rig.GetComponent<FreeCameraLook>().sensitvity;
        if (tilt > 180) tilt -= 360;
        // DeltaAngle takes the short way round: from 350 to 10 is 20, not -340. Mouse Y is tilt
        // minus pitch because the rig subtracts it. The axes are then zeroed and one more frame is
        // played, since a value left set would keep turning the rig.
        Do("axis Mouse X " + F(Mathf.DeltaAngle(rig.eulerAngles.y, yaw) / rate), "axis Mouse Y " + F((tilt - pitch) / rate), "run 0.02", "axis Mouse X 0", "axis Mouse Y 0", "run 0.02");
    }
    /// <summary>One aimed shot: aim, press and release fire.</summary>
    static void Shoot() { Do("tap aim", "run 0.06", "tap fire", "tap fireUp"); }
    /// <summary>Switches to the sniper and waits for its model to come into the hands.</summary>
    static void Sniper() { Do("tap switch", "run 0.6"); }
    /// <summary>Waits with the crosshair on a point of a moving target's way and fires once it turns red.</summary>
    static void ShootWhenRed(int frames)
    {
        Do("tap aim");
        // At 0.02 s a frame, 20 frames wait at most 0.4 s and 300 frames at most 6 s.
        for (int i = 0; i < frames && !Red; i++) Do("run 0.02");
        Assert.True(Red);
        Do("tap fire", "tap fireUp");
    }
    /// <summary>Plays frame by frame until done, for at most so many seconds.</summary>
    static void RunUntil(System.Func<bool> done, float seconds)
    {
        bool ok = done();
        // A condition that is already true plays nothing. Otherwise the condition is checked after
        // each 0.02 s frame, 50 to a second, so 2 seconds allows 100 frames.
        for (int i = 0; i < seconds * 50 && !ok; i++) { Do("run 0.02"); ok = done(); }
        Assert.True(ok);
    }

    /// <summary>Plays half-second spans until one in which the flash fired (or stayed dark), at most so many.</summary>
    static bool Span(ParticleSystem flash, bool fired, int tries)
    {
        for (int i = 0; i < tries; i++)
        {
            int n = flash.emitted;
            Do("run 0.5");
            // This reads as (n < emitted) == fired. With fired true, a span passes when the flash
            // emitted more; with fired false, it passes when nothing new was emitted.
            if (n < flash.emitted == fired) return true;
        }
        return false;
    }

    [Fact]
    public void LevelStartsWithTheChosenLevelRigAndWeapons()
    {
        Host.Start();
        PlayerPrefs.SetInt("rifle", 2); PlayerPrefs.SetInt("sniper", 1); PlayerPrefs.SetFloat("sensitvity", 0.8f);
        // The taps walk the menus: play, foot mode, level 1, start and play again. The level is
        // then expected to show Rifle3 and Sniper2, each one above the saved upgrades 2 and 1, and
        // to use the saved 0.8 sensitivity.
        Do("tap play", "tap modeFoot", "tap level1", "tap start", "tap play", "run 0.1");
        Assert.Equal(4, Application.loadedLevel);
        Assert.True(Active("Level1") && Active("Enemies1") && Active("Paths1") && Active("HidePoints1") && Active("Player") && Active("HUD"));
        // The enemy vehicles group is expected active in foot mode too, while EnemyVehicle1 itself
        // waits inactive.
        Assert.True(Active("EnemyVehicles1"));
        Assert.False(Active("Level2") || Active("VehicleRig") || Active("EnemyVehicle1"));
        Assert.Equal("Skybox1", RenderSettings.skybox.name);
        Assert.Equal(0.8f, Get<FreeCameraLook>("CamRig").sensitvity);
        Assert.True(Host.Find("Rifle3").activeSelf && Host.Find("Sniper2").activeSelf && !Host.Find("Rifle1").activeSelf);

        // The player goes back home and into vehicle mode. After 2 s of play the intro is expected
        // to still hold time at 0, and by 3.1 s to have handed over to the vehicle HUD, the
        // gunsight and the vehicle rig's look.
        Do("tap pause", "tap home", "run 0.1", "tap play", "tap modeVehicle", "tap level1", "tap start", "tap play", "run 2");
        Assert.True(Active("VehicleRig") && !Active("FootRig") && !Active("VehicleHUD"));
        Assert.Equal(0, Time.timeScale);
        Do("run 1.1");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Active("VehicleHUD") && Active("Gunsight") && !Active("Intro") && Get<FreeCameraLook>("VehicleCamRig").enabled);
    }

    [Fact]
    public void EnemiesSpawnOnThePathWhenNoneIsAliveAndTheClockRuns()
    {
        Play(1, 1);
        // No clone exists before the first kill.
        Assert.Null(Host.Find("Enemy(Clone)"));
        Sniper();
        AimAt(Head);
        Shoot();
        Assert.Equal(0, Soldier.Health);
        Assert.Equal(2, GamePlayScript.EnemiesRemainig);
        // The clone is expected between 5 and 5.6 s after the kill. It carries both path names and
        // moves on Path1A, the first of them.
        Do("run 5");
        Assert.Null(Host.Find("Enemy(Clone)"));
        Do("run 0.6");
        GameObject clone = Host.Find("Enemy(Clone)");
        Assert.Equal(new[] { "Path1A", "Path1B" }, clone.GetComponent<EnemyBehavior>().PathName);
        Assert.Equal("Path1A", clone.GetComponent<SWS.splineMove>().pathContainer.name);
        // The clock counts up: about 6.4 s of play (0.1 + 0.6 + 0.04 + 0.06 + 5 + 0.6) shows
        // 00:06.
        Assert.Equal("00:06", Get<Text>("Timer").text);
    }

    [Fact]
    public void AimAndShootTheRifleAndTheSniper()
    {
        Play(1, 1);
        Transform camera = Host.Find("CamTrans").transform;
        Do("run 0.5");
        // Aiming pulls the camera in from -2 to -0.86 on z within half a second. The starting view
        // already rests on Soldier1, so the crosshair is red and the soldier's health canvas
        // shows.
        Assert.Equal(-2, camera.localPosition.z, 2);
        Do("tap aim", "run 0.5");
        Assert.Equal(-0.86f, camera.localPosition.z, 2);
        Assert.True(Red && Soldier.healthCanvas.activeSelf);
        AimAt(new Vector3(-4, 0.5f, 11.5f));
        Assert.False(Red);
        Do("tap fire", "tap fireUp");
        // A shot at the block frees its constraints and sets it moving.
        Assert.Equal(RigidbodyConstraints.None, Get<Rigidbody>("Block").constraints);
        Assert.NotEqual(Vector3.zero, Get<Rigidbody>("Block").velocity);
        AimAt(new Vector3(8, 2, 31.5f));
        Do("tap fire", "run 0.5", "tap fireUp");
        // Thirty rounds, less the one at the block and five more in half a second of held fire,
        // leave 24. Each of the six shots leaves a casing and a bullet, and all six are still
        // there.
        Assert.Equal(24, Gun.curBullets[0]);
        Assert.Equal("24", Get<Text>("Bullets").text);
        Assert.Equal(6, Count("Casing(Clone)"));
        Assert.Equal(6, Count("Bullet(Clone)"));
        Assert.Equal(1, Count("BulletHole(Clone)"));
        Assert.True(Host.Find("BulletHoleTexture").transform.localScale.x > 1);

        Sniper();
        Assert.True(Active("SniperHand") && Active("RifleBack") && !Active("RifleHand"));
        // Zooming to 15 while aiming sets a field of view of 15 and shows the scope in place of
        // the sniper in hand. The single sniper round then leaves the magazine empty.
        Do("tap aim", "slide zoom 15", "run 0.5");
        Assert.True(Active("zoom") && Active("Scope") && !Active("SniperHand"));
        Assert.Equal(15, Camera.main.fieldOfView, 0);
        Do("tap fire", "tap fireUp");
        Assert.Equal(0, Gun.curBullets[1]);
        // Switching back takes the 0.6 s model change and drops the zoom.
        Do("tap switch", "run 0.6");
        Assert.True(Active("RifleHand") && !Active("zoom"));
    }

    [Fact]
    public void BodyAndHeadShotsHurtByWeaponAndKillsCountDown()
    {
        Play(1, 1);
        AimAt(Body);
        Shoot();
        // A rifle body shot takes 5 to 15 health and leaves the ShowHealth trigger pending on the
        // health text.
        Assert.InRange(100 - Soldier.Health, 5, 15);
        Assert.Equal("trigger", Get<Animator>("HealthText").parameterValues.First(p => p.Key == "ShowHealth").Value);
        Sniper();
        AimAt(Head);
        Shoot();
        // A sniper head shot kills outright. The test expects the Dead state, one fewer enemy, the
        // headshot sound, the headshot star and child 0 hidden, and the body gone 5.5 s later.
        Assert.Equal(0, Soldier.Health);
        Assert.Equal("Dead", Get<Animator>("Soldier1").currentState);
        Assert.Equal(2, GamePlayScript.EnemiesRemainig);
        Assert.True(Get<AudioSource>("headShot").isPlaying && GamePlayScript.starHeadShot == 1);
        Assert.False(Soldier.transform.GetChild(0).gameObject.activeSelf);
        Do("run 5.5");
        Assert.Null(Host.Find("Soldier1"));
    }

    [Fact]
    public void TheFinalKillGoesIntoSlowMotionAndCompletesTwoSecondsLater()
    {
        foreach (int mode in new[] { 1, 2 })
        {
            // With one enemy, the first kill is the last. In vehicle mode, 3 s of play get past
            // the intro first.
            Play(1, mode, 1);
            string rig = mode == 1 ? "CamRig" : "VehicleCamRig";
            if (mode == 2) Do("run 3");
            AimAt(Body, rig);
            Shoot();
            Do("run 0.02");
            // One frame after the kill, time runs at 0.02 of normal, the kill bullet and its
            // camera are up and the rig's look is off. After 1.5 s more, normal time is back.
            Assert.Equal(0.02f, Time.timeScale, 3);
            Assert.True(Active("KillBullet(Clone)") && Active("BulletCam") && !Get<FreeCameraLook>(rig).enabled);
            Do("run 1.5");
            Assert.Equal(1, Time.timeScale);
            Assert.False(Active("BulletCam"));
            RunUntil(() => Get<Animator>("ShotSprite").currentState == "BodyShot", 1);
            Assert.Equal("Dead", Get<Animator>("Soldier1").currentState);
            // The complete panel is expected between 1.9 and 2.1 s after the BodyShot sprite and
            // the Dead state.
            Do("run 1.9");
            Assert.False(Active("CompletePanel"));
            Do("run 0.2");
            Assert.True(Active("CompletePanel"));
        }
    }

    [Fact]
    public void LevelCompletePaysForNewStarsSavesProgressAndOffersNextAndHome()
    {
        // This one-enemy head-shot win is expected to earn all three stars. That means 3 × 200 =
        // 600 cash and 7 gold added to the saved totals, with levels 1, Completedscore 2 and star0
        // 3 saved for level 1.
        Play(1, 1, 1);
        int cash = PlayerPrefs.GetInt("cash"), gold = PlayerPrefs.GetInt("gold");
        Sniper();
        AimAt(Head);
        Shoot();
        // 4.5 s covers the slow motion and the two-second wait; the panel then freezes time.
        Do("run 4.5");
        Assert.True(Active("CompletePanel") && !Active("HUD"));
        Assert.Equal(0, Time.timeScale);
        Assert.True(new[] { "Star1", "Star2", "Star3" }.All(Active));
        Assert.Equal(new[] { "600", "7" }, new[] { "Cash", "Gold" }.Select(t => Get<Text>(t).text));
        Assert.Equal(new[] { cash + 600, gold + 7, 1, 2, 3 }, new[] { "cash", "gold", "levels", "Completedscore", "star0" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.Contains("ad video", Host.Notes);
        // Next opens scene 2 and restores normal time. Home from the pause menu loads scene 0 and
        // then scene 1, the last two notes.
        Do("tap next");
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(1, Time.timeScale);
        Do("load 4", "run 0.1", "tap pause", "tap home");
        Assert.Equal(new[] { "load 0 Start", "load 1 Menu" }, Host.Notes.Skip(Host.Notes.Count - 2));
    }

    [Fact]
    public void SoldiersAlertedByTheFirstShotCoverShootAndTheirKillFailsTheLevelFiveSecondsLater()
    {
        Play(1, 1);
        // The soldiers start unalerted, and one shot alerts them.
        Do("run 1");
        Player.PlayerHealth = 20; // one firing window kills
        Assert.False(Soldier.IsAleradyAlerted);
        AimAt(Body);
        Shoot();
        Do("tap aimUp", "run 0.1");
        Assert.True(Soldier.IsAleradyAlerted);
        Assert.Equal("Cover", Get<Animator>("Soldier1").currentState);
        // An alerted soldier takes cover, then comes out to shoot with its laser showing, and
        // within 0.12 s it is firing.
        RunUntil(() => Get<Animator>("Soldier1").currentState == "Shooting", 9);
        Assert.True(Active("Laser"));
        Do("run 0.12");
        Assert.True(Soldier.isFiringAtTheMoment);
        RunUntil(() => Player.PlayerHealth <= 0, 2);
        float died = Time.time;
        // After the kill the player is in DeadS, and the soldier goes back to cover with its laser
        // off.
        Assert.Equal("DeadS", Get<Animator>("Player").currentState);
        RunUntil(() => Get<Animator>("Soldier1").currentState == "Cover", 2);
        Assert.False(Active("Laser") || Soldier.isFiringAtTheMoment);
        // Play runs to 4.9 s after the death, measured on the clock, and then 0.2 s more. The fail
        // panel comes between 4.9 and 5.1 s and freezes time, one interstitial follows, and
        // restart opens scene 2.
        Do("run " + F(died + 4.9f - Time.time));
        Assert.False(Active("FailPanel"));
        Do("run 0.2");
        Assert.True(Active("FailPanel") && !Active("HUD"));
        Assert.Equal(0, Time.timeScale);
        Do("run 1");
        Assert.Single(Host.Notes, "ad video");
        Do("tap restart");
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void DronesGlideBetweenTheirWaypointsFaceThePlayerFireInBurstsAndExplodeWhenShot()
    {
        Play(3, 1, drones: true, sniper: 5, seed: 28); // seed 28: the drone comes 5.2 s in
        Player.PlayerHealth = 1e6f; // outlives the fire, to watch it
        RunUntil(() => Host.Find("Drone(Clone)") != null, 6);
        Transform drone = Host.Find("Drone(Clone)").transform;
        ParticleSystem flash = drone.Find("MuzzleFlash").GetComponent<ParticleSystem>();
        // The drone fires within its first half second there, and some half second within the next
        // 5 s is quiet. It faces the player to within a degree.
        Assert.True(Span(flash, true, 1) && Player.PlayerHealth < 1e6f);
        Assert.True(Span(flash, false, 10));
        Assert.True(drone.position.x > -6);
        Assert.True(Vector3.Angle(drone.forward, Host.Find("Player").transform.position - drone.position) < 1);
        foreach (int side in new[] { 1, -1, 1 }) // each arrival starts the bursts afresh: 2 s or more of fire
        {
            // With side -1 this waits for x below -5.
            RunUntil(() => drone.position.x * side > 5, 7);
            Assert.True(Enumerable.Range(0, 4).All(i => Span(flash, true, 1)));
        }
        Sniper();
        Vector3 from = drone.position;
        Do("run 0.02");
        // The aim leads the drone by five of its last 0.02 s moves, so the drone flies into the
        // crosshair, and ShootWhenRed fires once it does.
        AimAt(drone.position + (drone.position - from) * 5);
        ShootWhenRed(20);
        Assert.Null(Host.Find("Drone(Clone)"));
        // The drone's blast emits 5 particles, and the kill counts as one enemy of three.
        Assert.Equal(5, Get<EllipsoidParticleEmitter>("DroneBlast(Clone)").emitted);
        Assert.Equal(2, GamePlayScript.EnemiesRemainig);

        Play(3, 2, drones: true, seed: 28);
        RunUntil(() => Host.Find("Drone(Clone)") != null, 9);
        Do("run 1");
        // In vehicle mode the drone hurts the player vehicle within a second of arriving.
        Assert.True(Get<VehiclePlayer>("PlayerVehicle").PlayerHealth < 100);
    }

    [Fact]
    public void EnemyVehiclesDriveTheirPathStopAtAFiringSpotFireInCyclesAndExplodeWhenShot()
    {
        Play(4, 1, vehicles: true, sniper: 5, seed: 28); // the vehicle comes 5.2 s in
        Player.PlayerHealth = 1e6f;
        Do("run 5");
        // At 5.1 s the enemy vehicle is still inactive. It shows within the next second and starts
        // at x = 14.
        Assert.False(Active("EnemyVehicle4"));
        RunUntil(() => Active("EnemyVehicle4"), 1);
        Do("run 0.02");
        VehicleAI vehicle = Get<VehicleAI>("EnemyVehicle4");
        Assert.Equal(14, vehicle.transform.position.x, 1);
        RunUntil(() => vehicle.wheelsSpeed == 0, 3);
        float x = vehicle.transform.position.x;
        ParticleSystem flash = vehicle.transform.Find("Turret").Find("MuzzleFlash").GetComponent<ParticleSystem>();
        // Once its wheels stop, the vehicle fires in cycles from that spot: fire at once, a quiet
        // half second within 10 s, then fire again within 5 s, with its x unchanged.
        Assert.True(Span(flash, true, 1) && Player.PlayerHealth < 1e6f);
        Assert.True(Span(flash, false, 20));
        Assert.True(Span(flash, true, 10));
        Assert.Equal(x, vehicle.transform.position.x);
        Sniper();
        AimAt(vehicle.transform.position + new Vector3(0, 0.75f, 0));
        // Each round aims, fires, releases and pulls again, so the empty sniper reloads during the
        // 1.1 s wait. The loop stops once the destroyed vehicle compares false.
        for (int i = 0; i < 3 && vehicle; i++) Do("tap aim", "tap fire", "tap fireUp", "tap fire", "run 1.1");
        Assert.False(vehicle);
        Assert.Equal(5, Get<EllipsoidParticleEmitter>("VehicleBlast(Clone)").emitted);
        // The enemy count is expected to stay at 3 after the vehicle's kill.
        Assert.Equal(3, GamePlayScript.EnemiesRemainig);
    }

    [Fact]
    public void CoverMovesBetweenTheHidePointsAndTheHealthBarFollowsHealth()
    {
        Play(1, 1);
        // The level starts with the player hiding and the HUD up. Right leaves cover, hides the
        // HUD and turns the player to within 30 degrees of +x.
        Assert.True(Active("HUD") && AnimationHandler.isHiding && Get<Animator>("Player").GetBool("isHiding"));
        Do("tap right");
        Assert.False(Active("HUD") || AnimationHandler.isHiding);
        Do("run 0.5");
        Transform player = Host.Find("Player").transform;
        Assert.True(Vector3.Angle(player.forward, Vector3.right) < 30);
        RunUntil(() => Active("HUD"), 2);
        Assert.True(AnimationHandler.isHiding && Vector3.Angle(player.forward, Vector3.right) < 30); // the roll keeps the heading
        // The next hide point is reached at x 3.2 to 4.8. A second right there leaves the player
        // in place.
        Assert.InRange(player.position.x, 3.2f, 4.8f);
        Do("tap right", "run 1");
        Assert.True(Active("HUD"));
        Assert.InRange(player.position.x, 3.2f, 4.8f);
        Do("axis Horizontal -1", "run 0.5", "axis Horizontal 0");
        // Walking left on the horizontal axis takes the player out of cover, facing -x.
        Assert.True(player.position.x < 3 && Vector3.Angle(player.forward, Vector3.left) < 30);
        Player.PlayerHealth = 40;
        Do("run 3");
        // A health of 40 fills the bar to 0.4, with 100 as full.
        Assert.Equal(0.4f, Get<Image>("HealthBar").fillAmount, 2);
    }

    [Fact]
    public void GrenadesLandAtTheHidingPlayerExplodeAndHurtTenAHit()
    {
        Play(1, 1, seed: 14); // seed 14: an early cover rolls the one-in-five throw
        Player.PlayerHealth = 1e6f;
        AimAt(Body);
        Shoot();
        Do("tap aimUp");
        RunUntil(() => Host.Find("Grenade indicator(Clone)") != null, 8);
        Transform grenade = Host.Find("Grenade indicator(Clone)").transform;
        // The grenade indicator appears exactly at the hiding player's position, with ThrowGrenade
        // pending on the thrower.
        Assert.Equal(Host.Find("Player").transform.position, grenade.position);
        Assert.Equal("trigger", Get<Animator>("Soldier1").parameterValues.First(p => p.Key == "ThrowGrenade").Value);
        Do("run 1.9");
        // By 1.9 s the blast is detached from its parent, but the explosion is still off.
        Assert.Null(Host.Find("Blast").transform.parent);
        Assert.False(Active("Explosion"));
        Do("run 0.2");
        Player.PlayerHealth = 15;
        Do("send Explosion OnParticleCollision Player", "send Explosion OnParticleCollision Player");
        // Two particle hits take health from 15 to -5, ten each. A second later the indicator is
        // gone, the blast stays and the player is in DeadP.
        Assert.Equal(-5, Player.PlayerHealth);
        Do("run 1");
        Assert.Null(Host.Find("Grenade indicator(Clone)"));
        Assert.NotNull(Host.Find("Blast"));
        Assert.Equal("DeadP", Get<Animator>("Player").currentState);

        Play(1, 2, seed: 4); // the first cover throws
        Do("run 3");
        AimAt(Body, "VehicleCamRig");
        Shoot();
        Do("run 0.02");
        // In vehicle mode the indicator lands at (0, -0.5, 0), and one hit takes the vehicle from
        // 100 to 90.
        Assert.Equal(new Vector3(0, -0.5f, 0), Host.Find("Grenade indicator(Clone)").transform.position);
        Do("run 2.1", "send Explosion OnParticleCollision PlayerVehicle");
        Assert.Equal(90, Get<VehiclePlayer>("PlayerVehicle").PlayerHealth);
    }

    [Fact]
    public void VehicleModeShieldHealthBarFailureAndChaseCamera()
    {
        Play(4, 2, vehicles: true, seed: 28); // the vehicle comes 5.2 s after the intro
        Do("run 3");
        Transform chase = Host.Find("ChaseCam").transform, vehicle = Host.Find("PlayerVehicle").transform;
        // The chase camera sits 6 units behind the vehicle at (0, 0, -6), looking at the player
        // vehicle.
        Assert.Equal(new Vector3(0, 0, -6), chase.position);
        Assert.True(Vector3.Angle(chase.forward, vehicle.position - chase.position) < 1);
        RunUntil(() => Active("EnemyVehicle4"), 10);
        // The shield is raised before the enemy vehicle stops and fires, and it keeps health at
        // 100 through the next 2 s. Three seconds later it is down, and health and the bar fall
        // until the fail panel, followed by one interstitial.
        Do("tap shield");
        RunUntil(() => Get<VehicleAI>("EnemyVehicle4").wheelsSpeed == 0, 2);
        Do("run 2");
        Assert.True(MiniGun.isShieldAnim);
        Assert.Equal("On", Get<Animator>("Shield").currentState);
        VehiclePlayer health = Get<VehiclePlayer>("PlayerVehicle");
        Assert.Equal(100, health.PlayerHealth);
        Do("run 3");
        Assert.False(MiniGun.isShieldAnim);
        Assert.True(health.PlayerHealth < 100);
        Assert.True(health.health.fillAmount < 1);
        RunUntil(() => Active("FailPanel"), 5);
        Assert.True(health.PlayerHealth <= 0);
        Do("run 1");
        Assert.Single(Host.Notes, "ad video");
    }

    [Fact]
    public void PauseFreezesTimeAndHidesTheHudsAndSensitivityAppliesToBothRigs()
    {
        foreach (int mode in new[] { 1, 2 })
        {
            Play(1, mode);
            if (mode == 2) Do("run 3");
            // Pause shows its panel, hides both HUDs, stops time, disables both rigs' look and
            // shows an interstitial.
            Do("tap pause");
            Assert.True(Active("PausePanel") && !Active("HUD") && !Active("VehicleHUD"));
            Assert.Equal(0, Time.timeScale);
            Assert.False(Get<FreeCameraLook>("CamRig").enabled || Get<FreeCameraLook>("VehicleCamRig").enabled);
            Assert.Contains("ad video", Host.Notes);
            // The sensitivity slider sets both rigs and the saved sensitvity pref, whichever mode
            // is played.
            Do("slide sensitivity 0.8");
            Assert.Equal(new[] { 0.8f, 0.8f }, new[] { "CamRig", "VehicleCamRig" }.Select(r => Get<FreeCameraLook>(r).sensitvity));
            Assert.Equal(0.8f, PlayerPrefs.GetFloat("sensitvity"));
            // Resume brings back the mode's own HUD, normal time and that rig's look.
            Do("tap resume");
            Assert.True(Active(mode == 1 ? "HUD" : "VehicleHUD") && !Active("PausePanel"));
            Assert.Equal(1, Time.timeScale);
            Assert.True(Get<FreeCameraLook>(mode == 1 ? "CamRig" : "VehicleCamRig").enabled);
        }
    }

    [Fact]
    public void CamerasFollowAndTurnAndTheMenuModelTouchCameraAndShakeRespond()
    {
        Host.Start();
        // A 60-pixel drag on the start screen turns the menu model about y.
        Do("touch 100 100", "touch 160 100", "run 0.02", "touch");
        Assert.StartsWith("menuModel tag=Untagged pos=(0.00, 0.00, 0.00) rot=(0.00, 342.81, 0.00)", Host.Do("show menuModel"));

        Play(1, 1);
        Transform rig = Host.Find("CamRig").transform, look = Host.Find("MouseLook").transform, touch = Host.Find("TouchCamera").transform;
        Do("tap right");
        RunUntil(() => Active("HUD"), 2);
        Do("run 1");
        // After rolling to the next hide point and one more second, the rig has followed the
        // player's x.
        Assert.Equal(Host.Find("Player").transform.position.x, rig.position.x, 1);
        Do("axis Mouse X 2", "axis Mouse Y 1", "run 0.1", "axis Mouse X 0", "axis Mouse Y 0");
        // Look input for 0.1 s turns the rig to 7.5 on y and the MouseLook object to 150 on y and
        // 300 on x.
        Assert.Equal(7.5f, rig.eulerAngles.y, 1);
        Assert.Equal(150, look.localEulerAngles.y, 1);
        Assert.Equal(360 - 60, look.localEulerAngles.x, 1);

        Do("touch 100 100", "run 0.02", "touch 172 100", "run 0.02");
        // A one-finger drag of 72 pixels moves the touch camera to x = -1.
        Assert.Equal(-1, touch.position.x, 2);
        Do("touch 100 100 300 100", "run 0.02", "touch 100 100 300 300", "run 0.02");
        // Two fingers start 200 apart and end 200√2 apart at 45 degrees. That scales the size by
        // 200 / (200√2), from 5 down to about 3.54, and rolls the camera 45 degrees, read back as
        // 315.
        Assert.Equal(5 * 200 / (200 * Mathf.Sqrt(2)), Get<Camera>("TouchCamera").orthographicSize, 2);
        Assert.Equal(315, touch.localEulerAngles.z, 1);
        Do("touch");

        Transform shake = Host.Find("Shake").transform;
        AimAt(Body);
        Shoot();
        Do("run 0.1");
        // The shake runs while aiming after a shot and stops when aim is released.
        Assert.True(Get<ShakeCamera>("Shake").enabled);
        Assert.NotEqual(Vector3.zero, shake.localPosition);
        Do("tap aimUp");
        Assert.False(Get<ShakeCamera>("Shake").enabled);
    }

    [Fact]
    public void SmallBehaviours()
    {
        Play(1, 1);
        Assert.Equal("Idle", Get<Animator>("Civilian1").currentState);
        AimAt(Body);
        Shoot();
        Do("run 0.1");
        // A shot moves Civilian1 from Idle to Scared. Each casing gets a pitch from 0.8 to 1.2,
        // never left at 1, and is gone a second later.
        Assert.Equal("Scared", Get<Animator>("Civilian1").currentState);
        AudioSource casing = Get<AudioSource>("Casing(Clone)");
        Assert.InRange(casing.pitch, 0.8f, 1.2f);
        Assert.NotEqual(1, casing.pitch);
        Do("run 1");
        Assert.Null(Host.Find("Casing(Clone)"));
        Do("send Player StartReloading", "run 0.02");
        // A reload sent to the player enters Reloading. A second reload and an aim tap during it
        // change nothing, and afterwards the player is Idle.
        Assert.Equal("Reloading", Get<Animator>("Player").currentState);
        Do("run 0.5", "send Player StartReloading", "tap aim", "run 0.5");
        Assert.Equal(0, Get<InputManager>("Player").mouse2); // no aiming in the middle of a reload, nor a second one
        Assert.Equal("Idle", Get<Animator>("Player").currentState);
        Sniper();
        AimAt(Head);
        Shoot();
        Do("run 0.02");
        // A sniper head shot shows the HeadShot sprite with IsVictory set. A shot at (8, 1, 16)
        // then puts Civilian1 in Dying.
        Assert.Equal("HeadShot", Get<Animator>("ShotSprite").currentState);
        Assert.True(Get<Animator>("ShotSprite").GetBool("IsVictory"));
        Do("tap fire", "run 1");
        AimAt(new Vector3(8, 1, 16));
        Shoot();
        Assert.Equal("Dying", Get<Animator>("Civilian1").currentState);
    }

    [Theory]
    [InlineData(false, false, 0, 0, 1, 5, 15)]
    [InlineData(false, false, 3, 0, 1, 11.25, 33.75)]
    [InlineData(false, false, 6, 0, 2, 15, 45)]
    [InlineData(false, true, 0, 0, 1, 5, 15)]
    [InlineData(true, false, 0, 0, 1, 50, 75)]
    [InlineData(true, false, 0, 2, 3, 29.16, 43.75)]
    [InlineData(true, false, 0, 3, 3, 50, 75)]
    public void ShotDamageFollowsWeaponUpgradeAndDifficulty(bool sniper, bool head, int rifle, int sniperLevel, float difficulty, double min, double max)
    {
        // The expected ranges scale from the rifle's base of 5 to 15: upgrade 3 is 2.25 times
        // that, and upgrade 6 at difficulty 2 is 3 times. Head shots with the rifle expect the
        // base range, and sniper level 2 at difficulty 3 expects 7/12 of the sniper's 50 to 75.
        Play(1, 1, difficulty: difficulty, rifle: rifle, sniper: sniperLevel);
        if (sniper) Sniper();
        AimAt(head ? Head : Body);
        Shoot();
        Assert.InRange(100 - Soldier.Health, min, max);
    }

    [Theory]
    [InlineData(1, EnemyBehavior.Weapon.Sniper, 1, 5, 10)]
    [InlineData(1, EnemyBehavior.Weapon.Sniper, 2, 2.5, 5)]
    [InlineData(1, EnemyBehavior.Weapon.Rifle, 2, 0.5, 1)]
    [InlineData(2, EnemyBehavior.Weapon.Sniper, 2, 2.5, 5)]
    public void EnemyHitsHurtByWeaponAndDifficulty(int mode, EnemyBehavior.Weapon weapon, float difficulty, double min, double max)
    {
        // Soldier1 fires the sniper, and the rifle case uses the clone that comes 5.6 s after
        // Soldier1's head-shot kill. A sniper hit takes 5 to 10 at difficulty 1, half that at
        // difficulty 2, and a rifle hit takes 0.5 to 1.
        Play(1, mode, difficulty: difficulty);
        if (mode == 2) Do("run 3");
        string shooter = "Soldier1";
        if (weapon == EnemyBehavior.Weapon.Rifle)
        {
            Sniper();
            AimAt(Head);
            Shoot();
            Do("run 5.6");
            shooter = "Enemy(Clone)";
        }
        else AimAt(new Vector3(3, 1, 31.5f), mode == 1 ? "CamRig" : "VehicleCamRig");
        Shoot();
        System.Func<float> health = () => mode == 1 ? Player.PlayerHealth : Get<VehiclePlayer>("PlayerVehicle").PlayerHealth;
        // Sending PlayAnim starts the shooter's attack at once, and its hit is expected within a
        // second.
        Do("send " + shooter + " PlayAnim");
        RunUntil(() => health() < 100, 1);
        Assert.InRange(100 - health(), min, max);
    }

    [Fact]
    public void EnemyShotsKnockABlockInTheirWayLoose()
    {
        Play(1, 1);
        Rigidbody block = Get<Rigidbody>("Block");
        block.transform.position = new Vector3(0, 1.3f, 10); // between the soldier and the player
        AimAt(new Vector3(8, 2, 31.5f));
        Shoot();
        // The block stays frozen until the soldier's shot reaches it. It then comes loose and
        // moves, while the player stays at 100.
        Assert.Equal(RigidbodyConstraints.FreezeAll, block.constraints);
        Do("send Soldier1 PlayAnim");
        RunUntil(() => block.constraints == RigidbodyConstraints.None, 1);
        Assert.NotEqual(Vector3.zero, block.velocity);
        Assert.Equal(100, Player.PlayerHealth);
    }

    [Fact]
    public void FinalHeadShotStopsAMovingEnemyAndCompletesTheLevel()
    {
        Play(1, 1, 2);
        Sniper();
        AimAt(Head);
        Shoot();
        // With two enemies, one remains after the head shot. The fire tap reloads the sniper, and
        // the clone comes within 5.6 s.
        Assert.Equal(1, GamePlayScript.EnemiesRemainig);
        Do("tap fire", "run 5.6");
        // This point lies on the clone's way at head height, and ShootWhenRed fires once the
        // crosshair turns red.
        AimAt(new Vector3(0.5f, 1.8f, 24));
        ShootWhenRed(300);
        RunUntil(() => Get<Animator>("ShotSprite").currentState == "HeadShot", 3);
        Transform clone = Host.Find("Enemy(Clone)").transform;
        Vector3 at = clone.position;
        Do("run 1");
        // The killed clone stops where it was hit and lies Dead, and the complete panel follows
        // within 1.1 s.
        Assert.Equal(at, clone.position);
        Assert.Equal("Dead", clone.GetComponent<Animator>().currentState);
        Do("run 1.1");
        Assert.True(Active("CompletePanel"));
    }

    [Fact]
    public void StarsCountBodyHeadAndTimeAndPayOnlyWhenTheyBeatTheSavedOnes()
    {
        Play(3, 1);
        // Saved progress of 5 levels is past level 3, so levels and Completedscore are expected to
        // stay as saved.
        PlayerPrefs.SetInt("levels", 5);
        int cash = PlayerPrefs.GetInt("cash"), gold = PlayerPrefs.GetInt("gold"), score = PlayerPrefs.GetInt("Completedscore");
        // Each tuple holds the mode, the time limit, the stars shown, whether they pay and the
        // best star count saved. Two stars pay; one star after that pays nothing because it does
        // not beat the saved two; three stars in vehicle mode pay again. Each star pays 200 cash,
        // and 1, 2 or 3 stars pay 2, 5 or 7 gold.
        foreach (var (mode, limit, stars, paid, best) in new[] { (1, 100f, 2, true, 2), (1, 0f, 1, false, 2), (2, 100f, 3, true, 3) })
        {
            Level_Selection.currentMode = mode; Level_Selection.currentTime = limit;
            Do("load 4", "run 0.1", "send GamePlay LevelComplete");
            Assert.Equal(stars, new[] { "Star1", "Star2", "Star3" }.Count(Active));
            Assert.Equal((stars * 200).ToString(), Get<Text>("Cash").text);
            Assert.Equal((stars == 1 ? 2 : stars == 2 ? 5 : 7).ToString(), Get<Text>("Gold").text);
            if (paid) { cash += stars * 200; gold += stars == 1 ? 2 : stars == 2 ? 5 : 7; }
            Assert.Equal(new[] { cash, gold, best }, new[] { "cash", "gold", "star2" }.Select(k => PlayerPrefs.GetInt(k)));
        }
        Assert.Equal(new[] { 5, score }, new[] { "levels", "Completedscore" }.Select(k => PlayerPrefs.GetInt(k)));
    }

    [Fact]
    public void AnEmptyMagazineReloadsOnTheNextPullAndTheSniperReloadsOnFire()
    {
        Play(1, 1);
        Player.PlayerHealth = 1e6f;
        AimAt(new Vector3(8, 2, 31.5f));
        Do("tap reloadGun");
        // With a full magazine, the reload button plays no reload sound.
        Assert.False(Get<AudioSource>("reload").isPlaying);
        Do("tap aim", "tap fire");
        RunUntil(() => Gun.curBullets[0] == 0, 4);
        // Held fire empties the magazine, which stays at 0 for 0.14 s and then refills to 30
        // within 0.14 s while the player is Reloading.
        Do("run 0.14");
        Assert.Equal(0, Gun.curBullets[0]);
        RunUntil(() => Gun.curBullets[0] == 30, 0.14f);
        Do("tap fireUp");
        Assert.Equal("Reloading", Get<Animator>("Player").currentState);
        // Fire during the reload shoots nothing. Afterwards one shot and a reload tap refill the
        // magazine to 30 with the sound.
        Do("tap fire", "tap fireUp");
        Assert.Equal(30, Gun.curBullets[0]); // no shot in the middle of the reload
        Do("run 1", "tap fire", "tap fireUp", "tap reloadGun");
        Assert.Equal(30, Gun.curBullets[0]);
        Assert.True(Get<AudioSource>("reload").isPlaying);

        Sniper();
        // The sniper's one round empties it. Aim is then refused, fire reloads it to 1, and after
        // 1.1 s it aims and fires again.
        Do("tap aim", "tap fire", "tap fireUp", "run 0.02");
        Assert.True(HandleShooting.isSniperEmpty);
        Do("tap aim");
        Assert.Equal(0, Get<InputManager>("Player").mouse2);
        Do("tap fire");
        Assert.Equal(1, Gun.curBullets[1]);
        Do("run 1.1", "tap aim", "tap fire", "tap fireUp");
        Assert.Equal(0, Gun.curBullets[1]);
    }

    [Fact]
    public void TheShieldLastsFiveSecondsAndRefillsOverTen()
    {
        Play(1, 2);
        Do("run 3", "tap shield", "run 4.9");
        MiniGun gun = Get<MiniGun>("MiniGun");
        Button button = Get<Button>("shield");
        // The shield lasts between 4.9 and 5.1 s. After that the button stays off while it
        // refills, about 0.95 full at 9.7 s, and it is usable again by 10.1 s.
        Assert.True(MiniGun.isShieldAnim && button.interactable);
        Do("run 0.2");
        Assert.False(MiniGun.isShieldAnim || button.interactable);
        Do("run 9.7");
        Assert.False(button.interactable);
        Assert.InRange(button.image.fillAmount, 0.95f, 1);
        Do("run 0.4");
        Assert.True(button.interactable && !gun.isShieldTime);
        // A second tap while the shield is up turns it off early and resets disableShieldIn to 5.
        Do("tap shield", "run 1", "tap shield");
        Assert.False(MiniGun.isShieldAnim);
        Assert.Equal(5, gun.disableShieldIn);
    }
}
