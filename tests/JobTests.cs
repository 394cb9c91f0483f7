/*
 * Plays each scene of the game through the Play base class. A test starts a scene by build index
 * with Launch and feeds it steps through Do, such as tap, move, set, key and wait. It then checks
 * UI text, shown panels, object counts, positions, Time.timeScale and PlayerPrefs. Several tests
 * write PlayerPrefs or static fields directly between steps, and later steps in the same test read
 * the effect back, so the order of steps within a test matters.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Effects;
using Xunit;

/// <summary>
/// One test for each job of the game, played from its start as the example plays it.
/// </summary>
public class JobTests : Play
{
    [Fact]
    public void TitleAppliesTheSavedChoiceAndPlaysThePanels()
    {
        Launch(0);
        // Written after Launch and before the first wait. The asserts expect the title to show 250
        // and apply level 3, with the button for that level disabled.
        PlayerPrefs.SetInt("GraphicLevel", 3);
        PlayerPrefs.SetInt("Money", 250);
        Do("wait 0.02");
        Assert.Equal("250", Text("moneyText"));
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.False(Get<Button>("graphicHigh").interactable);

        // Choosing medium expects level 1 in both the pref and QualitySettings, its own button
        // disabled and the high button enabled again, so only the current choice's button is off.
        Do("tap Title.GraphicsMed", "tap Title.GraphicsIn", "tap Title.MissionsIn");
        Assert.Equal(1, PlayerPrefs.GetInt("GraphicLevel"));
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.False(Get<Button>("graphicMed").interactable);
        Assert.True(Get<Button>("graphicHigh").interactable);
        Assert.Equal("GraphicsIn", Get<Animator>("graphicsPanelAnim").playing);
        Assert.Equal("MissionsIn", Get<Animator>("missionsPanelAnim").playing);

        // The Out taps replace the playing state name, so each panel's animator ends on its Out
        // clip.
        Do("tap Title.GraphicsOut", "tap Title.MissionsOut");
        Assert.Equal("GraphicsOut", Get<Animator>("graphicsPanelAnim").playing);
        Assert.Equal("MissionsOut", Get<Animator>("missionsPanelAnim").playing);
    }

    [Fact]
    public void TitleButtonsLoadTheirLevelWithAnAdvert()
    {
        // Each pair is a title button and the scene it must load. The scene is relaunched for each
        // pair, and each pair expects exactly one interstitial request.
        foreach (string[] button in new[] { new[] { "Play", "City" }, new[] { "Level1", "Mission1New" }, new[] { "Level2", "Mission2New" } })
        {
            Launch(0);
            Do("wait 0.02", "tap Title." + button[0], "wait 0.02");
            Assert.Equal(button[1], Application.loadedLevelName);
            Assert.Equal(1, AdmobAd.interstitialRequests);
        }
    }

    [Fact]
    public void CityPausesAndEndsInTheWater()
    {
        Launch(1);
        PlayerPrefs.SetInt("Money", 40);
        Do("wait 0.1");
        Assert.Equal("40", Text("moneyText"));
        Assert.Equal(1, Count("Police(Clone)"));

        Do("tap GameManager.Pause");
        // The pref changes while paused: after a full second the text still reads 40 and the
        // police count stays at 1, and 99 appears only after UnPause.
        PlayerPrefs.SetInt("Money", 99);
        Do("wait 1");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("pausePanel"));
        Assert.Equal("40", Text("moneyText"));
        Assert.Equal(1, Count("Police(Clone)"));

        Do("tap GameManager.UnPause", "wait 0.1");
        Assert.False(Shown("pausePanel"));
        Assert.Equal("99", Text("moneyText"));

        // Moving the player to z -200 is expected to end the game: the game-over panel shows, time
        // stops and one interstitial is requested.
        Do("move Player 0 0 -200", "wait 0.1", "wait 1");
        Assert.True(Shown("gameOverPanel"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1, AdmobAd.interstitialRequests);
    }

    [Fact]
    public void PlayerGetsIntoTheCarAndOutAgain()
    {
        Launch(1);
        // At x 8 the player is beside the car, which must show the enter button and record the car
        // as GameManager.vehicle.
        Do("wait 0.1", "move Player 8 0 0", "wait 0.06");
        Assert.True(Shown("enterVehicleBtn"));
        Assert.Same(Obj("Car"), GameManager.vehicle);

        Do("tap GameManager.EnterVehicle", "wait 0.06");
        // While driving, the player is expected to sit at (0, -10, 0), and the car takes the
        // Player tag and a RaceCarScript.
        Near(new Vector3(0, -10, 0), Obj("Player").transform.position);
        Assert.False(Shown("PlayerCamera"));
        Assert.True(Shown("VehicleCamera"));
        Assert.False(Shown("playerControlsPanel"));
        Assert.True(Shown("vehicleControlsPanel"));
        Assert.True(Get<RCCCarControllerV2>("Car").enabled);
        Assert.True(Get<RCCCarControllerV2>("Car").engineRunning);
        Assert.Equal("Player", Obj("Car").tag);
        Assert.NotNull(Get<RaceCarScript>("Car"));

        Do("tap GameManager.ExitVehicle", "wait 0.06");
        // Leaving puts the player at (6, 0, 0), restores both tags and removes RaceCarScript
        // again.
        Near(new Vector3(6, 0, 0), Obj("Player").transform.position);
        Assert.Equal("Player", Obj("Player").tag);
        Assert.False(Get<RCCCarControllerV2>("Car").engineRunning);
        Assert.Equal("Vehicle", Obj("Car").tag);
        Assert.Null(Obj("Car").GetComponent<RaceCarScript>());
        Assert.False(Shown("enterVehicleBtn"));
        Assert.Null(GameManager.vehicle);

        // Walking back to the car and away again must leave the button hidden and no vehicle
        // recorded.
        Do("move Player 8 0 0", "wait 0.06", "move Player 0 0 0", "wait 0.06");
        Assert.False(Shown("enterVehicleBtn"));
        Assert.Null(GameManager.vehicle);
    }

    [Fact]
    public void CamerasFollowThePlayer()
    {
        Launch(1);
        Do("wait 1");
        Transform camera = Obj("PlayerCamera").transform;
        // The follow camera starts at z -3, and CameraPositionChange moves it to -2.
        Assert.Equal(-3f, camera.position.z, 2);
        Do("tap SmoothFollowCSharp.CameraPositionChange", "wait 0.06");
        Assert.Equal(-2f, camera.position.z, 2);

        Do("move Player 5 0 7", "wait 0.02");
        // After the move to (5, 0, 7), the minimap sits 50 units above the player and the laser
        // sight's far end is 1000 units along +z.
        Near(new Vector3(5, 50, 7), Obj("MiniMap").transform.position);
        Near(new Vector3(0, 0, 1000), Get<LineRenderer>("LaserSight").GetPosition(1));

        // Host.editMode makes Application.isPlaying false in the stub, so this frame takes the
        // edit-mode path, which is expected to put MainCamera at local (0, 0, -5).
        Host.editMode = true;
        Host.Frame();
        Near(new Vector3(0, 0, -5), Obj("MainCamera").transform.localPosition);
    }

    [Fact]
    public void MissionDialogPausesAndStartsAndFinishesOnFoot()
    {
        Launch(1);
        // z 29 at x 0 is the race point; its dialog pauses time until MissionDialogDeActive
        // restores timeScale 1.
        Do("wait 0.1", "move Player 0 0 29", "wait 0.06");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("missionStartPanel"));
        Assert.Equal("Start Race?", Text("missionHeader"));

        Do("tap MissionManager.MissionDialogDeActive", "wait 0.06");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("missionStartPanel"));

        // (-1000, 0, -1) is the mission point. Starting it swaps MissionPoints for Mission1Course,
        // and MissionFinished swaps them back.
        Do("move Player -1000 0 -1", "wait 0.06");
        Assert.Equal("Start Mission?", Text("missionHeader"));
        Assert.StartsWith("The driver leaving the hotel", Text("missionText"));
        Do("tap MissionManager.MissionStart", "wait 0.06");
        Assert.False(Shown("MissionPoints"));
        Assert.True(Shown("Mission1Course"));
        Assert.Equal("White Van Man", Text("missionHeader"));

        Do("tap MissionManager.WaypointSound");
        // The waypoint sound clone is expected at the player camera's position.
        Near(Obj("PlayerCamera").transform.position, Obj("waypointSound(Clone)").transform.position);

        Do("tap MissionManager.MissionFinished", "wait 0.06");
        Assert.False(Shown("Mission1Course"));
        Assert.True(Shown("MissionPoints"));
        Assert.True(Shown("playerControlsPanel"));
    }

    [Fact]
    public void StreetRaceFinishesWithAllWaypoints()
    {
        Launch(1);
        // Select's x and z match the points where the dialog test met its dialogs: (0, 29) for the
        // race here and (-1000, -1) for the mission further down.
        Select(0, 29);
        EnterCar();
        Assert.Equal("00:14", Text("time"));
        Drive(1000, Every20(2));
        Assert.False(Shown("Race1Waypoint1"));
        Assert.Equal("00:24", Text("time"));

        Drive(1000, 60, 80, 100, 120, 140, 160, 180, 200, 220, 240, 260);
        Do("wait 1");
        Drive(1000, 300);
        Assert.Equal("Finished", Text("missionCompleteHeader"));
        // The finish shows whole seconds: a best between 1 and 2 seconds appears as 00:01. Time
        // then runs at half speed rather than stopping.
        Assert.Equal("Race Time: 00:01", Text("missionCompleteText"));
        Assert.True(Shown("missionFinishPanel"));
        Assert.Equal(0.5f, Time.timeScale);
        Assert.InRange(PlayerPrefs.GetFloat("Race1Best"), 1f, 2f);
    }

    [Fact]
    public void CarparkRaceShowsAndSavesItsTime()
    {
        Launch(1);
        Select(0, 59);
        EnterCar();
        Do("wait 2");
        Drive(1300, 300);
        Assert.Equal("Finished", Text("missionCompleteHeader"));
        // A saved best between 2 and 3 seconds is shown as 00:02, so the display drops the
        // fraction.
        Assert.InRange(PlayerPrefs.GetFloat("Race2Best"), 2f, 3f);
        Assert.Equal("Race Time: 00:02", Text("missionCompleteText"));
    }

    [Fact]
    public void WhiteVanManIsFollowedAndCompleted()
    {
        Launch(1);
        Select(-1000, -1);
        Assert.Equal("Follow the Van", Text("missionText"));
        // The slider value is formatted with "0", so the starting distance reads as the whole
        // number 51.
        Assert.Equal("51", Get<Slider>("distanceSlider").value.ToString("0"));

        // With the van at z 300 and the player at z 240, 60 apart, the slider image turns green
        // and the next objective appears.
        Do("move YellowVan -1000 0 300", "move Player -1000 0 240", "wait 0.06");
        Assert.Equal("Stop in the zone & get out of car", Text("missionText"));
        Assert.Equal(Color.green, Get<Image>("slider").color);
        Do("move Player -1000 0 300", "wait 0.06");
        Assert.Equal("Enter the yard", Text("missionText"));
        Do("move Player -1000 0 400", "wait 0.06");
        Assert.Equal("Take out the soldiers", Text("missionText"));

        // Bullet strength is raised to 100 before the four soldiers are shot, one shot from each
        // listed x at z 410, each followed by a 3 second wait.
        Do("set Player ThirdPersonShooter.bulletStrength 100", "tap ThirdPersonShooter.AimUp");
        foreach (int x in new[] { -1010, -1005, -995, -990 })
        {
            Do("move Player " + x + " 0 410", "wait 0.06", "tap ThirdPersonShooter.FireWeapon", "wait 3");
        }
        Assert.Equal("Get the van and drive out of there!", Text("missionText"));

        Do("move Player -1000 0 500", "wait 0.06");
        Assert.Equal("Mission 1 Complete", Text("missionCompleteHeader"));
        Assert.Equal("Mission Time: 00:12", Text("missionCompleteText"));
        Assert.Equal("Best Mission Time: 00:12", Text("endBestTime"));

        // Escape leads back to the title and Play reopens the city. The best time is expected to
        // carry over, since the PlayerPrefs stub keeps its static values between scenes.
        Do("key escape", "wait 0.06", "tap Title.Play");
        Select(-1000, -1);
        Assert.Equal("Best: 00:12", Text("bestTime"));
    }

    [Fact]
    public void CopsMostWantedTimesTheSurvival()
    {
        Launch(1);
        Select(30, 59);
        Do("wait 2", "move Player 5 0 5", "wait 0.06");
        Assert.Equal("00:02", Text("time"));
        // LastPlayerSighting is expected to track the player's new position (5, 0, 5).
        Near(new Vector3(5, 0, 5), Get<DoneLastPlayerSighting>("LastPlayerSighting").position);

        // Health below zero ends the mission. The saved Mission2Best, between 2 and 3 seconds,
        // reads back as 00:02 after a return to the title.
        Do("set Player DonePlayerHealth.health -1", "wait 0.06");
        Assert.Equal("Mission Over", Text("missionCompleteHeader"));
        Assert.Equal("You Lasted: 00:02", Text("missionCompleteText"));
        Assert.InRange(PlayerPrefs.GetFloat("Mission2Best"), 2f, 3f);

        Do("key escape", "wait 0.06", "tap Title.Play");
        Select(30, 59);
        Assert.Equal("Best: 00:02", Text("bestTime"));
    }

    [Fact]
    public void Mission1NewIsFollowedAndParked()
    {
        Launch(2);
        // The game panel must appear between 6.9 and 7.1 seconds after launch.
        Do("wait 6.9");
        Assert.False(Shown("gamePanel"));
        Do("wait 0.2");
        Assert.True(Shown("gamePanel"));

        Do("tap Level1Manager.InVanTrigger");
        Assert.Equal("Stay close but not too close", Text("mission1"));
        // The vans are 67 units apart here; after 1.1 more seconds, YellowVan must be gone.
        Do("move PlayerVan 0 0 430", "move YellowVan 0 0 497", "wait 0.06");
        Assert.Equal("Park the van at the area shown and enter the shipping yard.", Text("mission1"));
        Assert.True(Shown("parkArrow"));
        Do("wait 1.1");
        Assert.Equal(0, Count("YellowVan"));

        // Parking at (50, 0, 500) leads to the shooting objective, and returning to z -30
        // completes the mission and stops time.
        Do("move PlayerVan 50 0 500", "wait 0.06");
        Assert.Equal("Shoot the driver, take the money and drive the van back the hotel.", Text("mission1"));
        Do("move PlayerVan 0 0 -30", "wait 0.06");
        Assert.Equal("Mission Complete", Text("mission1"));
        Assert.True(Shown("missionCompletePanel"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void Mission2NewPaysTheRewardOnceForAllWaypoints()
    {
        Launch(3);
        EnterCar();
        Assert.Equal("00:19", Text("raceTime"));
        // Drive gets the fourteen values 30 to 420 in steps of 30. The extra second of waiting
        // checks that Money is still 2000, so the reward is not paid again.
        Drive(10, 30, 60, 90, 120, 150, 180, 210, 240, 270, 300, 330, 360, 390, 420);
        Assert.Equal("Mission Complete", Text("mission1"));
        Assert.True(Shown("missionCompletePanel"));
        Do("wait 1");
        Assert.Equal(2000, PlayerPrefs.GetInt("Money"));
    }

    [Fact]
    public void PlayerAimsShootsCrouchesAndCollectsMoney()
    {
        Launch(1);
        // Police health is set to 5; the asserts expect -5 after one shot, so a shot removes 10.
        Do("wait 0.1", "set Police(Clone) DoneEnemyHealth.health 5", "move Player 60 0 50", "tap ThirdPersonShooter.AimUp", "wait 0.06");
        Transform hitPoint = Obj("Police(Clone)").transform.FindChild("HitPoint");
        // Aiming at the police puts the aim marker on its HitPoint child and turns it red.
        Near(hitPoint.position, Obj("AimHitPoint").transform.position);
        Assert.Equal(Color.red, Get<SpriteRenderer>("AimHitPoint").color);
        Assert.Equal("10,255,255,190", Rgba(Get<Image>("aimHUD").color));

        Do("tap ThirdPersonShooter.FireWeapon", "wait 0.06");
        Assert.Equal(-5f, Get<DoneEnemyHealth>("Police(Clone)").health);
        Assert.Equal(1, Count("muzzleFlash(Clone)"));
        Assert.Equal(1, Count("bulletLine(Clone)"));

        Do("tap ThirdPersonShooter.CrouchDown");
        // Crouching lowers the camera point to y 0.9, and standing restores 1.6.
        Assert.Equal(0.9f, Obj("CameraPoint").transform.position.y, 3);
        Do("tap ThirdPersonShooter.StandUp");
        Assert.Equal(1.6f, Obj("CameraPoint").transform.position.y, 3);

        Vector3 money = Obj("Money(Clone)").transform.position;
        int value = Get<MoneyScript>("Money(Clone)").moneyValue;
        Assert.InRange(value, 10, 199);
        // Walking onto the dropped money destroys it, and the assert expects Money to equal its
        // value alone.
        Do("move Player " + money.x + " 0 " + money.z, "wait 0.06");
        Assert.Equal(0, Count("Money(Clone)"));
        Assert.Equal(value, PlayerPrefs.GetInt("Money"));

        Do("set Player DonePlayerHealth.health -1", "wait 1");
        Assert.True(Shown("gameOverPanel"));
        Assert.Equal(1, AdmobAd.interstitialRequests);
    }

    [Fact]
    public void HealthBarFollowsTheHealth()
    {
        Launch(1);
        // Health 75 must show as HEALTH: 75 and give the fill the asserted x position and colour.
        Do("set Player DonePlayerHealth.health 75", "wait 0.06");
        Assert.Equal("HEALTH: 75", Text("healthText"));
        Assert.Equal(181.25f, Obj("HealthFill").transform.position.x, 2);
        Assert.Equal("100,200,0,255", Rgba(Get<Image>("HealthFill").color));
    }

    [Fact]
    public void PoliceSeesFiresAndDies()
    {
        Launch(1);
        // At (60, 0, 70), the police must see the player, record that position globally and as its
        // agent destination, and fire two or three times within half a second.
        Do("wait 0.1", "move Player 60 0 70 180", "wait 0.5");
        PublicCharacter police = Get<PublicCharacter>("Police(Clone)");
        Assert.True(police.playerInSight);
        Near(new Vector3(60, 0, 70), Global.lastPlayerPosition);
        Near(new Vector3(60, 0, 70), police.GetComponent<NavMeshAgent>().destination);
        Assert.InRange(Count("bulletLine(Clone)"), 2, 3);

        // After the kill shot and 3.4 seconds, the police drops money, plays its chest-shot death,
        // turns off its animator and releases its weapon as a free physics object.
        Do("set Police(Clone) DoneEnemyHealth.health 5", "tap ThirdPersonShooter.AimUp", "wait 0.06", "tap ThirdPersonShooter.FireWeapon", "wait 3.4");
        Assert.Equal(1, Count("Money(Clone)"));
        Assert.True(police.GetComponent<Animator>().GetBool("DeathChestShot"));
        Assert.False(police.GetComponent<Animator>().enabled);
        Assert.Null(police.weapon.transform.parent);
        Assert.False(police.weapon.GetComponent<Rigidbody>().isKinematic);
        Assert.True(police.weapon.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void BulletHitsTheTrafficLight()
    {
        Launch(1);
        // Moving the bullet onto the traffic light destroys the bullet and turns on gravity for
        // the light.
        Do("wait 0.1", "move Bullet -10 1 20", "wait 0.06");
        Assert.Equal(0, Count("Bullet"));
        Assert.True(Get<Rigidbody>("TrafficLight").useGravity);
    }

    [Fact]
    public void EffectsPushScaleAndGoOut()
    {
        Launch(1);
        Do("wait 0.1");
        // The near crate is pushed to speed 6 and keeps it after another second, while the far
        // crate stays still.
        Assert.Equal(6f, Get<Rigidbody>("Crate").velocity.magnitude, 3);
        Assert.Equal(0f, Get<Rigidbody>("FarCrate").velocity.magnitude);
        Do("wait 1");
        Assert.Equal(6f, Get<Rigidbody>("Crate").velocity.magnitude, 3);

        ParticleSystem sparks = Get<ParticleSystem>("Sparks");
        // The sparks' size, speed and lifetime are expected at 2, 2 and 1.5, with the fire light's
        // local y held between 0.5 and 1.5.
        Assert.Equal(new[] { 2f, 2f, 1.5f }, new[] { sparks.startSize, sparks.startSpeed, sparks.startLifetime });
        Assert.True(sparks.isPlaying);
        Assert.InRange(Obj("FireLight").transform.localPosition.y, 0.5f, 1.5f);
        Assert.NotNull(Get<AudioSource>("Smoke").clip);
        Assert.True(Get<AudioSource>("Smoke").isPlaying);

        // Extinguishing stops emission on both flames and smoke and turns the fire light off.
        Do("tap ExtinguishableParticleSystem.Extinguish", "tap FireLight.Extinguish");
        Assert.False(Get<ParticleSystem>("Flames").enableEmission);
        Assert.False(Get<ParticleSystem>("Smoke").enableEmission);
        Assert.False(Get<Light>("FireLight").enabled);
    }
}
