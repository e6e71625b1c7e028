/*
 * Drives the wolf, helicopter, turret camera, health, reward and fail flows of the first level
 * through scripted host commands ("click Type.Method args", "wait seconds", "swipe dx dy", "hit
 * Object Target"), then asserts on object state, shown panels, logged lines and time scale. Each
 * test starts from Play(0) followed by HitOkay, and the Helicopter helper builds on that by
 * running the full five second transformation. Timings in the waits matter: many asserts check a
 * state just before and just after a delay ends.
 */
using System.Reflection;
using CnControls;
using MalbersAnimations;
using UnityEngine;
using Xunit;

public class PlayerTests : HostTest
{
    /// <summary>
    /// Starts level 0 and clicks HitOkay; every test begins here, directly or through Helicopter.
    /// </summary>
    LevelManager StartPlay()
    {
        var level = Play(0);
        Run("click LevelManager.HitOkay");
        return level;
    }

    LevelManager Helicopter()
    {
        var level = StartPlay();
        // Five seconds matches the 0.5 plus 4.5 second transformation traced in the first test, so
        // the helicopter is active and controllable when this returns.
        Run("click LevelManager.TransformToHeliCopter", "wait 5");
        return level;
    }

    [Fact]
    public void TheWolfTurnsIntoTheHelicopterAndBack()
    {
        var level = StartPlay();
        var enemy = Find<AI>();
        // Kept to prove that the transformation model and then the helicopter appear where the
        // wolf stood.
        var wolfPosition = level.wolf.transform.position;
        Run("click LevelManager.TransformToHeliCopter");
        Assert.True(Shown("Fade"));
        Run("wait 0.5");
        // Half a second in, the wolf is hidden, the transformation model is shown and the vehicle
        // camera object is off, read as (wolf, model, camera) flags.
        Assert.Equal((false, true, false), (level.wolf.activeSelf, level.tranformationModel.activeSelf, level.vehicelCam.gameObject.activeSelf));
        Assert.Equal(wolfPosition, level.tranformationModel.transform.position);
        Assert.True(Shown("PauseButton"));
        Run("wait 4.5");
        Assert.Contains("TransformationRig animator trigger ToHelicoptor", Logged);
        Assert.Contains("plays sound Transformation", Logged);
        Assert.Equal((true, false), (level.helicopter.activeSelf, level.tranformationModel.activeSelf));
        Assert.Equal(wolfPosition, level.helicopter.transform.position);
        // The enemy AI and the vehicle camera both retarget to the helicopter, and later back to
        // the wolf.
        Assert.Same(level.helicopter.transform, enemy.target);
        Assert.Same(level.helicopter.transform, level.vehicelCam.target);
        Assert.True(Shown("HeliControls"));

        // Moving the helicopter first shows that the wolf reappears at the helicopter's current
        // position, not at its starting point.
        level.helicopter.transform.position = new Vector3(50, 20, 50);
        Run("click LevelManager.TransformToWolf", "wait 5");
        Assert.Contains("TransformationRig animator trigger ToWolf", Logged);
        Assert.Equal((true, false), (level.wolf.activeSelf, level.helicopter.activeSelf));
        Assert.Equal(new Vector3(50, 20, 50), level.wolf.transform.position);
        Assert.Same(level.wolf.transform, enemy.target);
        Assert.Same(level.wolf.transform, level.vehicelCam.target);
        Assert.True(Shown("WolfControls"));
    }

    [Fact]
    public void HelicopterFiresItsGunsWhileHeldAndOneMissileAPress()
    {
        var shots = Helicopter().helicopter.GetComponent<HWRWeaponSystem.WeaponController>().shots;
        Run("click HeliShooting.ShootFire true", "wait 0.5", "click HeliShooting.ShootFire false");
        // After half a second of held fire the first three entries reach 11 each while the last
        // two stay 0.
        Assert.Equal(new[] { 11, 11, 11, 0, 0 }, shots);
        Run("wait 1", "click HeliShooting.MissileFire");
        // Entry 0 stays 11 a second after release, so the guns stop once ShootFire is false; the
        // press then adds exactly one across entries 3 and 4.
        Assert.Equal(11, shots[0]);
        Assert.Equal(1, shots[3] + shots[4]);
    }

    [Fact]
    public void TheTurretCameraAimsWithinTwentyFiveDegreesAndGoesBack()
    {
        var level = StartPlay();
        var camera = level.vehicelCam;
        // Tilted upward, so the reached pitch reads just below 360.
        Find<CameraAdjustment>().cameraPoint.transform.rotation = Quaternion.Euler(-5, 40, 0);
        Run("click CameraAdjustment.shiftCamera");
        // The vehicle camera component is disabled while the turret view is active and enabled
        // again after shiftToVCC.
        Assert.False(camera.enabled);
        Run("wait 1.5");
        Assert.True(Shown("TurretControls"));
        float reached = camera.transform.eulerAngles.y, pitch = camera.transform.eulerAngles.x;
        // A full swipe held for three seconds moves the yaw only 25 degrees from where the shift
        // left it, and the pitch stays unchanged.
        Run("swipe 100 0", "wait 3");
        Assert.Equal(reached + 25, camera.transform.eulerAngles.y, 0.01);
        Assert.Equal(pitch, camera.transform.eulerAngles.x, 0.01);
        // The final zero swipe releases the input before switching back.
        Run("swipe -100 0", "wait 3", "swipe 0 0");
        Assert.Equal(reached - 25, camera.transform.eulerAngles.y, 0.01);
        Run("click CameraAdjustment.shiftToVCC", "wait 2");
        Assert.True(Shown("WolfControls"));
        Assert.True(camera.enabled);
    }

    [Fact]
    public void DamageFillsTheBarsAndDeathOffersTheRewardThenFreezesTime()
    {
        var health = StartPlay().playerHealth;
        Run("click PlayerHealth.TakeDamage 20");
        // Twenty damage takes 10 from each pool: armour 50 to 40 gives 40/50 = 0.8 and health 100
        // to 90 gives 0.9.
        Assert.Equal((40f, 90f, 0.8f, 0.9f), (health.armorAmount, health.healthAmount, health.armorBar.fillAmount, health.healthBar.fillAmount));
        Run("click PlayerHealth.TakeDamage 500");
        Assert.True(health.isdead);
        Assert.True(Shown("RewardedVideoPanel"));
        // Time keeps running at death and freezes only after two seconds.
        Assert.Equal(1, Time.timeScale);
        Run("wait 2");
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ArmourHalvesHitsUntilItIsGone()
    {
        var health = StartPlay().playerHealth;
        Run("click PlayerHealth.TakeDamage 120", "click PlayerHealth.TakeDamage 10");
        // Of 120, half (60) goes to health, 100 to 40, and the other half empties the 50 armour;
        // with no armour left the next 10 all go to health, 40 to 30.
        Assert.Equal((0f, 30f, 0f), (health.armorAmount, health.healthAmount, health.armorBar.fillAmount));
    }

    [Fact]
    public void TheRewardedVideoRevivesOnceAndTheSecondDeathFails()
    {
        StartPlay();
        // Restarting before the death makes the reward offer come from a fresh level.
        Run("click LevelManager.onRestart", "click LevelManager.HitOkay");
        var level = Find<LevelManager>();
        var animal = level.wolf.GetComponent<Animal>();
        Run("click PlayerHealth.TakeDamage 500", "wait 2");
        // Disabling the animal and zeroing its life sets up a dead wolf, so the asserts below show
        // that Show brings it back.
        animal.enabled = false;
        animal.life = 0;
        Run("click RewardedVideoManger.Show");
        Assert.False(Shown("RewardedVideoPanel"));
        Assert.Equal(1, Time.timeScale);
        // Show restores health 100, armour 50, life 100, re-enables the animal and leaves isdead
        // false.
        Assert.Equal((100f, 50f, false, 100f, true), (level.playerHealth.healthAmount, level.playerHealth.armorAmount, level.playerHealth.isdead, animal.life, animal.enabled));
        Run("click PlayerHealth.TakeDamage 500");
        // The reward is offered once, so a second death goes straight to the fail panel after two
        // seconds.
        Assert.False(Shown("RewardedVideoPanel"));
        Run("wait 2");
        Assert.True(Shown("FailPanel"));
    }

    [Fact]
    public void TheRewardPanelOpensFrozenAndNoClosesIt()
    {
        StartPlay();
        Run("click RewardedVideoManger.ShowPanel");
        Assert.True(Shown("RewardedVideoPanel"));
        // Opening the panel freezes time, and OnNo hides it and sets the time scale back to 1.
        Assert.Equal(0, Time.timeScale);
        Run("click RewardedVideoManger.OnNo");
        Assert.False(Shown("RewardedVideoPanel"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void AlertsShowForThreeSeconds()
    {
        StartPlay();
        Run("click LevelManager.TurnAlert", "click LevelManager.StationAlert", "click LevelManager.warning", "wait 2.8");
        // All three alerts are still shown at 2.8 seconds and all are hidden by 3.0.
        Assert.True(Shown("TurnAlert") && Shown("StationAlert") && Shown("PlaneWarning"));
        Run("wait 0.2");
        Assert.False(Shown("TurnAlert") || Shown("StationAlert") || Shown("PlaneWarning"));
    }

    [Fact]
    public void SmallControlsResetAndPlay()
    {
        var level = StartPlay();
        // The axis is set by hand so that ResetJoySticks is seen bringing it back to 0.
        CnInputManager.SetAxis("Horizontal", 1);
        level.carFuel.transform.eulerAngles = new Vector3(0, 0, 200);
        Run("click LevelManager.ResetJoySticks", "click LevelManager.resetRotation", "click LevelManager.playBlastShot", "click LevelManager.PlayMiniObjectiveCloseAnimation");
        Assert.Equal(0, CnInputManager.GetAxis("Horizontal"));
        // A z angle of 200 becomes 76 after resetRotation.
        Assert.Equal(76, level.carFuel.transform.eulerAngles.z, 0.001);
        Assert.Contains("plays sound Blast", Logged);
        Assert.Contains("MiniObjective plays animation MiniObjectiveClose", Logged);
    }

    [Fact]
    public void OtherFailPathsEndOnTheFailPanel()
    {
        StartPlay();
        Run("click LevelManager.forFailOrReward");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("RewardedVideoPanel"));
        Run("click LevelManager.OnNothanks", "wait 2");
        Assert.False(Shown("RewardedVideoPanel"));
        Assert.True(Shown("FailPanel"));
        Assert.Contains("Analytics: level 1 failed", Logged);

        // checkforFailOrReward leaves the fail panel hidden at first and shows it only after two
        // seconds.
        Run("click LevelManager.onRestart", "click LevelManager.checkforFailOrReward");
        Assert.False(Shown("FailPanel"));
        Run("wait 2");
        Assert.True(Shown("FailPanel"));

        // levelFail2 shows the fail panel and freezes time immediately, with no wait.
        Run("click LevelManager.onRestart", "click LevelManager.levelFail2");
        Assert.True(Shown("FailPanel"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void RespawnsRestoreHealthAndArmour()
    {
        var health = StartPlay().playerHealth;
        // playerrespwan restores health 100 and armour 50 at once.
        Run("click PlayerHealth.TakeDamage 40", "click LevelManager.playerrespwan");
        Assert.Equal((100f, 50f), (health.healthAmount, health.armorAmount));
        Run("click PlayerHealth.TakeDamage 40", "click LevelManager.respwan");
        // Forty damage leaves health at 80 right after respwan, so this path restores health only
        // after its one second wait.
        Assert.Equal(80f, health.healthAmount);
        Run("wait 1");
        Assert.Equal((100f, 50f), (health.healthAmount, health.armorAmount));
    }

    [Fact]
    public void CrashingIntoABuildingUnderOneRayFailsTheLevel()
    {
        var level = Helicopter();
        // At z 205.5 only one of the two downward rays finds the building, which fails the level;
        // at z 200 both rays find it.
        level.helicopter.transform.SetPositionAndRotation(new Vector3(0, 25, 205.5f), Quaternion.identity);
        // The short wait lets the new position take effect before the hit is sent.
        Run("wait 0.1", "hit Helicopter Buildings", "wait 0.5");
        Assert.True(level.hitfail);
        Run("wait 2");
        Assert.True(Shown("FailPanel"));
    }

    [Fact]
    public void ABuildingUnderBothRaysIsSafe()
    {
        var level = Helicopter();
        level.helicopter.transform.SetPositionAndRotation(new Vector3(0, 25, 200), Quaternion.identity);
        Run("wait 0.1", "hit Helicopter Buildings", "wait 3");
        Assert.False(level.hitfail || Shown("FailPanel"));
        var park = level.helicopter.GetComponent<parkdistance>();
        // As a layer mask, 1 selects layer 0 only, so a roof moved to layer 8 falls outside it.
        park.layer = 1;
        // Open air, 80 units above the roof past the 50 unit range, and a roof off the layer mask.
        foreach (var (x, y, roofLayer) in new[] { (100, 25, 0), (0, 100, 0), (0, 25, 8) })
        {
            // Each case first returns to the safe spot and checks dontdestroy is true, so the
            // false that follows comes from the change alone.
            level.helicopter.transform.position = new Vector3(0, 25, 200);
            Run("wait 0.1");
            Assert.True(park.dontdestroy);
            // The roof layer is changed only after the safe check, and it carries over into later
            // cases.
            GameObject.Find("Buildings").layer = roofLayer;
            level.helicopter.transform.position = new Vector3(x, y, 200);
            Run("wait 0.1");
            Assert.False(park.dontdestroy);
        }
    }

    [Fact]
    public void RestingOnTheLandingPadWithAllMarkersUnder33IsAPerfectPark()
    {
        var level = Helicopter();
        // inperfection is private, so the test reads it by reflection.
        var perfect = typeof(parkdistance).GetField("inperfection", BindingFlags.NonPublic | BindingFlags.Instance);
        var park = level.helicopter.GetComponent<parkdistance>();
        // 33 units from the front right marker, nearer the other three.
        level.helicopter.transform.position = new Vector3(-2, 11, 298);
        Run("hit Helicopter LandingPad", "wait 0.5");
        Assert.False((bool)perfect.GetValue(park));
        // Resting at the pad centre brings all four markers within 33 units, and the park then
        // reads as perfect.
        level.helicopter.transform.position = new Vector3(0, 1, 300);
        Run("wait 0.5");
        Assert.True((bool)perfect.GetValue(park));
    }

    [Fact]
    public void TheArrowPointsAtItsTarget()
    {
        var level = StartPlay();
        // One short wait lets the arrow update its rotation before it is read.
        Run("wait 0.1");
        var arrow = level.vehicleArrow.transform;
        var toTarget = level.targetPositionForArrow.transform.position - arrow.position;
        var forward = arrow.rotation * new Vector3(0, 0, 1);
        // The direction to the target, scaled to unit length, must match the arrow's rotated
        // forward vector to within 0.0001.
        Assert.Equal(0, Vector3.Distance(toTarget * (1 / toTarget.magnitude), forward), 0.0001);
    }
}
