// The game's three scenes, built in code as the editor would lay them out: GameObjects with the
// game's components and the public fields wired. Objects that the code switches on start inactive.
using System.Linq;
using CnControls;
using EVP;
using HWRWeaponSystem;
using MalbersAnimations;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builders for the three scenes. Engine.Load calls a builder once the previous scene's objects,
/// routines and invokes are cleared, then awakens the objects active in hierarchy and runs Start.
/// </summary>
static class Scenes
{
    const string StorePage = "https://play.google.com/store/apps/developer?id=Games+Syronix";

    /// <summary>
    /// These keys must match the names that the scripts' scene-name fields pass to
    /// Application.LoadLevel. A name with no builder only logs an error at load time, and the
    /// current scene stays. Registering a name again replaces its builder.
    /// </summary>
    public static void Register()
    {
        SceneManager.Register("MainMenu", MainMenu);
        SceneManager.Register("LevelSelection", LevelSelection);
        SceneManager.Register("Gameplay", Gameplay);
    }

    /// <summary>
    /// Parents the new object first, then places it, then applies active last. The coordinates go
    /// straight to transform.position.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0, float z = 0)
    {
        var made = new GameObject(name);
        if (parent) made.transform.parent = parent.transform;
        made.transform.position = new Vector3(x, y, z);
        made.SetActive(active);
        return made;
    }

    /// <summary>
    /// Returns the component rather than the object, so callers use gameObject to get back to it.
    /// </summary>
    static T Make<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() => Make(name, parent, active).AddComponent<T>();

    /// <summary>
    /// A tagged box with no parent, whose width, height and depth are full extents around its
    /// position. Buildings at y 10 with height 20 spans y 0 to 20 and z 195 to 205. Physics.Raycast
    /// finds only such boxes.
    /// </summary>
    static BoxCollider Block(string name, string tag, float x, float y, float z, float width, float height, float depth)
    {
        var block = Make(name, null, true, x, y, z);
        block.tag = tag;
        var box = block.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, depth);
        return box;
    }

    /// <summary>
    /// The exit panel starts hidden and the remove-ads button starts shown.
    /// </summary>
    static void MainMenu()
    {
        var canvas = Make("Canvas");
        var menu = canvas.AddComponent<MyMainMenu>();
        menu.levelSelectionSceneName = "LevelSelection";
        menu.exitPannel = Make("ExitPanel", canvas, false);
        menu.removeAdsButton = Make("RemoveAdsButton", canvas);
    }

    static void LevelSelection()
    {
        var canvas = Make("Canvas");
        var selection = canvas.AddComponent<LevelSelectionManager>();
        selection.gamePlaySceneName = "Gameplay";
        // Ten entries, Level1 to Level10, all locked and each with a lock image. Only Level1's
        // Selected image starts active, because i is 0 only for it.
        selection.controller = Enumerable.Range(0, 10).Select(i =>
        {
            var level = Make("Level" + (i + 1), canvas);
            return new LevelSelectionManager.levelcontrol
            {
                islock = true,
                selectionImage = Make<Image>("Selected", level, i == 0),
                lockImage = Make<Image>("Lock", level),
            };
        }).ToArray();
        // The first level is selected at start, so the previous arrow starts hidden and the next
        // arrow starts shown.
        selection.previousArrow = Make("PreviousArrow", canvas, false);
        selection.nextArrow = Make("NextArrow", canvas);
        selection.loadingPanel = Make("LoadingPanel", canvas, false);
        // The spinner sits inside the loading panel, so it is active in hierarchy only while that
        // panel is.
        selection.barimage = Make<Image>("LoadingSpinner", selection.loadingPanel);
        selection.levelLockedPanel = Make("LevelLockedPanel", canvas, false);
    }

    static void Gameplay()
    {
        Block("Buildings", "Buildings", 0, 10, 200, 10, 20, 10);
        // The pad is 40 by 40 and centred at z 300, so its corners lie at x ±20 and z 280 and 320,
        // which is where the four park points below are placed.
        var landing = Block("LandingPad", "Landing", 0, 0, 300, 40, 0.5f, 40).gameObject;

        var wolf = Make("Wolf", null, false);
        wolf.AddComponent<Animal>().life = 100;
        wolf.AddComponent<MalbersInput>();
        var turretGun = Make("TurretGun", wolf, true, 0, 2, 0);
        // Sits 3 above and 2 behind the wolf's origin, pitched 10 degrees down; CameraAdjustment
        // takes it as its cameraPoint.
        var cameraPoint = Make("CameraPoint", wolf, true, 0, 3, -2);
        cameraPoint.transform.rotation = Quaternion.Euler(10, 0, 0);

        var helicopter = Make("Helicopter", null, false, 0, 5, 0);
        var shooting = helicopter.AddComponent<HeliShooting>();
        shooting.weaponControler = helicopter.AddComponent<WeaponController>();
        var park = helicopter.AddComponent<parkdistance>();
        park.RayCastRange = 50;
        // ~0 sets every bit, so the layer test in Physics.Raycast passes for every layer.
        park.layer = ~0;
        // The front and back ray points sit 2 ahead of and 2 behind the helicopter's centre, 1
        // above it.
        park.ray1Point = Make("RayFront", helicopter, true, 0, 6, 2);
        park.ray2Point = Make("RayBack", helicopter, true, 0, 6, -2);
        park.parkPointFr = Make("ParkPointFR", landing, true, 20, 0, 320);
        park.parkPointFl = Make("ParkPointFL", landing, true, -20, 0, 320);
        park.parkPointRr = Make("ParkPointRR", landing, true, 20, 0, 280);
        park.parkPointRl = Make("ParkPointRL", landing, true, -20, 0, 280);

        var transformationModel = Make("TransformationModel", null, false);
        Make<Animator>("TransformationRig", transformationModel);

        // Starts inactive, 6 up and 8 back, pitched 20 degrees. The CameraAdjustment on the same
        // object gets this camera's own transform, and the wolf's turret gun as gun_transform.
        var followCamera = Make<VehicleCameraController>("FollowCamera", null, false);
        followCamera.transform.SetPositionAndRotation(new Vector3(0, 6, -8), Quaternion.Euler(20, 0, 0));
        var turretCamera = followCamera.gameObject.AddComponent<CameraAdjustment>();
        turretCamera.cameraPoint = cameraPoint;
        turretCamera.m_transform = followCamera.transform;
        turretCamera.gun_transform = turretGun.transform;
        turretCamera.smoothingFactor = 2;
        turretCamera.stopTime = 1.5f;

        // These scene names must match those in Register, because the restart, main-menu and
        // level-selection buttons load scenes by them.
        var canvas = Make("Canvas");
        var ui = canvas.AddComponent<UiManager>();
        ui.gamePlaySceneName = "Gameplay";
        ui.mainMenuSceneName = "MainMenu";
        ui.levelSelectionSceneName = "LevelSelection";
        ui.rateUsURL = StorePage;
        ui.fade = canvas.AddComponent<FadeInOut>();
        // Hidden at start. StartFade shows it and an Invoke hides it one second later in scaled
        // time, so while Time.timeScale is 0 the cover stays up.
        ui.fade.fadeImage = Make<Image>("Fade", canvas, false);
        ui.levelStartPanel = Make("LevelStartPanel", canvas);
        ui.wolfControls = Make("WolfControls", canvas, false);
        // The joystick lies under the wolf controls, so it shows only together with them.
        ui.wolfJoyStick = Make<SimpleJoystick>("WolfJoystick", ui.wolfControls).gameObject;
        ui.heliControls = Make("HeliControls", canvas, false);
        ui.wolfTurretControls = Make("TurretControls", canvas, false);
        ui.pauseOnlyControls = Make("PauseButton", canvas, false);
        ui.rewardPanel = Make("RewardedVideoPanel", canvas, false);
        ui.pausePanel = Make("PausePanel", canvas, false);
        ui.failPanel = Make("FailPanel", canvas, false);
        ui.completePanel = Make("CompletePanel", canvas, false);
        ui.planeWarningPanel = Make("PlaneWarning", canvas, false);
        ui.enjoyingPanel = Make("EnjoyingPanel", canvas, false);
        ui.ratePanel = Make("RatePanel", canvas, false);
        ui.feedbackPanel = Make("FeedbackPanel", canvas, false);

        var manager = Make("GameManager");
        var sound = manager.AddComponent<SoundController>();
        // Both sources sit on GameManager, so music and effects both log under that name.
        // SoundController.Start plays the first one.
        sound.backgroundMusic = manager.AddComponent<AudioSource>();
        sound.effects = manager.AddComponent<AudioSource>();
        // The clip names are what PlayOneShot writes to the log.
        sound.blastClip = new AudioClip { name = "Blast" };
        sound.levelFailClip = new AudioClip { name = "LevelFail" };
        sound.levelCompleteClip = new AudioClip { name = "LevelComplete" };
        sound.transformationClip = new AudioClip { name = "Transformation" };

        var cash = manager.AddComponent<CashManager>();
        // The reward texts sit inside the complete panel, so they show only once CompletePannel
        // opens it. The total's group starts hidden within it.
        cash.objReward = Make<Text>("ObjectiveReward", ui.completePanel);
        cash.timeReward = Make<Text>("TimeReward", ui.completePanel);
        cash.totalReward = Make("TotalReward", ui.completePanel, false);
        cash.totalRewardAmount = Make<Text>("TotalRewardAmount", cash.totalReward);

        var health = manager.AddComponent<PlayerHealth>();
        health.healthAmount = 100;
        health.armorAmount = 50;
        // Names ending in Bar make the host's look command print each bar's fill amount.
        health.healthBar = Make<Image>("HealthBar", canvas);
        health.armorBar = Make<Image>("ArmorBar", canvas);

        var reward = manager.AddComponent<RewardedVideoManger>();
        reward.Player = wolf;
        reward.RewardPanel = ui.rewardPanel;

        // Wired from the objects built above, so this block has to come after them.
        var level = manager.AddComponent<LevelManager>();
        level.uimanager = ui;
        level.vehicelCam = followCamera;
        level.soundcontroller = sound;
        level.playerHealth = health;
        level.wolf = wolf;
        level.helicopter = helicopter;
        level.tranformationModel = transformationModel;
        level.timeText = Make<Text>("Time", canvas);
        // Each alert text lies under an alert object that starts hidden, so the text shows only
        // when that object is switched on.
        level.turnAlertText = Make<Text>("TurnAlertText", Make("TurnAlert", canvas, false));
        level.stationAlertText = Make<Text>("StationAlertText", Make("StationAlert", canvas, false));
        level.tutorialImg = Make("TutorialImage", ui.levelStartPanel);
        level.miniObj = Make<Animation>("MiniObjective", canvas).gameObject;
        level.miniObjText = Make<Text>("MiniObjectiveText", level.miniObj);
        level.carFuel = Make("FuelNeedle", canvas);
        level.vehicleArrow = Make("Arrow", null, true, 0, 4, 0);
        level.targetPositionForArrow = Make("ArrowTarget", null, true, 300, 0, 400);

        // Each level: its root, the wolf's spawn point, an enemy, the first portal open and the
        // later portals and the finish closed until enough kills.
        level.gameLevels = new GameObject[10];
        // n runs from 1 to 10 for names and positions, while the array uses n − 1, so Level1 lands
        // at index 0.
        for (int n = 1; n <= 10; n++)
        {
            var root = level.gameLevels[n - 1] = Make("Level" + n, null, false);
            // Each level steps the spawn 100 along x and turns it 30 degrees of yaw. For example,
            // level 3 spawns at x 300 facing 90 degrees.
            var spawn = Make("WolfSpawn", root, true, n * 100, 0, 0);
            spawn.transform.rotation = Quaternion.Euler(0, n * 30, 0);
            Make<AI>("Enemy", root).target = wolf.transform;
            // Fields are found by exact public name, such as level3WolfSpwanPoint. GetField gives
            // null for a name that does not match, and SetValue on that null then throws.
            typeof(LevelManager).GetField("level" + n + "WolfSpwanPoint").SetValue(level, spawn);
            typeof(LevelManager).GetField("level" + n + "CompleteSpwaner").SetValue(level, Make("Destination", root, false));
            // The prefix ends in E after the level number, so for n 1 the level10 fields are left
            // out: their seventh character is 0, not E.
            foreach (var portal in typeof(LevelManager).GetFields().Where(f => f.Name.StartsWith("level" + n + "EnmiesOpenPortal")))
            {
                // Takes the text after "Portal", which is 6 letters long. A field named
                // level2EnmiesOpenPortal would give an empty number, and level2EnmiesOpenPortal3
                // would give 3.
                var number = portal.Name.Substring(portal.Name.IndexOf("Portal") + 6);
                // Only the unnumbered portal and Portal1 start active; every other portal starts
                // hidden.
                portal.SetValue(level, Make("Portal" + number, root, number == "" || number == "1"));
            }
        }
    }
}
