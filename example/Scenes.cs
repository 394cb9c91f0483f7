/*
 * Builds the four scenes that Build registers. Each builder first calls Begin to drop the previous
 * scene's cache and prefabs. It then creates the objects and sets the references its scripts need,
 * calls Fill to give every other empty reference a placeholder, and finally reactivates the panels
 * it wants visible. Street builds what the city and Mission2New share and stores player,
 * playerCamera and car in statics that the calling builder reads afterwards. Share calls inside
 * Street come before Fill, so fields named player or mainCamera resolve to the real objects
 * instead of placeholders.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Effects;

/// <summary>
/// The scene builders, in build order. Each creates the objects that its scripts look up and
/// that the jobs touch; art is left out.
/// </summary>
public static partial class Game
{
    /// <summary>
    /// Set by Street only. BuildMission1New does not touch them, so they keep the last street
    /// scene's objects there.
    /// </summary>
    static GameObject player, playerCamera, car;

    static void Begin()
    {
        // Without clearing, a rebuilt scene would reuse placeholders from the previous scene and
        // Fill would walk that scene's prefabs.
        shared.Clear();
        prefabs.Clear();
    }

    static void BuildTitle()
    {
        Begin();
        Obj("Title", Vector3.zero).AddComponent<Title>();
        Fill();
    }

    static void BuildCity()
    {
        Begin();
        Street();

        GameObject missionManager = Obj("MissionManager", Vector3.zero);
        MissionManager missions = missionManager.AddComponent<MissionManager>();
        // Setting these before Fill matters, because Fill skips fields that are not null.
        missions.player = player;
        missions.mainCamera = playerCamera;

        GameObject points = Obj("MissionPoints", Vector3.zero);
        // The race starts sit 30 apart along z, from 30 to 120. Mission1's start is at x -1000,
        // next to its course.
        Trigger("Race1", new Vector3(0, 0, 30), 2, "Mission", points);
        Trigger("Race2", new Vector3(0, 0, 60), 2, "Mission", points);
        Trigger("Race3", new Vector3(0, 0, 90), 2, "Mission", points);
        Trigger("Race4", new Vector3(0, 0, 120), 2, "Mission", points);
        Trigger("Mission1", new Vector3(-1000, 0, 0), 2, "Mission", points);
        Trigger("Mission2", new Vector3(30, 0, 60), 2, "Mission", points);
        missions.missionPoints = points;

        // The arguments are tag prefix, waypoint count and x. Race1 gets 13 waypoints at x 1000, z
        // 20 to 260, and a finish at z 300. Race2 gets only a finish.
        missions.race1 = Course<Race1>("Race1", 13, 1000);
        missions.race2 = Course<Race2>("Race2", 0, 1300);
        missions.race3 = Course<Race3>("Race3", 12, 1100);
        missions.race4 = Course<Race4>("Race4", 13, 1200);
        missions.mission1 = Mission1Course();

        GameObject sighting = Obj("LastPlayerSighting", Vector3.zero);
        missions.lastPlayerSighting = sighting.AddComponent<DoneLastPlayerSighting>();
        missions.mission2 = Obj("Mission2Course", Vector3.zero);
        // Both the manager and Mission2 hold the same sighting component.
        missions.mission2.AddComponent<Mission2>().lastPlayerSighting = missions.lastPlayerSighting;
        missions.mission2.SetActive(false);

        GameObject rig = Obj("CameraRig", Vector3.zero);
        rig.AddComponent<Pivot>().target = player.transform;
        // The camera is a grandchild of the rig, through Pivot, at local offset (1, 1, -5).
        Obj("MainCamera", new Vector3(1, 1, -5), Obj("Pivot", Vector3.zero, rig)).AddComponent<Camera>();

        // No Box here, so the collider is centered on the object: 100 x 10 x 100 around y -4.5,
        // reaching up to y 0.5.
        Obj("Water", new Vector3(0, -4.5f, -200)).AddComponent<WaterCollide>().gameObject.AddComponent<BoxCollider>().size = new Vector3(100, 10, 100);

        GameObject light = Obj("TrafficLight", new Vector3(-10, 0, 20));
        Box(light, new Vector3(0.5f, 4, 0.5f));
        // Kinematic with no gravity, so the light stays where it is placed.
        Body(light, true).useGravity = false;
        light.AddComponent<TrafficLight>();

        GameObject bullet = Obj("Bullet", new Vector3(-30, 1, 30));
        bullet.AddComponent<SphereCollider>().radius = 0.1f;
        // Dynamic but weightless, so the bullet moves only by velocity or forces.
        Body(bullet, false).useGravity = false;
        bullet.AddComponent<Bullet>();

        GameObject garage = Obj("Garage", new Vector3(-50, 0, -50));
        // An 8 x 4 x 8 trigger box on a kinematic body.
        Box(garage, new Vector3(8, 4, 8)).isTrigger = true;
        Body(garage, true);
        garage.AddComponent<VehicleCollider>();

        GameObject explosion = Obj("Explosion", new Vector3(300, 0, 300));
        explosion.AddComponent<ParticleSystemMultiplier>().multiplier = 2;
        explosion.AddComponent<ExplosionPhysicsForce>();
        Obj("Sparks", Vector3.zero, explosion).AddComponent<ParticleSystem>();
        // One crate sits 5 units from the explosion and the other 30.
        foreach (GameObject crate in new[] { Obj("Crate", new Vector3(305, 0, 300)), Obj("FarCrate", new Vector3(330, 0, 300)) })
        {
            Box(crate, Vector3.one);
            Body(crate, false);
        }

        GameObject fire = Obj("Fire", new Vector3(300, 0, 340));
        fire.AddComponent<ExtinguishableParticleSystem>();
        Obj("Flames", Vector3.zero, fire).AddComponent<ParticleSystem>();
        GameObject fireLight = Obj("FireLight", Vector3.up, fire);
        fireLight.AddComponent<Light>();
        fireLight.AddComponent<FireLight>();
        GameObject smoke = Obj("Smoke", Vector3.zero, fire);
        smoke.AddComponent<ParticleSystem>();
        smoke.AddComponent<AudioSource>();
        // Two clips, so extinguishSounds is not left empty by Fill.
        smoke.AddComponent<SmokeParticles>().extinguishSounds = new[] { new AudioClip(), new AudioClip() };

        Fill();
        // Works only if some script has a GameObject field normalizing to "game" or
        // "playercontrols", because Panel throws otherwise. Fill created both hidden.
        Panel("gamePanel").SetActive(true);
        Panel("playerControls").SetActive(true);
    }

    static void BuildMission1New()
    {
        Begin();
        GameObject manager = Obj("Level1Manager", Vector3.zero);
        Level1Manager level = manager.AddComponent<Level1Manager>();

        GameObject yellowVan = Obj("YellowVan", new Vector3(0, 0, 75));
        yellowVan.tag = "YellowVan";
        Van(yellowVan);
        yellowVan.AddComponent<VanScript>();
        yellowVan.AddComponent<UnityStandardAssets.Utility.WaypointProgressTracker>();
        // The level gets transforms, while the van also carries the route tracker and VanScript.
        level.yellowVan = yellowVan.transform;

        GameObject playerVan = Obj("PlayerVan", Vector3.zero);
        playerVan.tag = "Vehicle";
        Van(playerVan);
        playerVan.AddComponent<VehicleScript>();
        level.player = playerVan.transform;

        Box(Obj("VanEnd", new Vector3(0, 0, 500)), new Vector3(10, 4, 2));
        // Both park areas use Trigger's layer 2. They are numbered 1 and 2, at z 500 and z -30.
        Trigger("ParkArea1", new Vector3(50, 0, 500), 4, "Untagged").AddComponent<ParkArea>().parkArea = 1;
        Trigger("ParkArea2", new Vector3(0, 0, -30), 4, "Untagged").AddComponent<ParkArea>().parkArea = 2;
        level.cameraHotel = Obj("CameraHotel", Vector3.zero);
        level.cameraHotel.AddComponent<Camera>();

        Fill();
    }

    static void BuildMission2New()
    {
        Begin();
        Street();
        player.AddComponent<EndFlag>();
        // This manager gets nothing set by hand: in Fill its player and mainCamera fields match
        // the names Street shared, and its other fields get placeholders.
        Obj("MissionManager", Vector3.zero).AddComponent<MissionManager>();

        Level2Manager level = Obj("Level2Manager", Vector3.zero).AddComponent<Level2Manager>();
        level.greyCar = car.transform;
        for (int i = 1; i <= 13; i++)
        {
            // Thirteen waypoints at x 10, every 30 units from z 30 to 390, then the flag at z 420.
            Trigger("RaceWaypoint" + i, new Vector3(10, 0, 30 * i), 2, "RaceWaypoint");
        }
        Trigger("EndFlag", new Vector3(10, 0, 420), 3, "EndFlag");

        Fill();
        // Only the controls panel is shown here, and gamePanel stays hidden.
        Panel("playerControls").SetActive(true);
    }

    /// <summary>
    /// What the city and Mission2New share: the player, the cameras, the health bar, a car and a
    /// truck, and the GameManager with its police.
    /// </summary>
    static void Street()
    {
        player = Obj("Player", Vector3.zero);
        player.tag = "Player";
        Box(player, new Vector3(1, 2, 1));
        Body(player, false);
        player.AddComponent<Animator>();
        player.AddComponent<DonePlayerHealth>();
        ThirdPersonShooter shooter = player.AddComponent<ThirdPersonShooter>();
        // Start and stop points share height 1.5 and lie 999 units apart straight ahead, so the
        // aim ray runs along the player's forward.
        shooter.aimStartPoint = Obj("AimStart", new Vector3(0, 1.5f, 1), player).transform;
        shooter.aimStopPoint = Obj("AimStop", new Vector3(0, 1.5f, 1000), player).transform;
        shooter.bulletSpawnPoint = Obj("BulletSpawn", new Vector3(0, 1.5f, 0.9f), player).transform;
        shooter.cartridgeSpawnPoint = Obj("CartridgeSpawn", new Vector3(0.2f, 1.5f, 0.5f), player).transform;
        shooter.rifle = Obj("Rifle", Vector3.zero, player);
        shooter.rifle.SetActive(false);
        shooter.cameraPoint = Obj("CameraPoint", new Vector3(0, 1.6f, 0), player);
        shooter.aimOnColor = new Color32(255, 0, 0, 255);
        shooter.aimOffColor = new Color32(255, 255, 255, 255);
        shooter.aimAccurancy = 0.3f;
        shooter.aimDistance = 200;
        // All layers but 2, so aim rays pass through the trigger spheres.
        shooter.aimHitLayerMask = ~(1 << 2);
        shooter.aimLayerMask = ~(1 << 2);
        shooter.aimHitPoint = Obj("AimHitPoint", Vector3.zero);
        shooter.aimHitPoint.AddComponent<SpriteRenderer>();
        // Only layer 8, the layer the police and soldiers use.
        shooter.aimHitPoint.AddComponent<AimHitPoint>().aimHitLayerMask = 1 << 8;
        // Registers the player under "player", which Fill's Part matches for fields of that name.
        Share("player", player);

        playerCamera = Obj("PlayerCamera", Vector3.zero);
        playerCamera.AddComponent<Camera>();
        playerCamera.AddComponent<SmoothFollowCSharp>().playerTarget = shooter.cameraPoint.transform;
        Share("mainCamera", playerCamera);
        GameObject vehicleCamera = Obj("VehicleCamera", Vector3.zero);
        vehicleCamera.AddComponent<Camera>();
        vehicleCamera.AddComponent<RCCCarCamera>();
        // Starts inactive; GameManager receives both cameras.
        vehicleCamera.SetActive(false);

        GameObject miniMap = Obj("MiniMap", Vector3.zero);
        miniMap.AddComponent<Camera>();
        miniMap.AddComponent<MiniMap>().target = player;
        GameObject laser = Obj("LaserSight", Vector3.zero);
        laser.AddComponent<LineRenderer>();
        laser.AddComponent<LaserSight>();

        HealthBar health = Obj("HealthBar", Vector3.zero).AddComponent<HealthBar>();
        health.maxHealth = 100;
        health.player = player;
        health.healthTransform = Obj("HealthFill", new Vector3(200, 30, 0)).AddComponent<RectTransform>();
        health.visualHealth = health.healthTransform.gameObject.AddComponent<Image>();

        // The car's box is 2 x 1.5 x 4 with an enter sphere of radius 3.
        car = Vehicle("Car", new Vector3(10, 0, 0), new Vector3(2, 1.5f, 4), 3);
        car.GetComponent<VehicleScript>().isCar = true;
        Vehicle("Truck", new Vector3(-20, 0, 0), new Vector3(3, 3, 8), 4).GetComponent<VehicleScript>().isTruck = true;

        GameObject gameManager = Obj("GameManager", Vector3.zero);
        GameManager manager = gameManager.AddComponent<GameManager>();
        manager.player = player;
        manager.playerCamera = playerCamera;
        manager.vehicleCamera = vehicleCamera;
        manager.characterSpawn = new[] { Obj("Spawn1", new Vector3(60, 0, 60)).transform, Obj("Spawn2", new Vector3(70, 0, 60)).transform, Obj("Spawn3", new Vector3(80, 0, 60)).transform };
        manager.policePrefab = Police(new[] { Obj("PatrolA", new Vector3(60, 0, 80)).transform, Obj("PatrolB", new Vector3(80, 0, 80)).transform });
    }

    static GameObject Vehicle(string name, Vector3 position, Vector3 size, float reach)
    {
        GameObject vehicle = Obj(name, position);
        vehicle.tag = "Vehicle";
        vehicle.AddComponent<VehicleScript>();
        // Disabled from the start; GameManager calls KillOrStartEngine to start and kill the
        // engine.
        vehicle.AddComponent<RCCCarControllerV2>().enabled = false;
        Body(vehicle, false);
        Box(vehicle, size);
        Trigger("EnterTrigger", Vector3.zero, reach, "Untagged", vehicle);
        // The door point sits 1 unit outside the enter sphere: for the car, reach 3 gives local x
        // -4.
        Obj("DoorSpawn", new Vector3(-reach - 1, 0, 0), vehicle);
        return vehicle;
    }

    static void Van(GameObject van)
    {
        Body(van, false);
        Box(van, new Vector3(2, 2, 5));
    }

    static GameObject Police(Transform[] patrol)
    {
        GameObject police = Obj("Police", Vector3.zero);
        police.tag = "Enemy";
        // Layer 8 is the one the aim hit mask accepts.
        police.layer = 8;
        police.AddComponent<NavMeshAgent>();
        Soldier(police);
        SphereCollider sight = police.AddComponent<SphereCollider>();
        sight.isTrigger = true;
        // A radius-15 trigger for sight, separate from the solid 0.6 x 2 x 0.6 box that Soldier
        // adds.
        sight.radius = 15;
        PublicCharacter character = police.AddComponent<PublicCharacter>();
        character.enemySoldier = true;
        character.points = patrol;
        character.bulletSpawnPoint = Obj("GunPoint", new Vector3(0, 1.5f, 0.5f), police).transform;
        character.cartridgeSpawnPoint = Obj("CartridgePoint", new Vector3(0.2f, 1.5f, 0.3f), police).transform;
        character.weapon = Obj("Weapon", new Vector3(0.3f, 1, 0.3f), police);
        Body(character.weapon, true);
        // A kinematic weapon with its collider off.
        character.weapon.AddComponent<BoxCollider>().enabled = false;

        // Created at the world origin with no parent and turned into a prefab for the officer to
        // drop.
        GameObject money = Trigger("Money", Vector3.zero, 0.5f, "Untagged");
        money.AddComponent<MoneyScript>();
        character.moneyPrefab = Prefab(money);
        // Registering it makes Fill walk its children, GunPoint and Weapon among them.
        return Prefab(police);
    }

    static void Soldier(GameObject soldier)
    {
        soldier.AddComponent<Animator>();
        soldier.AddComponent<DoneEnemyHealth>();
        Box(soldier, new Vector3(0.6f, 2, 0.6f));
        Body(soldier, true);
        Obj("HitPoint", new Vector3(0, 1.5f, 0), soldier);
    }

    static GameObject Course<T>(string race, int waypoints, float x) where T : MonoBehaviour
    {
        GameObject course = Obj(race + "Course", Vector3.zero);
        course.AddComponent<T>();
        for (int i = 1; i <= waypoints; i++)
        {
            // Waypoints are tagged by race, such as "Race1Waypoint", and spaced 20 apart.
            Trigger(race + "Waypoint" + i, new Vector3(x, 0, 20 * i), 2, race + "Waypoint", course);
        }
        Trigger(race + "Finish", new Vector3(x, 0, 300), 2, "Untagged", course);
        course.SetActive(false);
        return course;
    }

    static GameObject Mission1Course()
    {
        GameObject course = Obj("Mission1Course", Vector3.zero);
        Mission1 mission = course.AddComponent<Mission1>();

        GameObject van = Obj("YellowVan", new Vector3(-1000, 0, 75), course);
        van.tag = "YellowVan";
        Van(van);
        van.AddComponent<VanScript>();
        van.AddComponent<UnityStandardAssets.Utility.WaypointProgressTracker>();
        mission.yellowVan = van.transform;

        GameObject[] waypoints = new GameObject[4];
        // Names and wayPoint values are 1, 2, 3 and 10, at z 300, 400, 500 and 600.
        int[] numbers = { 1, 2, 3, 10 };
        for (int i = 0; i < 4; i++)
        {
            waypoints[i] = Trigger("Mission1Waypoint" + numbers[i], new Vector3(-1000, 0, 100 * i + 300), 5, "Untagged", course);
            Mission1Waypoints waypoint = waypoints[i].AddComponent<Mission1Waypoints>();
            waypoint.wayPoint = numbers[i];
            waypoint.yellowVan = van;
        }
        // Only waypoints 1 and 10 are active at first.
        waypoints[1].SetActive(false);
        waypoints[2].SetActive(false);
        mission.waypoint1 = waypoints[0];
        mission.waypoint2 = waypoints[1];
        mission.waypoint3 = waypoints[2];

        GameObject[] soldiers = new GameObject[4];
        // Four soldiers spread 20 units across x -1000, all at z 420.
        float[] xs = { -1010, -1005, -995, -990 };
        for (int i = 0; i < 4; i++)
        {
            soldiers[i] = Obj("Soldier" + (i + 1), new Vector3(xs[i], 0, 420), course);
            soldiers[i].tag = "Enemy";
            soldiers[i].layer = 8;
            Soldier(soldiers[i]);
        }
        mission.soldier1 = soldiers[0];
        mission.soldier2 = soldiers[1];
        mission.soldier3 = soldiers[2];
        mission.soldier4 = soldiers[3];

        // The whole course stays inactive until the mission turns it on.
        course.SetActive(false);
        return course;
    }
}
