// Scene 4 "Game": the objects the gameplay scripts look up, for each of the 20 levels the level
// buttons offer (child n-1 of each level container belongs to level n), the two player rigs, the
// HUDs and panels, and the prefabs the scripts spawn.
using System.Collections.Generic;
using SWS;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Each level container gets one child per level in the loop below, so for 20 levels its child
    /// n-1 belongs to level n.
    /// </summary>
    const int GameLevels = 20;
    /// <summary>The player's layer: InputManager's rays skip it, the enemies' rays hit it.</summary>
    const int PlayerLayer = 8, IgnoreRaycast = 2;

    static void BuildGame()
    {
        // The root object tagged "scripts"; GamePlayScript is added to it once the buttons'
        // targets exist. The cast picks the Transform overload of Obj.
        GameObject scripts = Build.Obj("GamePlay", (Transform)null, true, "scripts");
        // Three root objects, each holding only an AudioSource and known by its name.
        foreach (string sound in new[] { "Audio Source Sniper", "headShot", "reload" }) Build.Obj(sound).Add<AudioSource>();
        // A 12 by 1 by 4 box centred half a unit down, so its top face lies at y 0, where the
        // player and spots stand.
        Parts.Box(Build.Obj("Ground").At(0, -0.5f, 0), new Vector3(12, 1, 4));

        // The prefabs the scripts spawn.
        GameObject grenade = Parts.Grenade();
        // The enemy bullet prefab, gone 0.3 seconds after it is made.
        Rigidbody enemyBullet = Parts.Shot("EnemyBullet", "bullet", 0.3f);
        // All four entries are the same prefab, so any of the four choices fires the same bullet.
        var bulletChoice = new[] { enemyBullet, enemyBullet, enemyBullet, enemyBullet };
        // A state 2 soldier with no parent, so it gets a splineMove. It becomes the prefab handed
        // to the game as Enemies, together with the spawn points.
        GameObject enemy = Engine.Prefab(Parts.Soldier("Enemy", null, 2, EnemyBehavior.Weapon.Rifle, bulletChoice, grenade));
        // The one drone prefab is shared by every level's InvokeEnemies and by the game's Drone
        // field.
        GameObject drone = Parts.Drone(enemyBullet);

        // The props the shots act on, and the level containers (child n-1 is level n's): scenery, enemies,
        // paths, spawn points, player cover and enemy vehicles.
        Parts.Box(Build.Obj("Wall", (Transform)null, true, "obstacle").At(0, 3, 32), new Vector3(40, 6, 1));
        // All position and rotation axes are frozen, so the block's rigidbody keeps its place when
        // hit.
        Parts.Box(Build.Obj("Block", (Transform)null, true, "block").At(-4, 0.5f, 12), Vector3.one).gameObject.Add<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        Parts.Box(Build.Obj("Crate", (Transform)null, true, "Container").At(6, 1, 8), new Vector3(2, 2, 2));
        // The level containers sit at the root. Each gets one inactive child per level in the loop
        // below.
        GameObject levels = Build.Obj("Levels"), levelEnemies = Build.Obj("LevelEnemies"), wayPoints = Build.Obj("WayPoints");
        GameObject spawnPoints = Build.Obj("SpawnPoints"), hidePoints = Build.Obj("HidePoints"), vehicles = Build.Obj("EnemyVehicles");

        // HUDs and panels under "Canvas" (EnemyBehavior finds HUD n's blood overlay as Canvas child n, child 1).
        GameObject canvas = Build.Obj("Canvas");
        canvas.Add<Canvas>();
        // Both HUDs must be the canvas's first two children (0 and 1), ahead of the panels, timer
        // and shot sprite, for the lookup by index to reach them.
        GameObject hud = Parts.Hud("HUD", canvas), vehicleHud = Parts.Hud("VehicleHUD", canvas);
        // All three panels start hidden.
        GameObject pause = Build.Obj("PausePanel", canvas, false), fail = Build.Obj("FailPanel", canvas, false), complete = Build.Obj("CompletePanel", canvas, false);
        Text timer = Build.Text("Timer", canvas, "00:00");
        GameObject shotSprite = Build.Image("ShotSprite", canvas).gameObject;
        // One shot-sprite animator is shared by both shooters. The "bodyShot" and "headShot"
        // triggers each play a 1.5-second state carrying a ShotsSprite behaviour.
        Animator spriteShot = Build.Animator(shotSprite, Build.State("Idle"),
            Build.State("BodyShot", "bodyShot", 1.5f, null, new StateMachineBehaviour[] { new ShotsSprite() }),
            Build.State("HeadShot", "headShot", 1.5f, null, new StateMachineBehaviour[] { new ShotsSprite() }));

        // On foot: the player with the camera rig that follows it.
        GameObject footRig = Build.Obj("FootRig", (Transform)null, false);
        GameObject player = Parts.Shooter("Player", footRig, hud, spriteShot);
        // The camera rig targets the player, so it gets a Shake object with ShakeCamera.
        GameObject camRig = Parts.CameraRig("CamRig", footRig, player);
        // A capsule centred 1 up with height 2, spanning y 0 to 2, so the player stands on the
        // ground.
        Parts.Collider<CapsuleCollider>(player, c => { c.center = new Vector3(0, 1, 0); c.height = 2; c.radius = 0.5f; });
        // Frozen rotation keeps physics from tipping the player over.
        player.Add<Rigidbody>().freezeRotation = true;
        PlayerMovement movement = player.Add<PlayerMovement>();
        // HUD child 0 is the Health image and its child 0 is the HealthBar, the image that shows
        // the player's health.
        movement.health = hud.transform.GetChild(0).GetChild(0).GetComponent<Image>();
        movement.PlayerHealth = 100; movement.runSpeed = 4; movement.walkSpeed = 2; movement.aimSpeed = 1; movement.speedMultiplier = 4;
        movement.rotateSpeed = 10; movement.turnSpeed = 10;
        AnimationHandler cover = player.Add<AnimationHandler>();
        // Three empty slots, one for each of the three cover points every level gets in its
        // HidePoints container.
        cover.hidePointsParent = hidePoints; cover.HidePoints = new List<Transform> { null, null, null }; cover.ArrowHidePointsGUI = new List<GameObject>(); cover.RotationSpeed = 5;
        player.Add<HandleAnimation>();
        // Shooter has already added the InputManager, so it is fetched rather than added.
        InputManager input = player.GetComponent<InputManager>();
        // Child 0 of the player is the AimPivot, its first child created in Shooter; Back is added
        // after it.
        Transform aimPivot = player.transform.GetChild(0), back = Build.Obj("Back", player).transform;
        // Rifle holders carry 7 models and sniper holders 6. The rifle is shown in hand and the
        // sniper on the back, so the player starts holding the rifle.
        GameObject rifleHand = Parts.Holder("RifleHand", aimPivot, 7, true), sniperHand = Parts.Holder("SniperHand", aimPivot, 6, false);
        GameObject rifleBack = Parts.Holder("RifleBack", back, 7, false), sniperBack = Parts.Holder("SniperBack", back, 6, true);
        // The weapon animator lives on the rifle-in-hand holder.
        player.GetComponent<HandleShooting>().weaponAnim = rifleHand.Add<Animator>();
        // Index 0 is the rifle and index 1 the sniper in both arrays, hand and back in step.
        input.weapons = new[] { rifleHand, sniperHand };
        input.weaponsToCarry = new[] { rifleBack, sniperBack };
        // A zoom slider from 10 to 40 starting at 20, hidden on the foot HUD.
        input.slider = Build.Slider("zoom", hud, 10, 40, 20, false);

        // In the vehicle: the intro scenery, the vehicle with its gunner and minigun, the chase camera.
        GameObject vehicleRig = Build.Obj("VehicleRig", (Transform)null, false);
        Build.Obj("Intro", vehicleRig);
        GameObject vehicle = Build.Obj("PlayerVehicle", vehicleRig, true, "VehiclePlayer");
        // The vehicle shares the player's layer 8, so InputManager's rays skip it and the enemies'
        // rays hit it.
        vehicle.layer = PlayerLayer;
        // Kinematic, so the vehicle is moved by script rather than by physics.
        vehicle.Add<Rigidbody>().isKinematic = true;
        // A 2.4 by 2.4 by 4 box centred 1.2 up, so its bottom rests at y 0.
        Parts.Box(vehicle, new Vector3(2.4f, 2.4f, 4), new Vector3(0, 1.2f, 0));
        // The vehicle's health bar uses the same Health / HealthBar path, this time on the vehicle
        // HUD.
        vehicle.Add<VehiclePlayer>().health = vehicleHud.transform.GetChild(0).GetChild(0).GetComponent<Image>();
        Build.Obj("Body", vehicle);
        GameObject damage = Build.Obj("Damage", vehicle);
        // For i 0 to 2 this makes active Dent0 to Dent2; for i 3 it makes an inactive Smoke.
        for (int i = 0; i < 4; i++) Build.Obj(i < 3 ? "Dent" + i : "Smoke", damage, i < 3);
        // The gunner is a second shooter inside the vehicle, using the vehicle HUD. Its child 0 is
        // its own AimPivot, which gets the weapon animator.
        GameObject gunner = Parts.Shooter("Gunner", vehicle, vehicleHud, spriteShot);
        gunner.GetComponent<HandleShooting>().weaponAnim = gunner.transform.GetChild(0).gameObject.Add<Animator>();
        GameObject miniGunObj = Build.Obj("MiniGun", vehicle);
        MiniGun miniGun = miniGunObj.Add<MiniGun>();
        // The shield animator goes from Off to On on "isShield". The field name is used as
        // declared.
        miniGun.ShiledAnim = Build.Animator(Build.Obj("Shield", miniGunObj), Build.State("Off"), Build.State("On", "isShield"));
        // The shield button sits on the vehicle HUD and calls the minigun's Shielded.
        miniGun.ShieldButton = Build.Button("shield", vehicleHud, miniGun.Shielded);
        // The chase camera starts 6 units behind and follows the vehicle at distance 6 and height
        // 0.
        GameObject chase = Build.Obj("ChaseCam", vehicleRig).At(0, 0, -6);
        csCameraSmoothMove smooth = chase.Add<csCameraSmoothMove>();
        smooth.Target = vehicle; smooth.Tag = "VehiclePlayer"; smooth.Distance = 6; smooth.height = 0;
        // With no target, CameraRig builds IntroCam with ShakeCameraForVehicle. The path rig,
        // Pivot, CamTrans, IntroCam is the three GetChild(0) steps below.
        GameObject vehicleCamRig = Parts.CameraRig("VehicleCamRig", chase, null);
        GameObject introCam = vehicleCamRig.transform.GetChild(0).GetChild(0).GetChild(0).gameObject;
        introCam.Add<mode2Camera>();
        // One intro state with an event at 3 that calls "cameraAnim". Unscaled time keeps it
        // running whatever the time scale, and it starts disabled.
        Animator intro = Build.Animator(introCam, Build.State("Intro", null, 0, null, null, new AnimationEvent(3, "cameraAnim")));
        intro.updateMode = AnimatorUpdateMode.UnscaledTime;
        intro.enabled = false;
        // IntroCam's child 0 is its Main Camera, so the hidden Gunsight hangs under that camera.
        Build.Obj("Gunsight", introCam.transform.GetChild(0), false);

        // The levels' own objects, after the ones the scripts look up by name or tag every frame.
        for (int n = 1; n <= GameLevels; n++)
        {
            // Level n's scenery holder, hidden like every per-level group.
            Build.Obj("Level" + n, levels, false);

            GameObject group = Build.Obj("Enemies" + n, levelEnemies, false);
            // The soldier stands at (0, 0, 20). Turning it 180 degrees about y makes it face -z,
            // toward the player near the origin.
            Parts.Soldier("Soldier" + n, group, 1, EnemyBehavior.Weapon.Sniper, bulletChoice, grenade).transform.localRotation = Quaternion.Euler(0, 180, 0);
            // The civilian stands at (8, 0, 16), off to the side of the soldier.
            Parts.Civilian("Civilian" + n, group).At(8, 0, 16);
            Parts.Spot("EnemyHidePoint" + n, group, "HidePoint", -5, 24);

            GameObject paths = Build.Obj("Paths" + n, wayPoints, false);
            Parts.Path("Path" + n + "A", paths, new Vector3(2, 0, 24), new Vector3(-5, 0, 24));
            Parts.Path("Path" + n + "B", paths, new Vector3(9, 0, 24), new Vector3(5, 0, 24));
            // The spawn point sits at (9, 0, 24), the start of path B.
            Build.Obj("SpawnPoint" + n, Build.Obj("Spawn" + n, spawnPoints)).At(9, 0, 24);

            GameObject coverPoints = Build.Obj("HidePoints" + n, hidePoints, false);
            // The player's cover points lie on the ground, level with the player, so its turn toward them stays level.
            for (int i = 0; i < 3; i++) Parts.Spot("Cover" + n + (char)('a' + i), coverPoints, "HidePoint", -4 + 4 * i, 0).At(-4 + 4 * i, 0, 0);

            GameObject vehicleGroup = Build.Obj("EnemyVehicles" + n, vehicles, false);
            // Each level's vehicle group can launch the shared drone prefab.
            vehicleGroup.Add<InvokeEnemies>().DronePrefab = drone;
            // A two-point road at z 26 from x 14 to x 4.
            PathManager road = Parts.Path("VehiclePath" + n, vehicleGroup, new Vector3(14, 0, 26), new Vector3(4, 0, 26));
            // The enemy vehicle starts hidden and drives this level's road.
            Parts.EnemyVehicle("EnemyVehicle" + n, vehicleGroup, road, enemyBullet);
            // The firing spot at x 8 lies on the road between its two points.
            Parts.Spot("FiringSpot" + n, vehicleGroup, "VehicleAI", 8, 26);
        }
        GameObject dronePoints = Build.Obj("DronePoints");
        // The waypoints are raised to y 7, the drone's own starting height.
        Parts.Spot("DroneWaypoint1", dronePoints, "DroneWaypoint", -6, 22).At(-6, 7, 22);
        Parts.Spot("DroneWaypoint2", dronePoints, "DroneWaypoint", 6, 22).At(6, 7, 22);

        // The buttons of both HUDs and the panels.
        foreach (var (h, shooter) in new[] { (hud, player), (vehicleHud, gunner) })
        {
            InputManager im = shooter.GetComponent<InputManager>();
            Build.Button("aim", h, () => im.aim(true));
            Build.Button("aimUp", h, () => im.aim(false));
            Build.Button("fire", h, () => im.isShoot(true));
            Build.Button("fireUp", h, () => im.isShoot(false));
            Build.Button("reloadGun", h, im.ReloadWeapon);
        }
        // Weapon switching and moving between covers exist only on the foot HUD.
        Build.Button("switch", hud, input.SwitchWeapon);
        Build.Button("left", hud, () => cover.ButtonAssignment("left"));
        Build.Button("right", hud, () => cover.ButtonAssignment("right"));

        // The game script is added before the panel buttons so their lambdas can capture it.
        GamePlayScript game = scripts.Add<GamePlayScript>();
        // Both HUDs get a pause button; Active picks the one on the shown HUD.
        foreach (GameObject h in new[] { hud, vehicleHud }) Build.Button("pause", h, game.LevelPause);
        Build.Button("resume", pause, game.LevelResume);
        foreach (GameObject panel in new[] { pause, fail, complete })
        {
            // Every panel gets restart and home under the same names. Only the one under the shown
            // panel is found by Active.
            Build.Button("restart", panel, () => game.Buttons("restart"));
            Build.Button("home", panel, () => game.Buttons("home"));
        }
        // Only the complete panel offers next.
        Build.Button("next", complete, () => game.Buttons("next"));
        Build.Button("trickyurl", pause, game.trickyurl);
        Build.Button("chainurl", pause, game.chainurl);
        Build.Button("santaurl", pause, game.santaurl);
        // Sensitivity runs from 0.1 to 1, starting at 0.5. The listener drops the new value and
        // calls the handler with no argument, and the slider itself is handed over below.
        Slider sensitivity = Build.Slider("sensitivity", pause, 0.1f, 1, 0.5f);
        sensitivity.onValueChanged.AddListener(v => game.sensitvityHandle());

        // Foot first, vehicle second. HUD and sensitivity rigs below are listed in the same order.
        game.players = new[] { footRig, vehicleRig };
        game.skyboxes = new[] { Build.Material("Skybox1"), Build.Material("Skybox2"), Build.Material("Skybox3") };
        game.LevelsToEnable = levels; game.EnemiesToEnable = levelEnemies; game.WayPoints = wayPoints;
        game.Enemies = enemy; game.instantiatePoint = spawnPoints;
        game.VehicleEnemies = vehicles; game.Drone = drone; game.DroneEnemyinstantiatePoint = dronePoints;
        // The hand pair comes first, then the back pair, each as rifle then sniper.
        game.playerWeapons = new[] { rifleHand, sniperHand, rifleBack, sniperBack };
        game.HUD = new[] { hud, vehicleHud };
        game.LevelPausePanel = pause; game.LevelFailPanel = fail; game.LevelCompletePanel = complete;
        game.sensitvitySlider = sensitivity;
        game.sensitvity = new[] { camRig, vehicleCamRig };
        game.GameTimerText = timer;
        game.stars = new GameObject[3];
        // Three hidden stars, Star1 to Star3, on the complete panel.
        for (int i = 0; i < 3; i++) game.stars[i] = Build.Image("Star" + (i + 1), complete, false).gameObject;
        game.cashText = Build.Text("Cash", complete);
        game.GoldText = Build.Text("Gold", complete);

        // Small behaviours with no home in the scripts' own objects.
        Build.Obj("MouseLook").Add<MouseLook>();
        // An orthographic camera 20 units above the origin.
        GameObject touchCam = Build.Obj("TouchCamera").At(0, 20, 0);
        touchCam.Add<Camera>().orthographic = true;
        touchCam.Add<TouchCamera>();
    }

    /// <summary>The builders of the gameplay scene's parts.</summary>
    static class Parts
    {
        /// <summary>
        /// The centre defaults to zero, so the box sits centred on the object.
        /// </summary>
        public static BoxCollider Box(GameObject go, Vector3 size, Vector3 center = default(Vector3), bool trigger = false)
        {
            BoxCollider box = go.Add<BoxCollider>();
            box.size = size; box.center = center; box.isTrigger = trigger;
            return box;
        }

        /// <summary>
        /// Adds the collider and runs the given setup on it before returning it.
        /// </summary>
        public static T Collider<T>(GameObject go, System.Action<T> set) where T : Collider, new()
        {
            T c = go.Add<T>();
            set(c);
            return c;
        }

        /// <summary>A small trigger on the ground (layer 2, so shots pass it), tagged for the script that waits for it.</summary>
        public static GameObject Spot(string name, GameObject parent, string tag, float x, float z)
        {
            // Spots sit 0.2 up; callers may move them afterwards with At.
            GameObject spot = Build.Obj(name, parent, true, tag).At(x, 0.2f, z);
            spot.layer = IgnoreRaycast;
            Collider<SphereCollider>(spot, s => { s.radius = 0.3f; s.isTrigger = true; });
            return spot;
        }

        public static PathManager Path(string name, GameObject parent, params Vector3[] points)
        {
            GameObject path = Build.Obj(name, parent);
            // Waypoints are named Waypoint0 onward in the given order, at local positions. The
            // PathManager is added once they exist.
            for (int i = 0; i < points.Length; i++) Build.Obj("Waypoint" + i, path).transform.localPosition = points[i];
            return path.Add<PathManager>();
        }

        /// <summary>A bullet that flies by its velocity (a trail only: the scripts' rays do the hitting), gone after a while.</summary>
        public static Rigidbody Shot(string name, string tag, float life)
        {
            // A root object, so the prefab has no parent.
            GameObject go = Build.Obj(name, (Transform)null, true, tag);
            Rigidbody body = go.Add<Rigidbody>();
            go.Add<LineRenderer>();
            go.Add<SelfDestroy>().m_time = life;
            Engine.Prefab(go);
            return body;
        }

        /// <summary>An effect (smoke, blood, a blast) with its particles, gone after a while.</summary>
        public static GameObject Effect(string name, float life)
        {
            GameObject go = Build.Obj(name);
            // Both emitter kinds are present, so the scene dump reports emitted counts for each.
            go.Add<ParticleSystem>();
            go.Add<EllipsoidParticleEmitter>();
            go.Add<SelfDestroy>().m_time = life;
            return Engine.Prefab(go);
        }

        /// <summary>The health bar over an enemy: Canvas / Health (shown while aimed at) / [bar back / fill, text].</summary>
        public static void HealthCanvas(GameObject owner)
        {
            // Layout: HealthCanvas, then a hidden Health object holding HealthBack with its
            // HealthFill child, and HealthText with its own Animator.
            GameObject canvas = Build.Obj("HealthCanvas", owner);
            canvas.Add<Canvas>();
            GameObject health = Build.Obj("Health", canvas, false);
            Build.Image("HealthFill", Build.Image("HealthBack", health).gameObject);
            Build.Text("HealthText", health, "100").gameObject.Add<Animator>();
        }

        /// <summary>An enemy soldier: state 1 takes cover where it stands, state 2 moves along the level's paths.</summary>
        public static GameObject Soldier(string name, GameObject parent, int state, EnemyBehavior.Weapon weapon, Rigidbody[] bullets, GameObject grenade)
        {
            // Every soldier is tagged EnemyBody and placed at (0, 0, 20) in its parent.
            GameObject e = Build.Obj(name, parent, true, "EnemyBody").At(0, 0, 20);
            e.Add<Rigidbody>();
            // The body capsule spans y 0 to 1.6.
            Collider<CapsuleCollider>(e, c => { c.center = new Vector3(0, 0.8f, 0); c.height = 1.6f; c.radius = 0.4f; });
            e.Add<AudioSource>();
            // A shot: the firing window opens a moment into the shooting state and closes 0.2 s later.
            var shooting = new List<AnimationEvent> { new AnimationEvent(0.1f, "PlayAnim"), new AnimationEvent(0.3f, "StopAnim") };
            // A sniper also plays "sniper" sounds at the same 0.1 as the firing window opens.
            if (weapon == EnemyBehavior.Weapon.Sniper) shooting.Add(new AnimationEvent(0.1f, "Sounds", "sniper"));
            // The triggers StartRunning, Cover, IsShooting and Dead lead to the named states, and
            // Run lasts 0.5.
            Build.Animator(e, Build.State("Idle"), Build.State("Run", "StartRunning", 0.5f),
                Build.State("Cover", "Cover", 0, null, new StateMachineBehaviour[] { new GrenadeLauncher { ExplosiveGenerator = grenade } }),
                Build.State("Shooting", "IsShooting", 0, null, new StateMachineBehaviour[] { new Laser() }, shooting.ToArray()),
                Build.State("Dead", "Dead"));
            HealthCanvas(e);
            // The head sphere of radius 0.2 at 1.8 spans y 1.6 to 2.0, just above the body
            // capsule, so head hits are told apart by tag.
            Collider<SphereCollider>(Build.Obj("Head", e, true, "EnemyHead").At(0, 1.8f, 0), s => s.radius = 0.2f);
            GameObject muzzle = Build.Obj("MuzzleFlash", e).At(0.2f, 1.4f, 0.5f);
            muzzle.Add<Animator>();
            EnemyBehavior behavior = e.Add<EnemyBehavior>();
            behavior.BulletSpawnPoint = muzzle.transform;
            Build.Obj("Flash", muzzle);
            Build.Obj("Laser", muzzle, false).Add<LineRenderer>();
            // PathName starts as two null entries.
            behavior.EnemyState = state; behavior.weapons = weapon; behavior.BulletChoice = bullets; behavior.PathName = new string[2];
            behavior.muzzleFlash = muzzle;
            if (state == 2) e.Add<splineMove>();
            return e;
        }

        public static GameObject Civilian(string name, GameObject parent)
        {
            GameObject c = Build.Obj(name, parent, true, "Humans");
            Collider<CapsuleCollider>(c, k => { k.center = new Vector3(0, 0.9f, 0); k.height = 1.8f; k.radius = 0.4f; });
            // The idle state carries Humanscare; "shock" and "die" lead to the other two states.
            Build.Animator(c, Build.State("Idle", null, 0, null, new StateMachineBehaviour[] { new Humanscare() }),
                Build.State("Scared", "shock"), Build.State("Dying", "die"));
            return c;
        }

        static Material[] BulletMaterials()
        {
            // Each call makes fresh materials, so the drone and every enemy vehicle get their own
            // array.
            return new[] { Build.Material("Red"), Build.Material("Green"), Build.Material("Blue"), Build.Material("Yellow") };
        }

        public static GameObject Drone(Rigidbody bullet)
        {
            // The drone starts at (-6, 7, 22), the position of DroneWaypoint1.
            GameObject d = Build.Obj("Drone", (Transform)null, true, "drone").At(-6, 7, 22);
            d.Add<Rigidbody>().isKinematic = true;
            Box(d, new Vector3(1, 0.5f, 1));
            HealthCanvas(d);
            Build.Obj("Rotors", d).Add<Animator>();
            DroneSys sys = d.Add<DroneSys>();
            sys.MuzzleFlash = Build.Obj("MuzzleFlash", d);
            sys.MuzzleFlash.Add<ParticleSystem>();
            sys.BulletSpawnPoint = Build.Obj("BulletSpawn", d).At(0, -0.3f, 0.6f).transform;
            sys.bullets = bullet; sys.bulletsMaterial = BulletMaterials();
            sys.Explosive = Effect("DroneBlast", 5);
            return Engine.Prefab(d);
        }

        public static void EnemyVehicle(string name, GameObject parent, PathManager road, Rigidbody bullet)
        {
            // Each enemy vehicle starts hidden and tagged, driven along its road by splineMove.
            GameObject v = Build.Obj(name, parent, false, "EnemyVehicle");
            v.Add<Rigidbody>().isKinematic = true;
            // The box is centred 0.75 up, so its bottom rests at y 0.
            Box(v, new Vector3(2, 1.5f, 4), new Vector3(0, 0.75f, 0));
            HealthCanvas(v);
            VehicleAI ai = v.Add<VehicleAI>();
            ai.wheels = new[] { Build.Obj("WheelL", v).transform, Build.Obj("WheelR", v).transform };
            GameObject turret = Build.Obj("Turret", v).At(0, 1.8f, 0);
            ai.MuzzleFlash = Build.Obj("MuzzleFlash", turret).At(0, 0, 1.2f);
            ai.MuzzleFlash.Add<ParticleSystem>();
            // The muzzle flash, 1.2 ahead of the turret, doubles as the bullet spawn point.
            ai.BulletSpawnPoint = ai.MuzzleFlash.transform;
            ai.bullets = bullet; ai.bulletsMaterial = BulletMaterials();
            ai.Explosive = Effect("VehicleBlast", 5);
            splineMove move = v.Add<splineMove>();
            move.pathContainer = road; move.speed = 4;
        }

        /// <summary>The grenade: its ring, the explosion turned on a second before it goes, and the blast left behind.</summary>
        public static GameObject Grenade()
        {
            GameObject g = Build.Obj("Grenade indicator");
            // The indicator is destroyed after 3. The explosion under it starts hidden, and the
            // blast removes itself after 4.
            g.Add<SelfDestruction>().DestroyAfter = 3;
            Build.Obj("Ring", g);
            GameObject explosion = Build.Obj("Explosion", g, false);
            explosion.Add<ParticleSystem>();
            explosion.Add<ParticleDetection>();
            GameObject blast = Build.Obj("Blast", g);
            blast.Add<AudioSource>();
            blast.Add<SelfDestroy>().m_time = 4;
            return Engine.Prefab(g);
        }

        /// <summary>The HUD of one mode: health bar, blood overlay, crosshair (normal, scope, hit marker), bullets left.</summary>
        public static GameObject Hud(string name, GameObject canvas)
        {
            // The child order is Health 0, BloodOverlay 1, Crosshair 2, Bullets 3. The scene's
            // lookups use these indices, so a new child must go after them.
            GameObject hud = Build.Obj(name, canvas, false);
            Build.Image("HealthBar", Build.Image("Health", hud).gameObject);
            // The overlay plays a 0.5-second Splatter on "BloodSplatter", then rests in Clear.
            Build.Animator(Build.Image("BloodOverlay", hud).gameObject, Build.State("Clear"), Build.State("Splatter", "BloodSplatter", 0.5f));
            GameObject crosshair = Build.Obj("Crosshair", hud);
            GameObject normal = Build.Obj("Normal", crosshair);
            for (int i = 0; i < 5; i++) Build.Image("Line" + i, normal);
            GameObject scope = Build.Image("Scope", crosshair, false).gameObject;
            Build.Image("HitMarker", crosshair).gameObject.Add<Animator>();
            // Crosshair 0 is the normal one and crosshair 1 the hidden scope.
            crosshair.Add<CrosshairManager>().crosshairs = new[] { normal, scope };
            Build.Text("Bullets", hud, "30");
            return hud;
        }

        /// <summary>A weapon holder with one model a weapon number; the scene shows the equipped one.</summary>
        public static GameObject Holder(string name, Transform parent, int count, bool active)
        {
            GameObject holder = Build.Obj(name, parent, active);
            // Hand and Back are stripped from the name, so "RifleHand" holds hidden Rifle1 to
            // Rifle7 and "SniperBack" holds Sniper1 to Sniper6.
            for (int i = 0; i < count; i++) Build.Obj(name.Replace("Hand", "").Replace("Back", "") + (i + 1), holder, false);
            return holder;
        }

        /// <summary>A shooter tagged "Player" (on foot, or the vehicle's gunner) with its input, state and gun.</summary>
        public static GameObject Shooter(string name, GameObject parent, GameObject hud, Animator spriteShot)
        {
            GameObject p = Build.Obj(name, parent, true, "Player");
            p.layer = PlayerLayer;
            // The run to the next cover is the running animation's root motion; it lasts until the roll there.
            AnimatorState running = Build.State("Running", "StartRunning");
            running.speed = 4;
            // Each of DeadS, DeadR and DeadP lasts 3 seconds and then moves to Dead, whose
            // Panelsmanager behaviour runs.
            Build.Animator(p, Build.State("Idle"), Build.State("Roll", "roll", 0.5f), running,
                Build.State("Reloading", "Reload", 1), Build.State("Switching", "Switch", 0.5f),
                Build.State("DeadS", "DeadS", 3, "Dead"), Build.State("DeadR", "DeadR", 3, "Dead"), Build.State("DeadP", "DeadP", 3, "Dead"),
                Build.State("Dead", "Dead", 0, null, new StateMachineBehaviour[] { new Panelsmanager() }));
            p.Add<AudioSource>();
            InputManager input = p.Add<InputManager>();
            // The clips carry only names.
            input.sniperClip = new AudioClip { name = "sniper" };
            input.reloadClip = new AudioClip { name = "reload" };
            p.Add<StatesManager>();
            HandleShooting shooting = p.Add<HandleShooting>();
            // AimPivot is the shooter's first child, which lets callers reach it as GetChild(0);
            // the spawn points and muzzle hang under it.
            GameObject aimPivot = Build.Obj("AimPivot", p).At(0, 1.4f, 0);
            p.Add<IkHandler>().aimPivot = aimPivot.transform;
            shooting.fireRate = 0.1f;
            shooting.bulletSpawnPoint = Build.Obj("BulletSpawn", aimPivot).At(0.3f, 0, 0.6f).transform;
            shooting.caseSpawn = Build.Obj("CaseSpawn", aimPivot).At(0.3f, 0.1f, 0.2f).transform;
            GameObject muzzle = Build.Obj("Muzzle", aimPivot);
            muzzle.Add<ParticleSystem>();
            shooting.muzzle = new[] { muzzle };
            // Three effects, each gone after 1 second: Smoke, BloodHit, Sparks in that order.
            shooting.smokePArticle = new[] { Effect("Smoke", 1), Effect("BloodHit", 1), Effect("Sparks", 1) };
            GameObject casing = Build.Obj("Casing");
            casing.Add<Rigidbody>();
            casing.Add<AudioSource>();
            // The casing prefab's pitch randomiser gets 0.2, and the casing removes itself after 1
            // second.
            casing.Add<PinchRandomizer>().m_PinchRandom = 0.2f;
            casing.Add<SelfDestroy>().m_time = 1;
            shooting.casingPrefab = Engine.Prefab(casing);
            shooting.bullet = Shot("Bullet", "Untagged", 1);
            shooting.bulletS = KillBullet();
            shooting.muzzleVelocity = 60;
            // Two bullet counters.
            shooting.curBullets = new int[2];
            GameObject hole = Build.Obj("BulletHole");
            // The hole is a thin 0.2 by 0.02 by 0.2 box tagged obstacle.
            Box(Build.Obj("BulletHoleTexture", hole, true, "obstacle"), new Vector3(0.2f, 0.02f, 0.2f));
            shooting.bulletHole = Engine.Prefab(hole);
            // HUD child 2 is the Crosshair, and child 3 below is the Bullets text.
            shooting.CrossHair = hud.transform.GetChild(2).gameObject;
            shooting.SpriteShot = spriteShot;
            // The slow-motion flash starts hidden.
            GameObject flash = Build.Obj("SlowMoFlash", p, false);
            shooting.flashSlowMotion = flash.Add<ParticleSystem>();
            shooting.BulletsText = hud.transform.GetChild(3).GetComponent<Text>();
            return p;
        }

        /// <summary>The final kill's bullet: its model, "Holder 2" and the camera that follows it until its animation ends.</summary>
        static Rigidbody KillBullet()
        {
            GameObject b = Build.Obj("KillBullet");
            Rigidbody body = b.Add<Rigidbody>();
            b.Add<LineRenderer>();
            // Direction 2 lays the capsule along z, the bullet's flight axis.
            Collider<CapsuleCollider>(b, c => { c.radius = 0.1f; c.height = 0.8f; c.direction = 2; });
            Build.Obj("BulletModel", b);
            Build.Obj("HolderView", Build.Obj("Holder 2", b));
            GameObject cam = Build.Obj("BulletCam", b).At(0.5f, 0.2f, -1);
            cam.Add<Camera>();
            // The follow state calls "stop" at 1.5 and runs on unscaled time, so it keeps its pace
            // while time is slowed.
            Build.Animator(cam, Build.State("Follow", null, 0, null, null, new AnimationEvent(1.5f, "stop"))).updateMode = AnimatorUpdateMode.UnscaledTime;
            cam.Add<camerSlowMo>();
            // The blood effect lasts 1 second.
            b.Add<bulletRotation>().blood = Effect("Blood", 1);
            Engine.Prefab(b);
            return body;
        }

        /// <summary>A camera rig: the rig yaws, its pivot pitches, the camera sits on CamTrans under the shake (the
        /// vehicle's kind when the rig has no target of its own: that one is the intro camera).</summary>
        public static GameObject CameraRig(string name, GameObject parent, GameObject target)
        {
            GameObject rig = Build.Obj(name, parent);
            FreeCameraLook look = rig.Add<FreeCameraLook>();
            if (target != null) look.target = target.transform;
            // The Pivot is 1.2 up and CamTrans sits 2 behind it; the shake object and the camera
            // tagged MainCamera hang below that.
            GameObject camTrans = Build.Obj("CamTrans", Build.Obj("Pivot", rig).At(0, 1.2f, 0)).At(0, 0, -2);
            GameObject shake = Build.Obj(target != null ? "Shake" : "IntroCam", camTrans);
            if (target != null) shake.Add<ShakeCamera>(); else shake.Add<ShakeCameraForVehicle>();
            Build.Obj("Main Camera", shake, true, "MainCamera").Add<Camera>();
            return rig;
        }
    }
}
