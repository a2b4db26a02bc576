/*
 * Builds the game scene from code: a camera that carries the GameManager, a ground box, three
 * trenches with five slots each plus two missile positions, the canvas panels, and a hidden
 * Prefabs root that holds the store items, the two special strikes and the two levels. The order
 * inside Build matters. The panels must exist before BuildStore fetches the Store holder by panel
 * index, prefabs must be set before any template is parented to it, and the Store component must
 * exist before its gameSpecials is assigned. laneZ is shared by trenches, enemies and the bomb
 * car, so each enemy lane lines up with a trench.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Build index 1, the game, with what GameManager, Store and the level scripts read (what the Unity
/// scene, its prefabs and their Inspector values held). Enemies come from +x toward the city at
/// x -20, in three lanes: the trenches' z.
/// </summary>
static class GameScene
{
    /// <summary>
    /// Lane z positions shared by the trenches, enemies and the bomb car; a lane index picks its
    /// trench's z directly, so lane values must stay between 0 and 2.
    /// </summary>
    static readonly float[] laneZ = { -43, -20, 0 };
    /// <summary>
    /// Root for every template object; Build sets it before BuildStore, Helicopter, Bombardment and
    /// Level run, since all of them parent their objects to it.
    /// </summary>
    static Transform prefabs;

    public static void Build()
    {
        // The camera sits behind the field at z -70 and 19 up, pitched 31.43 degrees down; the
        // same object also carries the GameManager and the other game-wide components.
        GameObject camera = Node("Main Camera", null, new Vector3(0, 19, -70));
        camera.transform.rotation = Quaternion.Euler(31.43f, 0, 0);
        // The MainCamera tag lets Camera.main find it, which Player's ScreenPoint uses to turn
        // world positions into tap points.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        GameManager game = camera.AddComponent<GameManager>();
        camera.AddComponent<AudioSource>();
        camera.AddComponent<InstertitialReklam>();
        camera.AddComponent<BannerReklam>();
        GameObject light = Node("Directional Light", null, new Vector3(0, 30, 0));
        light.AddComponent<Light>();
        // A 600 by 600 box one unit thick centred at y -0.5, so its top face lies at y 0, the
        // height at which trenches, slots and enemies are placed.
        BoxCollider ground = Node("Ground", null, new Vector3(0, -0.5f, 0)).AddComponent<BoxCollider>();
        ground.size = new Vector3(600, 1, 600);

        game.trenches = new List<Transform>();
        for (int i = 0; i < laneZ.Length; i++)
        {
            // One trench per laneZ entry at x -30, so Trench0 is at z -43, Trench1 at -20 and
            // Trench2 at 0.
            Transform trench = Node("Trench" + i, null, new Vector3(-30, 0, laneZ[i])).transform;
            for (int slot = 0; slot < 4; slot++)
            {
                // Four soldier slots along the trench at local z -4.5, -1.5, 1.5 and 4.5, three
                // apart; they pair with the four "+ Soldier" markers built in BuildMenus.
                Node("Slot" + slot, trench, new Vector3(1, 0, -4.5f + 3 * slot));
            }
            // The fifth slot sits 5 ahead on x at the trench's centre and pairs with Slot4Marker,
            // the "+ Barrier" marker.
            Node("Slot4", trench, new Vector3(5, 0, 0));
            game.trenches.Add(trench);
        }
        // Only Trench2 gets an AudioSource of its own.
        game.trenches[2].gameObject.AddComponent<AudioSource>();
        // After the three trenches the list holds the two missile positions, so trenches[3] is
        // MissilePos1 and trenches[4] is MissilePos2.
        game.trenches.Add(Node("MissilePos1", null, new Vector3(-35, 0, 12.5f)).transform);
        game.trenches.Add(Node("MissilePos2", null, new Vector3(-35, 0, -43)).transform);
        // One z per trenches entry in the same order: the three lanes, then 12 for MissilePos1
        // (its 12.5 truncated to an int) and -43 for MissilePos2.
        game.slotPosZ = new List<int> { -43, -20, 0, 12, -43 };
        game.currentLevel = 1;
        game.attackVoices = new[] { Clip("AttackVoice1", 2), Clip("AttackVoice2", 2) };
        game.winVoices = new[] { Clip("WinVoice1", 2), Clip("WinVoice2", 2) };

        // The canvas root is placed at (640, 360) and children are offset from it, so the HUD's
        // Money label at (-480, 330) lands at (160, 690).
        Transform canvas = UI("Canvas", null, 640, 360).transform;
        // BuildMenus fills this list through Panel in creation order, so the indexes used below
        // follow that order; index 3 is StorePanel.
        game.panels = new List<GameObject>();
        BuildMenus(game, canvas);

        // Player's Find skips any root named Prefabs, so a click command never targets a template
        // under it.
        prefabs = Node("Prefabs", null, Vector3.zero, false).transform;
        BuildStore(game, camera.transform, light);
        // Index 0 is the helicopter and index 1 the bombardment, the same order as the two
        // SpecialBar buttons.
        game.specialItems = new List<GameObject> { Helicopter(), Bombardment() };
        // StorePanel's first child is the Store object; BuildStore has just added the Store
        // component there, so this lookup only works after that call.
        game.panels[3].transform.GetChild(0).GetComponent<Store>().gameSpecials = game.specialItems;
        // The two levels differ in where the vehicles start, the enemies' health, the preemptive
        // score and the rank image.
        game.levels = new List<GameObject>
        {
            Level("Level1", 140, 20, 16, "Rank1"),
            Level("Level2", 150, 30, 20, "Rank2"),
        };
    }

    /// <summary>
    /// Each Panel call appends to game.panels, so creation order here is the index order:
    /// ActionMenu 0, SlotMarkers 1, MissileMarker 2, StorePanel 3, HUD 4, SpecialBar 5, Report 6,
    /// GameOver 7, Pause 8, Settings 9, CampaignEnd 10. Adding, removing or moving a panel shifts
    /// every later index, including the panels[3] lookups in Build and BuildStore.
    /// </summary>
    static void BuildMenus(GameManager game, Transform canvas)
    {
        Transform actions = Panel(game, canvas, "ActionMenu", true);
        string[] choices = { "Trench0Button", "Trench1Button", "Trench2Button", "MissilePos1Button", "MissilePos2Button", "MinesButton", "SpecialsButton" };
        // choices and overview are parallel: row i of overview holds the x and y of button i, so
        // Trench0Button goes to (-56.4, 170.1), and both must keep the same length.
        float[,] overview = { { -56.4f, 170.1f }, { -92.3f, 131 }, { -135, 84.8f }, { -195.1f, 19.2f }, { -313.6f, -112.6f }, { -217.1f, 157 }, { -289.5f, 107 } };
        for (int i = 0; i < choices.Length; i++)
        {
            // Each button's sprite is looked up under the button's own name.
            Picture(choices[i], actions, overview[i, 0], overview[i, 1], 40, 40, Art(choices[i]));
        }
        Label("PlayButton", actions, 250, -150, "Play");
        Label("Overview", actions, 0, 200, "Choose a trench");
        Label("BackButton", actions, -250, -150, "Back", false);

        Transform markers = Panel(game, canvas, "SlotMarkers", false);
        // One marker per trench slot, all at the panel's origin: four soldier markers, then
        // Slot4Marker for the fifth slot.
        for (int i = 0; i < 4; i++)
        {
            Label("Slot" + i + "Marker", markers, 0, 0, "+ Soldier");
        }
        Label("Slot4Marker", markers, 0, 0, "+ Barrier");
        Label("Missile", Panel(game, canvas, "MissileMarker", false), 0, 0, "+ Missile");

        Transform store = Panel(game, canvas, "StorePanel", false);
        // The Store object must stay StorePanel's first child, because Build and BuildStore reach
        // it with GetChild(0).
        Label("Description", UI("Store", store, 150, 0).transform, 0, 0, "");
        Label("NextButton", store, 250, -100, ">");
        Label("BackButton", store, 50, -100, "<");
        Label("DoneButton", store, 250, -200, "Done");
        Label("Price", UI("BuyButton", store, 150, -200).transform, 0, 0, "");

        Transform hud = Panel(game, canvas, "HUD", true);
        Label("MoneyLabel", hud, -560, 330, "Money");
        Label("SoldierLabel", hud, -560, 300, "Soldiers");
        Label("Money", hud, -480, 330, " $1500");
        Label("Soldiers", hud, -480, 300, "0");
        Label("Level", hud, 0, 330, "");
        // Held by GameManager as a RectTransform; the picture starts 0 wide and 33.8 high.
        game.cityHealthRect = (RectTransform)Picture("CityHealth", hud, 400, 330, 0, 33.8f).transform;

        Transform specials = Panel(game, canvas, "SpecialBar", true);
        string[] strikes = { "HelicopterButton", "BombardmentButton" };
        for (int i = 0; i < strikes.Length; i++)
        {
            // The two strike buttons stack on the right at y 100 and 20, each with a Stock count
            // label reading "0", and start hidden; their order matches specialItems.
            Transform button = Picture(strikes[i], specials, 560, 100 - 80 * i, 60, 60, Art(strikes[i])).transform;
            Label("Stock", button, 20, -20, "0");
            button.gameObject.SetActive(false);
        }

        Transform report = Panel(game, canvas, "Report", false);
        Transform sheet = UI("Sheet", report, 0, 0).transform;
        Label("Title", sheet, 0, 250, "Report");
        Label("ReportText", sheet, 0, 50, "");
        Label("Bonus", sheet, 200, -150, "").gameObject.AddComponent<Outline>();
        // The three medal pictures share one spot and all start hidden; each name and sprite
        // follows its value, as in Medal200.
        int[] medals = { 100, 200, 300 };
        foreach (int medal in medals)
        {
            Picture("Medal" + medal, sheet, 100, -150, 80, 80, Art("Medal" + medal)).gameObject.SetActive(false);
        }
        // The rank picture exists, but its Image starts disabled and no sprite is given here.
        Picture("Rank", sheet, -200, -150, 100, 100).enabled = false;
        Label("NextButton", report, 250, -300, "Next");

        Transform gameOver = Panel(game, canvas, "GameOver", false);
        Transform lost = UI("Sheet", gameOver, 0, 0).transform;
        Label("Title", lost, 0, 200, "Game Over");
        Label("Text", lost, 0, 100, "The city has fallen.");
        Picture("Rank", lost, 0, -50, 100, 100).enabled = false;
        Label("TryAgainButton", gameOver, -100, -250, "Try Again");
        Label("MainMenuButton", gameOver, 100, -250, "Main Menu");

        Transform pause = Panel(game, canvas, "Pause", false);
        Label("ContinueButton", pause, 0, 50, "Continue");
        Label("Sure", UI("Confirm", pause, 0, -50, false).transform, 0, 0, "Are you sure?");

        Transform settings = Panel(game, canvas, "Settings", false);
        Transform sound = UI("Game", settings, -200, 0).transform;
        Label("SoundLabel", sound, 0, 60, "Sound");
        // Wire records the slider with its handler in SceneKit.Wired. Player's Click looks up that
        // pair and moves the slider instead of calling the handler, but only while the slider is
        // active in the hierarchy.
        Wire(Bar("SoundSlider", sound, 0, 30), game.SoundSettings);
        Label("EffectsLabel", sound, 0, -10, "Effects");
        Bar("EffectsSlider", sound, 0, -40);
        Transform video = UI("Video", settings, 200, 0).transform;
        Label("BrightnessLabel", video, 0, 120, "Brightness");
        Wire(Bar("BrightnessSlider", video, 0, 90), game.BrightnessSettings);
        Label("GammaLabel", video, 0, 50, "Gamma");
        Wire(Bar("GammaSlider", video, 0, 20), game.GammaSettings);
        Label("QualityLabel", video, 0, -20, "Quality");
        Label("Low", video, -100, -60, "Low");
        Label("Medium", video, 0, -60, "Medium");
        Label("High", video, 100, -60, "High");
        Picture("QualityMarker", video, 0, -60, 90, 30, Art("Marker"));
        Label("Close", settings, 0, -250, "Close"); // wired to the panel's own SetActive(false)

        Transform end = Panel(game, canvas, "CampaignEnd", false);
        Transform won = UI("Sheet", end, 0, 0).transform;
        Label("Title", won, 0, 200, "Victory");
        Label("Text", won, 0, 100, "The city stands.");
        Picture("Rank", won, 0, -50, 100, 100).enabled = false;
    }

    /// <summary>
    /// Creates a panel at the canvas origin, registers it in game.panels and returns its transform
    /// so children can be added to it.
    /// </summary>
    static Transform Panel(GameManager game, Transform canvas, string name, bool active)
    {
        GameObject panel = UI(name, canvas, 0, 0, active);
        game.panels.Add(panel);
        return panel.transform;
    }

    /// <summary>
    /// Fills the Store on StorePanel's first child with the camera, the light, a preview stage and
    /// two sets of templates: tagged previews to show and the game objects placed on purchase.
    /// Needs BuildMenus to have run and prefabs to be set.
    /// </summary>
    static void BuildStore(GameManager game, Transform camera, GameObject light)
    {
        Store store = game.panels[3].transform.GetChild(0).gameObject.AddComponent<Store>();
        store.mainCamTransform = camera;
        store.directionLight = light;
        // The preview stage is placed 200 below the field, and ItemParent sits 0.06 above the
        // stage's origin.
        store.itemParent = Node("ItemParent", Node("PreviewStage", null, new Vector3(0, -200, 0), false).transform, new Vector3(0, 0.06f, 0)).transform;
        // Previews: 6 soldiers tagged Respawn, 3 barriers tagged Building, 3 missiles tagged
        // Missile, and four specials, with the two mine previews ahead of the two special ones.
        store.soldiers = Previews("SoldierPreview", "Respawn", 6);
        store.barriers = Previews("BarrierPreview", "Building", 3);
        store.missiles = Previews("MissilePreview", "Missile", 3);
        store.specials = Previews("MinePreview", "Mine", 2);
        store.specials.AddRange(Previews("SpecialPreview", "Special", 2));

        // From the Store's descriptions: power, speed and range; a higher speed shoots faster.
        int[,] soldiers = { { 35, 45, 30 }, { 40, 50, 35 }, { 50, 60, 40 }, { 60, 75, 50 }, { 75, 85, 45 }, { 90, 15, 85 } };
        store.gameSoldiers = new List<GameObject>();
        for (int i = 0; i < 6; i++)
        {
            // Rows become Soldier calls in order, so gameSoldiers[i] matches soldier preview i.
            store.gameSoldiers.Add(Soldier("Soldier" + i, soldiers[i, 0], soldiers[i, 1], soldiers[i, 2]));
        }
        store.gameBarriers = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            GameObject barrier = Node("Barrier" + i, prefabs, Vector3.zero);
            barrier.tag = "Building";
            BoxCollider box = barrier.AddComponent<BoxCollider>();
            // The box is 1 deep, 8 long along z and 1.5 high, and its centre is raised 0.75 so it
            // rests on the ground. It shares the Building tag with the barrier previews.
            box.center = new Vector3(0, 0.75f, 0);
            box.size = new Vector3(1, 1.5f, 8);
            store.gameBarriers.Add(barrier);
        }
        // Power, speed and range from the descriptions: speed is the wait between scans.
        int[,] missiles = { { 275, 10, 10 }, { 340, 8, 15 }, { 500, 6, 20 } };
        store.gameMissiles = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            store.gameMissiles.Add(MissileLauncher("MissileLauncher" + i, missiles[i, 0], missiles[i, 1], missiles[i, 2]));
        }
        // Index 0 is the plain mine and index 1 the remote mine.
        store.gameMine = new List<GameObject> { Mine("Mine", false), Mine("RemoteMine", true) };
    }

    /// <summary>
    /// Makes count templates under prefabs named name0 to name(count-1), all with the same tag;
    /// each call returns a new list, and a count of 0 yields an empty one.
    /// </summary>
    static List<GameObject> Previews(string name, string tag, int count)
    {
        var previews = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            GameObject preview = Node(name + i, prefabs, Vector3.zero);
            preview.tag = tag;
            previews.Add(preview);
        }
        return previews;
    }

    /// <summary>
    /// Maps store stats to Milis values with integer division: damage is power/10 minus and plus 1,
    /// speed is (100 - speed)/15, and range is halved. The first soldier, 35/45/30, gets damage 2
    /// to 4, speed 55/15 = 3 and range 15; the last, 90/15/85, gets 8 to 10, speed 5 and range 42.
    /// </summary>
    static GameObject Soldier(string name, int power, int speed, int range)
    {
        GameObject soldier = Node(name, prefabs, Vector3.zero);
        soldier.tag = "YpgMilis";
        soldier.AddComponent<Animator>();
        soldier.AddComponent<AudioSource>().clip = Clip("Rifle", 0.4f);
        Milis milis = soldier.AddComponent<Milis>();
        milis.muzzleFlash = Node("MuzzleFlash", soldier.transform, new Vector3(0, 1.2f, 0.8f)).AddComponent<ParticleSystem>();
        milis.damageMin = (sbyte)(power / 10 - 1);
        milis.damageMax = (sbyte)(power / 10 + 1);
        milis.speed = (100 - speed) / 15;
        milis.range = range / 2;
        return soldier;
    }

    /// <summary>
    /// Builds a launcher from a turret carrying the rocket, a separate radar, and an explosion with
    /// a light that is built with false. Power, speed and range pass through unchanged, unlike in
    /// Soldier; rocket radius 8, rocket speed 1.5 and radarGuard are the same for all three
    /// launchers.
    /// </summary>
    static GameObject MissileLauncher(string name, int power, int speed, int range)
    {
        GameObject launcher = Node(name, prefabs, Vector3.zero);
        Missile missile = launcher.AddComponent<Missile>();
        missile.turret = Node("Turret", launcher.transform, new Vector3(0, 1, 0)).transform;
        missile.radar = Node("Radar", launcher.transform, new Vector3(0.8f, 2, 0)).transform;
        // The rocket is parented to the turret so it turns with it, and it starts yawed 55
        // degrees.
        missile.rocket = Node("Rocket", missile.turret, new Vector3(-0.7592697f, 0.5535946f, -1.140438f)).transform;
        missile.rocket.localRotation = Quaternion.Euler(0, 55, 0);
        missile.rocket.gameObject.AddComponent<AudioSource>().clip = Clip("RocketLaunch", 2);
        missile.smoke = Node("Smoke", missile.rocket, Vector3.zero).AddComponent<ParticleSystem>();
        missile.explosion = Node("Explosion", launcher.transform, Vector3.zero, false).transform;
        missile.explosionLight = missile.explosion.gameObject.AddComponent<Light>();
        missile.explosionLight.intensity = 2;
        missile.power = power;
        missile.speed = speed;
        missile.range = range;
        missile.rocketRadius = 8;
        missile.rocketSpeed = 1.5f;
        missile.radarGuard = true;
        return launcher;
    }

    static GameObject Mine(string name, bool remote)
    {
        // Mine templates sit 100 below the ground.
        GameObject gameObject = Node(name, prefabs, new Vector3(0, -100, 0));
        Mine mine = gameObject.AddComponent<Mine>();
        gameObject.AddComponent<AudioSource>().clip = Clip("MineBeep", 1);
        // Only the plain mine gets a collider, a 3 by 1 by 3 trigger box standing on the ground;
        // the remote mine has none and gets a Detonate button instead.
        if (!remote)
        {
            BoxCollider box = gameObject.AddComponent<BoxCollider>();
            box.center = new Vector3(0, 0.5f, 0);
            box.size = new Vector3(3, 1, 3);
            box.isTrigger = true;
        }
        Node("Model", gameObject.transform, Vector3.zero).AddComponent<MeshRenderer>();
        mine.description = Label("Description", gameObject.transform, 0, 0, remote ? "Tap where the remote mine goes" : "Tap where the mine goes").transform;
        if (remote)
        {
            mine.triggerButton = Label("TriggerButton", gameObject.transform, 0, 0, "Detonate").transform;
        }
        mine.explosion = Node("Explosion", gameObject.transform, Vector3.zero, false).transform;
        mine.explosionLight = mine.explosion.gameObject.AddComponent<Light>();
        mine.explosionLight.intensity = 2;
        mine.explosionSound = Clip("MineExplosion", 2);
        // Both kinds deal 800 within a radius of 6.
        mine.damage = 800;
        mine.mineRadius = 6;
        return gameObject;
    }

    /// <summary>
    /// The template starts at (-80, 25, -20), far to the -x side and 25 up. Its sounds are split
    /// over three sources: lock-on on the root, rocket launch on the body and the mini gun on the
    /// gun, while the motor clip is only stored. The two rockets, one on each side with its own
    /// smoke, are built with false, as is the explosion.
    /// </summary>
    static GameObject Helicopter()
    {
        GameObject gameObject = Node("Helicopter", prefabs, new Vector3(-80, 25, -20));
        Helicopter helicopter = gameObject.AddComponent<Helicopter>();
        gameObject.AddComponent<AudioSource>().clip = Clip("LockOn", 1);
        Transform body = Node("Body", gameObject.transform, Vector3.zero).transform;
        body.gameObject.AddComponent<AudioSource>().clip = Clip("RocketLaunch", 2);
        helicopter.propTransform = Node("Prop", body, new Vector3(0, 2, 0)).transform;
        helicopter.miniPropTransform = Node("TailProp", body, new Vector3(0, 1, -6)).transform;
        helicopter.miniGun = Node("MiniGun", body, new Vector3(0, -1, 2)).transform;
        helicopter.miniGun.gameObject.AddComponent<AudioSource>().clip = Clip("MiniGun", 0.5f);
        helicopter.miniGun.gameObject.AddComponent<LineRenderer>();
        helicopter.crosshair = Picture("Crosshair", gameObject.transform, 0, 0, 300, 300, Art("Crosshair")).transform;
        helicopter.description = Label("Description", gameObject.transform, 0, 0, "Tap a target for the helicopter").transform;
        helicopter.motorSound = Clip("HelicopterMotor", 5);
        helicopter.rocket = Node("Rocket", gameObject.transform, new Vector3(-1.5f, -1, 1), false).transform;
        helicopter.smoke = Node("Smoke", helicopter.rocket, Vector3.zero).AddComponent<ParticleSystem>();
        helicopter.rocket2 = Node("Rocket2", gameObject.transform, new Vector3(1.5f, -1, 1), false).transform;
        helicopter.smoke2 = Node("Smoke", helicopter.rocket2, Vector3.zero).AddComponent<ParticleSystem>();
        helicopter.explosion = Node("Explosion", gameObject.transform, Vector3.zero, false).transform;
        helicopter.explosionLight = helicopter.explosion.gameObject.AddComponent<Light>();
        return gameObject;
    }

    /// <summary>
    /// Three bombs 4 apart, at x -4, 0 and 4 and 15 up, each with its own explosion and light, all
    /// built with false. childTransforms, explosions and explosionLights are index-aligned and all
    /// sized 3.
    /// </summary>
    static GameObject Bombardment()
    {
        GameObject gameObject = Node("Bombardment", prefabs, new Vector3(0, 0, -100));
        Bombardment bombardment = gameObject.AddComponent<Bombardment>();
        bombardment.childTransforms = new Transform[3];
        bombardment.explosions = new Transform[3];
        bombardment.explosionLights = new Light[3];
        for (int i = 0; i < 3; i++)
        {
            Transform bomb = Node("Bomb" + i, gameObject.transform, new Vector3(-4 + 4 * i, 15, 0), false).transform;
            bomb.gameObject.AddComponent<AudioSource>();
            Node("Model", bomb, Vector3.zero);
            bombardment.childTransforms[i] = bomb;
            bombardment.explosions[i] = Node("Explosion", bomb, Vector3.zero, false).transform;
            bombardment.explosionLights[i] = bombardment.explosions[i].gameObject.AddComponent<Light>();
        }
        bombardment.crosshair = Picture("Crosshair", gameObject.transform, 0, 0, 100, 100, Art("Crosshair")).transform;
        bombardment.description = Label("Description", gameObject.transform, 0, 0, "Tap where the bombs fall").transform;
        bombardment.bombSounds = new[] { Clip("BombFall", 1), Clip("BombExplosion", 2) };
        // 1500 damage in a radius of 8, against the mine's 800 in 6.
        bombardment.damage = 1500;
        bombardment.bombRadius = 8;
        return gameObject;
    }

    // A level: the convoy (a tank, a panzer and their escorts) as child 0 and the lone infantry
    // with a bomb car as child 1; vehicles start at vehicleX, and health is the infantry's.
    static GameObject Level(string name, float vehicleX, short health, sbyte preemptiveScore, string rank)
    {
        GameObject gameObject = Node(name, prefabs, Vector3.zero);
        LevelManager level = gameObject.AddComponent<LevelManager>();
        // One flag per lane, all true.
        level.waysConditions = new[] { true, true, true };
        level.preemptiveScore = preemptiveScore;
        level.rankImg = Art(rank);

        Transform convoy = Node("Convoy", gameObject.transform, Vector3.zero).transform;
        // The tank takes lane 1 at vehicleX and the panzer lane 2 five further out. The escorts
        // follow in the same lanes, 2 and 7 past vehicleX and shifted 3 on z, so Level1's 140 puts
        // them at x 140, 145, 142 and 147.
        Vehicle("Tank", convoy, level, new Vector3(vehicleX, 0, laneZ[1]), 10, 1, 0, 40, 50);
        Vehicle("Panzer", convoy, level, new Vector3(vehicleX + 5, 0, laneZ[2]), 8, 2, 1, 58, 66);
        Enemy("Escort1", convoy, level, 1, false, vehicleX + 2, 3, health, 20, 60, 68);
        Enemy("Escort2", convoy, level, 2, false, vehicleX + 7, 3, health, 20, 60, 68);

        Transform infantry = Node("Infantry", gameObject.transform, Vector3.zero).transform;
        for (int lane = 0; lane < laneZ.Length; lane++)
        {
            // One lone infantry per lane at x 80, 82 and 84, closer than the convoy; each takes
            // the level's health.
            Enemy("Infantry" + lane, infantry, level, (sbyte)lane, true, 80 + 2 * lane, 0, health, 40, 62, 70);
        }
        // In both levels the bomb car starts in lane 0 at x 150.
        BombCar(infantry, level, 150, 0);

        level.tankNumber = 1;
        level.panzerNumber = 1;
        // Five foot enemies: the two escorts plus three lone infantry, while the one tank and one
        // panzer match the two Vehicle calls.
        level.milisNumber = 5;
        return gameObject;
    }

    /// <summary>
    /// target1 and target2 are trench indexes: the tank gets 1 and 0, the panzer 2 and 1.
    /// minStation and maxStation bound a range that is 40 to 50 for the tank and 58 to 66 for the
    /// panzer.
    /// </summary>
    static void Vehicle(string name, Transform group, LevelManager level, Vector3 position, sbyte health, sbyte target1, sbyte target2, sbyte minStation, sbyte maxStation)
    {
        GameObject gameObject = Node(name, group, position);
        gameObject.tag = "Vehicle";
        BoxCollider box = gameObject.AddComponent<BoxCollider>();
        // A box 6 long and 3.5 deep, 2.5 high and lifted 1.25 so it rests on the ground.
        box.center = new Vector3(0, 1.25f, 0);
        box.size = new Vector3(6, 2.5f, 3.5f);
        AudioSource audio = gameObject.AddComponent<AudioSource>();
        MilitaryVehicle vehicle = gameObject.AddComponent<MilitaryVehicle>();
        Transform model = Node("Model", gameObject.transform, Vector3.zero).transform;
        Node("Wreck", gameObject.transform, Vector3.zero, false);
        vehicle.turret = Node("Turret", model, new Vector3(0, 2, 0)).transform;
        // The turret is given a world yaw of -90 degrees, which points its forward toward -x and
        // the trenches.
        vehicle.turret.rotation = Quaternion.Euler(0, -90, 0);
        vehicle.muzzleFlash = Node("MuzzleFlash", vehicle.turret, new Vector3(0, 0, 3)).AddComponent<ParticleSystem>();
        // The engine clip is picked by vehicle name, as in TankEngine; the turret-turn and cannon
        // clips are shared.
        vehicle.soundsList = new[] { Clip(name + "Engine", 3), Clip("TurretTurn", 2), Clip("Cannon", 1.5f) };
        vehicle.audio = audio;
        vehicle.health = health;
        vehicle.targetTrench1 = target1;
        vehicle.targetTrench2 = target2;
        vehicle.minStation = minStation;
        vehicle.maxStation = maxStation;
        vehicle.levelMenager = level;
    }

    /// <summary>
    /// lane indexes laneZ directly, so it must be 0 to 2; dz shifts the enemy off the lane's
    /// centre.
    /// </summary>
    static void Enemy(string name, Transform group, LevelManager level, sbyte lane, bool alone, float x, float dz, short health, short damage, float stationMin, float stationMax)
    {
        GameObject gameObject = Node(name, group, new Vector3(x, 0, laneZ[lane] + dz));
        // A yaw of -90 turns forward from +z to -x, facing the trenches.
        gameObject.transform.rotation = Quaternion.Euler(0, -90, 0);
        gameObject.tag = "Enemy";
        gameObject.AddComponent<Animator>();
        gameObject.AddComponent<AudioSource>();
        // Kinematic, so physics does not move the body, while its collider still takes part in
        // contacts.
        gameObject.AddComponent<Rigidbody>().isKinematic = true;
        BoxCollider box = gameObject.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 1, 0);
        box.size = new Vector3(0.8f, 2, 0.8f);
        EnemyMilis enemy = gameObject.AddComponent<EnemyMilis>();
        // Spine at y 1 and Head at 1.6 get box colliders that start disabled and kinematic
        // rigidbodies, so they stay inert beside the body's own box; ragCol and ragRig are
        // index-aligned.
        string[] bones = { "Spine", "Head" };
        enemy.ragCol = new Collider[bones.Length];
        enemy.ragRig = new Rigidbody[bones.Length];
        for (int i = 0; i < bones.Length; i++)
        {
            GameObject bone = Node(bones[i], gameObject.transform, new Vector3(0, 1 + 0.6f * i, 0));
            BoxCollider boneBox = bone.AddComponent<BoxCollider>();
            boneBox.size = new Vector3(0.4f, 0.5f, 0.3f);
            boneBox.enabled = false;
            enemy.ragCol[i] = boneBox;
            enemy.ragRig[i] = bone.AddComponent<Rigidbody>();
            enemy.ragRig[i].isKinematic = true;
        }
        enemy.muzzleFlash = Node("MuzzleFlash", gameObject.transform, new Vector3(0, 1.3f, 0.7f)).AddComponent<ParticleSystem>();
        enemy.levelManager = level;
        enemy.wayIndex = lane;
        enemy.aloneMode = alone;
        enemy.health = health;
        enemy.damage = damage;
        enemy.stationMin = stationMin;
        enemy.stationMax = stationMax;
        enemy.weaponSoundList = new[] { Clip("Kalashnikov", 0.6f), Clip("Rifle", 0.4f) };
        enemy.voiceSoundList = new[] { Clip("Shout1", 1.5f), Clip("Shout2", 1.5f) };
        enemy.fireVoiceList = new[] { Clip("FireShout", 1) };
        enemy.escapeSoundList = new[] { Clip("Retreat", 1.5f) };
    }

    /// <summary>
    /// lane picks the starting z from laneZ and also becomes targetTrench, so the car aims at the
    /// trench in its own lane.
    /// </summary>
    static void BombCar(Transform group, LevelManager level, float x, sbyte lane)
    {
        GameObject gameObject = Node("BombCar", group, new Vector3(x, 0, laneZ[lane]));
        gameObject.tag = "Car";
        BoxCollider box = gameObject.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 0.75f, 0);
        box.size = new Vector3(4, 1.5f, 2);
        BombCar car = gameObject.AddComponent<BombCar>();
        Node("Model", gameObject.transform, Vector3.zero);
        Node("Wreck", gameObject.transform, Vector3.zero, false);
        car.explosion = Node("Explosion", gameObject.transform, Vector3.zero, false);
        car.explosionLight = car.explosion.AddComponent<Light>();
        car.audio = gameObject.AddComponent<AudioSource>();
        car.soundsList = new[] { Clip("CarBomb", 2) };
        // Health is fixed at 5 whatever the level.
        car.health = 5;
        car.targetTrench = lane;
        car.levelMenager = level;
    }
}
