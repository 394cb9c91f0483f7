/*
 * Each test launches a scene from a clean state through Play, drives it with the same text
 * commands the game reads, and checks texts, tags, positions, saved PlayerPrefs values and static
 * counters. A test that calls Launch more than once starts each part from a fresh scene with
 * zeroed statics, so counters like AdmobAd.interstitialRequests count per launch. Launch also
 * asserts that no exception was logged so far, so a failure in an earlier part stops the test at
 * the next launch. Drop, at the end, builds money pickups by hand to test pickup rules.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : Play
{
    [Fact]
    public void TitleFirstRunGivesHundredCoinsOnLowGraphics()
    {
        Launch(0);
        // The short wait lets the title scene run a few updates before its coin text and saved
        // values are read.
        Do("wait 0.02");
        Assert.Equal("100", Text("moneyText"));
        Assert.Equal(100, PlayerPrefs.GetInt("Money"));
        Assert.Equal(0, PlayerPrefs.GetInt("GraphicLevel"));
        Assert.False(Get<Button>("graphicLow").interactable);
        Assert.True(Get<Button>("graphicHigh").interactable);
    }

    [Fact]
    public void EscapeQuitAndRetryLoadTheirLevels()
    {
        Launch(1);
        Do("wait 0.1", "key escape");
        // Escape from the city must land on the title scene, level 0.
        Assert.Equal(0, Application.loadedLevel);

        Launch(1);
        Do("wait 0.1", "tap GameManager.Quit", "wait 0.02");
        Assert.Equal("Title", Application.loadedLevelName);
        // Quitting is the only step here that requests an interstitial ad, so the count after this
        // launch is exactly one.
        Assert.Equal(1, AdmobAd.interstitialRequests);

        Launch(1);
        // The player is moved away from the origin first, so the later check shows that Retry put
        // the player back at zero.
        Do("wait 0.1", "move Player 5 0 5", "tap GameManager.Retry", "wait 0.02");
        Assert.Equal("City", Application.loadedLevelName);
        Near(Vector3.zero, Obj("Player").transform.position);
    }

    [Fact]
    public void PoliceSpawnInTurnUpToFifteenEachLoad()
    {
        Launch(1);
        Do("wait 3.1");
        // Each clone's x is rounded to the nearest ten so small spawn offsets don't matter; for
        // example 61.3 / 10 = 6.13, rounds to 6, giving 60.
        float[] xs = Host.SceneObjects().Where(go => go.name == "Police(Clone)").Select(go => (float)Math.Round(go.transform.position.x / 10) * 10).ToArray();
        // After 3.1 seconds four police exist, and their order shows the spawn points cycling 60,
        // 70, 80 and back to 60.
        Assert.Equal(new[] { 60f, 70f, 80f, 60f }, xs);

        Do("wait 14");
        // After 14 more seconds the count stops at fifteen.
        Assert.Equal(15, Count("Police(Clone)"));
        Do("tap GameManager.Retry", "wait 3.1");
        // After Retry the same 3.1 seconds again gives four, so the limit of fifteen counts per
        // load.
        Assert.Equal(4, Count("Police(Clone)"));
    }

    [Fact]
    public void EnteringSetsTheCarAndTruckCameraFigures()
    {
        Launch(1);
        Do("wait 0.1");
        EnterCar();
        RCCCarCamera camera = Get<RCCCarCamera>("VehicleCamera");
        // EnterCar walks the player to (8, 0, 0) beside the car, and these are the vehicle
        // camera's figures for the car.
        Assert.Equal(new[] { 6.8f, 2.5f, 1.2f }, new[] { camera.distance, camera.height, camera.heightOffset });

        // Walking to x = -17 reaches the truck, which must give larger camera figures than the
        // car.
        Do("tap GameManager.ExitVehicle", "move Player -17 0 0", "wait 0.06", "tap GameManager.EnterVehicle", "wait 0.06");
        Assert.Equal(new[] { 10f, 6f, 3f }, new[] { camera.distance, camera.height, camera.heightOffset });
    }

    [Fact]
    public void FollowViewsCycleOnFootAndInTheCar()
    {
        Launch(1);
        SmoothFollowCSharp follow = Get<SmoothFollowCSharp>("PlayerCamera");
        Do("wait 0.06");
        // On foot the follow camera starts in its first view with these three figures.
        Assert.Equal(new[] { 3f, 0.3f, 6f }, new[] { follow.distance, follow.height, follow.heightOffset });
        Do("tap SmoothFollowCSharp.CameraPositionChange", "wait 0.02");
        Assert.Equal(new[] { 2f, 25f }, new[] { follow.distance, follow.height });
        Do("tap SmoothFollowCSharp.CameraPositionChange", "wait 0.02");
        Assert.Equal(new[] { 2f, 40f }, new[] { follow.distance, follow.height });
        Do("tap SmoothFollowCSharp.CameraPositionChange", "wait 0.02");
        // The third tap wraps back to view 1, so the cycle has three views.
        Assert.Equal(1, follow.cameraPosition);

        EnterCar();
        // The follow camera is set active by hand so that its in-car figures can be read while the
        // player drives.
        Obj("PlayerCamera").SetActive(true);
        Do("wait 0.02");
        Assert.Equal(new[] { 6f, 2.5f, 2f }, new[] { follow.distance, follow.height, follow.heightOffset });
    }

    [Fact]
    public void GarageMarksTheVehicleAndCollectsMoney()
    {
        Launch(1);
        // Driving the car to (-50, 0, -50) reaches the garage, which tags the car Player and
        // stores it as GameManager.vehicle.
        Do("wait 0.1", "move Car -50 0 -50", "wait 0.06");
        Assert.Equal("Player", Obj("Car").tag);
        Assert.Same(Obj("Car"), GameManager.vehicle);

        // A money clone dropped in the garage is collected, and the test accepts any total from 10
        // to 199.
        Drop("Money(Clone)", new Vector3(-50, 0, -50));
        Do("wait 0.06");
        Assert.Equal(0, Count("Money(Clone)"));
        Assert.InRange(PlayerPrefs.GetInt("Money"), 10, 199);

        // Leaving the garage sets the tag back to Vehicle and clears the stored vehicle.
        Do("move Car 10 0 0", "wait 0.06");
        Assert.Equal("Vehicle", Obj("Car").tag);
        Assert.Null(GameManager.vehicle);

        // The player walks through the garage and back before boarding.
        Do("move Player -50 0 -50", "wait 0.06", "move Player 0 0 0", "wait 0.06");
        Assert.Equal("Player", Obj("Player").tag);
        EnterCar();
        // The truck enters and leaves the garage along with the car, and afterwards exiting the
        // car must still leave it tagged Vehicle.
        Do("move Truck -50 0 -50", "move Car -50 0 -45", "wait 0.06", "move Truck -20 0 0", "move Car 10 0 0", "wait 0.06");
        Do("tap GameManager.ExitVehicle", "wait 0.06");
        Assert.Equal("Vehicle", Obj("Car").tag);
        // The car ends at x = 10 and the player steps out at x = 6, four units before it.
        Near(new Vector3(6, 0, 0), Obj("Player").transform.position);
    }

    [Fact]
    public void MoneyIsPickedUpOnlyFromClones()
    {
        Launch(1);
        // Only the name differs: "Money" must stay uncollected while "Money(Clone)" is picked up.
        Drop("Money", new Vector3(0, 0, 5));
        Drop("Money(Clone)", new Vector3(0, 0, 10));
        Do("wait 0.1", "move Player 0 0 5", "wait 0.06");
        Assert.Equal(1, Count("Money"));
        Assert.Equal(0, PlayerPrefs.GetInt("Money"));

        // The value is read before pickup, since the clone no longer exists afterwards.
        int value = Get<MoneyScript>("Money(Clone)").moneyValue;
        Do("move Player 0 0 10", "wait 0.06");
        Assert.Equal(0, Count("Money(Clone)"));
        Assert.Equal(value, PlayerPrefs.GetInt("Money"));
    }

    [Fact]
    public void StartingAMissionInTheCarLeavesTheCar()
    {
        Launch(1);
        Do("wait 0.1");
        EnterCar();
        // Point (30, 0, 57) is a mission trigger, and arriving there by car still opens the start
        // dialog.
        Do("move Car 30 0 57", "wait 0.06");
        Assert.Equal("Start Mission?", Text("missionHeader"));

        Do("tap MissionManager.MissionStart", "wait 0.06");
        Assert.False(GameManager.inVehicle);
        // Starting the mission takes the player out of the car and places them at x = 26, four
        // units short of the car.
        Near(new Vector3(26, 0, 57), Obj("Player").transform.position);
        Assert.Equal("Cops Most Wanted", Text("missionHeader"));
    }

    [Fact]
    public void RaceWithMissedWaypointsFailsAndResetRearmsThem()
    {
        Launch(1);
        Select(0, 119);
        EnterCar();
        // At x = 1200 the car goes to z = 20, then 40, then jumps to 300, missing the waypoints
        // between, with 0.06 seconds at each point.
        Drive(1200, 20, 40, 300);
        Assert.Equal("Failed Race", Text("missionCompleteHeader"));
        Assert.Equal("Did not get all waypoints!", Text("missionCompleteText"));
        Assert.Equal("Time: --:--", Text("endTime"));
        // A failed race leaves the best time at 10000.
        Assert.Equal(10000f, PlayerPrefs.GetFloat("Race4Best"));

        // Closing the result hides the course, rearms its waypoint and finish objects, and shows
        // the map points and vehicle controls again.
        Do("tap MissionManager.MissionFinished", "wait 0.06");
        Assert.False(Shown("Race4Course"));
        Assert.True(Obj("Race4Waypoint1").activeSelf);
        Assert.True(Obj("Race4Finish").activeSelf);
        Assert.True(Shown("MissionPoints"));
        Assert.True(Shown("vehicleControlsPanel"));
        Assert.Equal(1, AdmobAd.interstitialRequests);
    }

    [Fact]
    public void RaceCountdownRunsOut()
    {
        Launch(1);
        Select(0, 89);
        // Waiting 10.2 seconds with no driving lets the countdown reach zero.
        Do("wait 10.2");
        Assert.Equal("00:00", Text("time"));
        Assert.Equal(Color.red, Get<Text>("time").color);
        Assert.Equal("Time Up. To Slow!", Text("missionCompleteHeader"));
        Assert.True(Shown("missionFinishPanel"));
        // When time is up the game runs at half speed rather than stopping.
        Assert.Equal(0.5f, Time.timeScale);
    }

    [Fact]
    public void RaceBestTimesAreKeptWhenLowerAndASecondPlayStartsClean()
    {
        Launch(1);
        // A preset best of 0.5 seconds is faster than any real run, so finishing must keep it.
        PlayerPrefs.SetFloat("Race1Best", 0.5f);
        Select(0, 29);
        EnterCar();
        // Every20(13) gives z = 20, 40, …, 260, one point per waypoint, and z = 300 is the finish.
        Drive(1000, Every20(13));
        Drive(1000, 300);
        Assert.Equal("Finished", Text("missionCompleteHeader"));
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("Race1Best"));

        // The race is restarted at its trigger, (0, 0, 29), without reloading the scene.
        Do("tap MissionManager.MissionFinished", "move Car 0 0 29", "wait 0.06", "tap MissionManager.MissionStart", "wait 0.06");
        Assert.InRange(Get<Race1>("Race1Course").raceTime, 0f, 0.1f);
        // Driving straight to the finish now fails, which shows the waypoints were rearmed for the
        // second run.
        Drive(1000, 300);
        Assert.Equal("Failed Race", Text("missionCompleteHeader"));

        Launch(1);
        PlayerPrefs.SetFloat("Race2Best", 1f);
        Select(0, 59);
        EnterCar();
        // The two-second wait makes this run slower than the stored best of one second, so "Best:
        // 00:01" shows the old value kept.
        Do("wait 2");
        Drive(1300, 300);
        Assert.Equal("Best: 00:01", Text("endBestTime"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("Race2Best"));

        Do("tap MissionManager.MissionFinished", "move Car 0 0 59", "wait 0.06", "tap MissionManager.MissionStart", "wait 0.06");
        Drive(1300, 300);
        Assert.True(Shown("missionFinishPanel"));

        // The race is reopened through the title's Play button, not through Launch, so statics are
        // not reset, and it must still start with no result panel showing.
        Do("key escape", "wait 0.06", "tap Title.Play", "wait 0.06");
        Select(0, 59);
        Assert.True(Get<Race2>("Race2Course").missionStarted);
        Assert.False(Shown("missionFinishPanel"));
    }

    [Fact]
    public void FollowingTooCloseOrTooFarFailsWithItsReason()
    {
        Launch(1);
        Select(-1000, -1);
        // Here the player stands at z = 30 or z = -30, which turns the slider red but keeps the
        // mission running; at z = 60 the mission fails for being too close.
        Do("move Player -1000 0 30", "wait 0.06");
        Assert.Equal(Color.red, Get<Image>("slider").color);
        Do("move Player -1000 0 -30", "wait 0.06");
        Assert.Equal(Color.red, Get<Image>("slider").color);
        Assert.Equal("Follow the Van", Text("missionText"));
        Do("move Player -1000 0 60", "wait 0.06");
        Assert.Equal("Mission Failed", Text("missionCompleteHeader"));
        Assert.Equal("You got too close and spooked the driver!", Text("missionCompleteText"));

        Launch(1);
        Select(-1000, -1);
        // At z = -60 the player is too far and the other failure reason is shown.
        Do("move Player -1000 0 -60", "wait 0.06");
        Assert.Equal("You lost him. Try and keep up!", Text("missionCompleteText"));

        // Scene 2 runs the same follow rules with its own game over panel, and failing pauses time
        // fully and requests one ad.
        Launch(2);
        Do("wait 0.1", "move PlayerVan 0 0 60", "wait 1");
        Assert.Equal("You got too close and spooked the driver!", Text("gameOverReason"));
        Assert.True(Shown("gameOverPanel"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1, AdmobAd.interstitialRequests);

        Launch(2);
        Do("wait 0.1", "move PlayerVan 0 0 -60", "wait 0.06");
        Assert.Equal("You lost him. Try and keep up!", Text("gameOverReason"));
    }

    [Fact]
    public void WhiteVanManEndsWhenThePlayerDiesAndResetsTheVan()
    {
        Launch(1);
        Select(-1000, -1);
        // The van is placed on the route and the health is set to zero directly, so the player
        // dies while the mission runs.
        Do("move YellowVan -1000 0 50", "set Player DonePlayerHealth.health 0", "wait 0.06");
        Assert.Equal("You died!", Text("gameOverText1"));
        Assert.True(Shown("gameOverPanel"));

        Do("tap MissionManager.MissionFinished", "wait 0.06");
        // Finishing the mission puts the yellow van back at (-1000, 0, 75) and hides the course.
        Near(new Vector3(-1000, 0, 75), Obj("YellowVan").transform.position);
        Assert.False(Shown("Mission1Course"));
    }

    [Fact]
    public void HealthBarTurnsRedBelowHalfAndReadsZeroWhenDead()
    {
        Launch(1);
        Do("wait 0.06");
        Assert.Equal("HEALTH: 100", Text("healthText"));
        // Rgba turns the color into 0-255 byte values so the check is exact despite floating
        // point.
        Assert.Equal("0,200,0,255", Rgba(Get<Image>("HealthFill").color));
        Do("set Player DonePlayerHealth.health 25", "wait 0.06");
        Assert.Equal("255,100,0,255", Rgba(Get<Image>("HealthFill").color));
        // The fill's x is compared to two decimal places.
        Assert.Equal(143.75f, Obj("HealthFill").transform.position.x, 2);
        // A health of -1 still reads as zero.
        Do("set Player DonePlayerHealth.health -1", "wait 0.06");
        Assert.Equal("HEALTH: 0", Text("healthText"));
    }

    [Fact]
    public void PoliceSeeOnlyAheadAndSnipersHold()
    {
        Launch(1);
        Do("wait 0.1", "move Player 60 0 50", "wait 0.5");
        // At (60, 0, 50) the player is in range but not in sight, so no shot is fired and the
        // officer walks to (60, 0, 80).
        PublicCharacter police = Get<PublicCharacter>("Police(Clone)");
        Assert.True(police.playerInRange);
        Assert.False(police.playerInSight);
        Assert.Equal(0, Count("bulletLine(Clone)"));
        Near(new Vector3(60, 0, 80), police.GetComponent<NavMeshAgent>().destination);

        // As a sniper with the player in sight, the officer stops moving and still does not shoot.
        Do("set Police(Clone) PublicCharacter.enemySoldier false", "set Police(Clone) PublicCharacter.enemySniper true", "move Player 60 0 70", "wait 0.2");
        Assert.True(police.playerInSight);
        Assert.Equal(0f, police.GetComponent<NavMeshAgent>().speed);
        Assert.False(police.shooting);
    }

    [Fact]
    public void PoliceDeathFollowsTheHitPoint()
    {
        Launch(1);
        Do("wait 0.1", "set Police(Clone) PublicCharacter.hitPoint head");
        PublicCharacter police = Get<PublicCharacter>("Police(Clone)");
        // Damage is called directly so the hit point set above decides which death plays.
        police.GetComponent<DoneEnemyHealth>().Damage("Bullet", Vector3.zero, 100);
        Do("wait 0.4");
        Assert.True(police.GetComponent<Animator>().GetBool("DeathHeadShot"));
        Assert.False(police.GetComponent<NavMeshAgent>().enabled);
        // Forty milliseconds after the death the weapon is still held, and it is dropped by 0.6
        // seconds.
        Assert.NotNull(police.weapon.transform.parent);
        Do("wait 0.2");
        Assert.Null(police.weapon.transform.parent);

        Launch(1);
        Do("wait 0.1", "set Police(Clone) PublicCharacter.hitPoint rShldr");
        police = Get<PublicCharacter>("Police(Clone)");
        police.GetComponent<DoneEnemyHealth>().Damage("Bullet", Vector3.zero, 100);
        Do("wait 0.3");
        Assert.True(police.GetComponent<Animator>().GetBool("ShoulderHitRight"));
        Assert.True(police.GetComponent<Animator>().GetBool("DeathShoulderShot"));
        // A right shoulder hit sets both the hit and the death flags, and the weapon is already
        // dropped at 0.3 seconds.
        Assert.Null(police.weapon.transform.parent);
    }

    [Fact]
    public void EndFlagNeedsEveryWaypointAndEachLoadStartsClean()
    {
        Launch(3);
        EnterCar();
        // The points run every 30 up to 360 and then jump to 420, skipping 390, so the finish flag
        // is reached with a waypoint missed.
        Drive(10, 30, 60, 90, 120, 150, 180, 210, 240, 270, 300, 330, 360, 420);
        Assert.Equal("Did not get all waypoints. Try Again!", Text("gameOverReason"));
        Assert.True(Shown("gameOverPanel"));
        Do("wait 1");
        // The failed run adds no money.
        Assert.Equal(0, PlayerPrefs.GetInt("Money"));
        Assert.Equal(1, AdmobAd.interstitialRequests);

        // Retry must hide the panel, restore normal time, and let the flag at z = 420 complete the
        // mission.
        Do("tap GameManager.Retry", "wait 0.5");
        Assert.False(Shown("gameOverPanel"));
        Assert.Equal(1f, Time.timeScale);
        Do("move Player 10 0 420", "wait 0.06");
        Assert.Equal("Mission Complete", Text("mission1"));

        Launch(3);
        // With no driving at all, 20.1 seconds runs out the timer.
        Do("wait 20.1");
        Assert.Equal("Out of time. Must go faster", Text("gameOverReason"));
        Assert.Equal(1, AdmobAd.interstitialRequests);
        Launch(1);
        // Level 2 is reached from the city through the title menu rather than Launch, and the full
        // list including 390 then completes the mission.
        Do("wait 0.1", "move Player 0 0 29", "wait 0.06", "tap MissionManager.MissionDialogDeActive", "key escape", "wait 0.06", "tap Title.Level2", "wait 0.06");
        EnterCar();
        Drive(10, 30, 60, 90, 120, 150, 180, 210, 240, 270, 300, 330, 360, 390, 420);
        Assert.Equal("Mission Complete", Text("mission1"));
    }

    [Fact]
    public void ShotsNeedAimAndThreeSecondsAndMissesLeaveAHole()
    {
        Launch(1);
        // Firing before aiming makes no muzzle flash.
        Do("wait 0.1", "move Player -10 0 10", "tap ThirdPersonShooter.FireWeapon", "wait 0.06");
        Assert.Equal(0, Count("muzzleFlash(Clone)"));

        // After aiming, the first shot fires, and a second shot 2.9 seconds later is held back.
        Do("tap ThirdPersonShooter.AimUp", "wait 0.06", "tap ThirdPersonShooter.FireWeapon", "wait 2.9", "tap ThirdPersonShooter.FireWeapon");
        Assert.Equal(1, Count("muzzleFlash(Clone)"));
        // The missed shot leaves a bullet hole on the traffic light.
        Assert.Same(Obj("TrafficLight").transform, Obj("bulletHole(Clone)").transform.parent);
        // After 3.1 seconds in total, firing works again.
        Do("wait 0.2", "tap ThirdPersonShooter.FireWeapon");
        Assert.Equal(2, Count("muzzleFlash(Clone)"));
    }

    [Fact]
    public void BulletIsGoneAfterTenSeconds()
    {
        Launch(1);
        // The Bullet object still exists at 9.9 seconds and is gone by 10.1.
        Do("wait 9.9");
        Assert.Equal(1, Count("Bullet"));
        Do("wait 0.2");
        Assert.Equal(0, Count("Bullet"));
    }

    /// <summary>
    /// Builds a bare pickup at the point: a trigger sphere plus MoneyScript, with the name chosen
    /// by the caller so both the clone and non-clone names can be tested.
    /// </summary>
    static void Drop(string name, Vector3 position)
    {
        GameObject money = new GameObject(name);
        money.transform.position = position;
        SphereCollider trigger = money.AddComponent<SphereCollider>();
        trigger.isTrigger = true;
        money.AddComponent<MoneyScript>();
    }
}
