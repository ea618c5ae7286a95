/*
 * Builds each scene's objects in code. Register maps build indexes to builder methods. Mission and
 * Survival create ground, camera, UI, characters, spawn points and prefabs, and add the controller
 * that drives the scene with its fields pointing at those objects. Small helpers keep construction
 * uniform. New makes a tagged, parented, positioned object, Add attaches a component and fills its
 * fields, and Box adds a collider. Row and Points lay out numbered objects along x, and Agent,
 * Archer and Helper assemble the enemy and helper prefabs. Scripts reach some objects by child
 * index, so reordering children changes what they find.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The build's scenes, made in code as Unity would load them: every object that the scripts reach
/// by field, tag, name and child index, with prefabs and blank placeholders for the art.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// Index 0 has no objects; indexes 2 and 3 are built by the same method, so both survival
		// scenes are alike.
		Engine.AddScene(0, "MainMenu", () => { });
		Engine.AddScene(1, "Mission", Mission);
		Engine.AddScene(2, "Survival", Survival);
		Engine.AddScene(3, "Survival2", Survival);
	}

	/// <summary>
	/// Local position is set after parenting, so x, y and z are relative to the parent; active
	/// false builds the object switched off from the start.
	/// </summary>
	static GameObject New(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		if (parent) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// The setter runs right after AddComponent, so the component's fields are filled before it is
	/// returned.
	/// </summary>
	static T Add<T>(GameObject go, Action<T> set = null) where T : Component, new()
	{
		var c = go.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	static GameObject Box(GameObject go, float x, float y, float z, bool trigger = false)
	{
		// Size is the full extent, so a 2 by 2 by 2 box reaches 1 from the centre on each axis.
		Add<BoxCollider>(go, b => { b.size = new Vector3(x, y, z); b.isTrigger = trigger; });
		return go;
	}

	static GameObject[] Row(string name, int count, GameObject parent = null, bool active = true)
	{
		var all = new GameObject[count];
		// Example: Row("WinPart", 10, win) makes WinPart0 to WinPart9 under win at local x 0, 2,
		// …, 18.
		for (int i = 0; i < count; i++) all[i] = New(name + i, parent, i * 2, active: active);
		return all;
	}

	static GameObject Ui(string name, GameObject parent = null, bool active = true)
	{
		var go = New(name, parent, active: active);
		Add<Image>(go);
		return go;
	}

	static GameObject Label(string name, GameObject parent)
	{
		var go = New(name, parent);
		Add<Text>(go);
		return go;
	}

	static T Asset<T>(string name) where T : UnityEngine.Object, new() { return new T { name = name }; }

	/// <summary>A controller from state and tag pairs; the states played once go back to the one named after them.</summary>
	static RuntimeAnimatorController Controller(string name, string[] stateTags, string back = null, params string[] once)
	{
		var c = Asset<RuntimeAnimatorController>(name);
		// Names come in state, tag pairs, and an odd last name is ignored; EnemyController maps
		// idle to idle, Attacking to attack and React to react.
		for (int i = 0; i + 1 < stateTags.Length; i += 2) c.tags[stateTags[i]] = stateTags[i + 1];
		// Each once-only state exits to back, so EnemyController sends React back to Attacking;
		// with no once states, as for the rifle, no exits are set.
		foreach (var state in once) c.exits[state] = back;
		return c;
	}

	static GameObject Effect(string name) { return Engine.Prefab(new GameObject(name)); }

	static GameObject Agent(string name, float stop, float speed, RuntimeAnimatorController controller, Action<Shooter> set)
	{
		// Every agent, helpers and police included, gets the Enemy tag and a solid 1 by 2 by 1
		// box.
		var go = Engine.Prefab(Box(New(name, tag: "Enemy"), 1, 2, 1));
		Add<Animator>(go, a => a.runtimeAnimatorController = controller);
		// A stopping distance above the Shooter's castleStoppingDistance is lowered to it in
		// Shooter.Update; archers use 8 against a default of 8.
		Add<NavMeshAgent>(go, n => { n.stoppingDistance = stop; n.speed = speed; });
		Add<AudioSource>(go);
		Add<Shooter>(go, set);
		return go;
	}

	/// <summary>An archer, or with tank set a tank, that fires arrows from its bow.</summary>
	static GameObject Archer(string name, bool tank, RuntimeAnimatorController controller, RuntimeAnimatorController combat)
	{
		// Tank or archer: speed 2 or 3.5, lives 40 or 20, damage 2 or 1. Since Shooter takes
		// damage / 100 of Life per attack loop, a tank hit costs 0.02 and an archer's 0.01.
		var go = Agent(name, 8, tank ? 2 : 3.5f, controller, s => { s.lives = tank ? 40 : 20; s.damage = tank ? 2 : 1; });
		// ArrowSpawner sits under Bow, at local height 1 and 2.2 ahead for a tank or 0.8 for an
		// archer.
		var spawner = New("ArrowSpawner", New("Bow", go), 0, 1, tank ? 2.2f : 0.8f);
		// Both projectiles are small trigger boxes with a Rigidbody, so Unity reports their
		// trigger contacts.
		var arrow = Engine.Prefab(Box(New("Arrow"), 0.2f, 0.2f, 0.2f, true));
		Add<Rigidbody>(arrow);
		Add<Arrow>(arrow);
		var flight = Engine.Prefab(Box(New("ArrowFlight"), 0.2f, 0.2f, 0.2f, true));
		Add<Rigidbody>(flight);
		Add<bulletCollision>(flight);
		Add<FireController>(go, f => { f.arrow = arrow; f.animationArrow = flight; f.arrowSpawner = spawner.transform; f.combatController = combat; f.fireRate = 0.5f; f.amITank = tank; });
		return go;
	}

	static GameObject Helper(RuntimeAnimatorController controller)
	{
		// Helpers stop and attack within 3 and move at 10. Being amIPlayerHelper, they take no
		// Life from the player and count no kill when they die.
		var go = Agent("Helper", 3, 10, controller, s => { s.amIPlayerHelper = true; s.minAttackDistance = 3; s.castleStoppingDistance = 3; });
		Add<FollowPlayer>(go);
		return go;
	}

	static RuntimeAnimatorController EnemyController(string name = "Enemy") { return Controller(name, new[] { "idle", "idle", "Attacking", "attack", "React", "react" }, "Attacking", "React"); }

	static Transform[] Points(string name, int count, float x, float z)
	{
		var all = new Transform[count];
		// Example: Points("TankPoint", 4, -20, 30) places TankPoint0 to TankPoint3 at x -20, -17,
		// -14, -11, z 30, with no parent.
		for (int i = 0; i < count; i++) all[i] = New(name + i, null, x + i * 3, 0, z).transform;
		return all;
	}

	/// <summary>The mission scene (build index 1), driven by CustomContoller on the MainCamera.</summary>
	public static void Mission()
	{
		// Every combat attack state tags as Action and, like React, returns to idle after playing
		// once; the rifle controller has no once-only states.
		var combat = Controller("Combat", new[] { "idle", "idle", "Attacking", "Action", "Punch2", "Action", "Kick", "Action", "magic", "Action", "React", "react" }, "idle", "Attacking", "Punch2", "Kick", "magic", "React");
		var rifle = Controller("Rifle", new[] { "idle", "idle", "React", "react" });
		// A 2000 by 1 by 2000 solid box centred at y -0.5 puts the walkable top face at y 0.
		Box(New("Ground", y: -0.5f), 2000, 1, 2000);
		Add<Image>(New("BloodScreen", tag: "blood"), i => i.enabled = false);

		var manager = New("GameManager");
		// The HUD and its Kills and Clock parts start inactive.
		var hud = Ui("HUD", active: false);
		var greenBar = Add<Image>(New("LifeBar", hud));
		var kills = New("Kills", hud, active: false);
		Add<RectTransform>(kills);
		var killed = Label("EnemiesKilled", kills);
		var total = Label("TotalEnemies", kills);
		var time = Label("Time", New("Clock", hud, active: false));
		var bloodBar = Add<Image>(New("HungerBar", hud));
		New("Extra", hud, active: false);
		// Cash sits at the root, outside the HUD, so it stays visible while the HUD is off.
		var cash = Label("Cash", null);

		var enemy = Archer("Enemy", false, EnemyController(), EnemyController("Combat"));
		var tank = Archer("Tank", true, EnemyController(), EnemyController("Combat"));
		// EnemySpawner and PlayerSpawner spawn in Start, which Unity runs only once a component is
		// enabled, so these wait until switched on.
		Add<EnemySpawner>(manager, s => { s.enabled = false; s.prefab = enemy; });
		Add<TankSpawner>(manager, s => { s.enabled = false; s.prefab = tank; s.points = Points("TankPoint", 4, -20, 30); });
		Add<PlayerSpawner>(manager, s => { s.enabled = false; s.prefab = Helper(EnemyController()); s.points = Points("HelperPoint", 2, 3, -3); });
		Add<PlayerHealthSystem>(manager, h => { h.greenBar = greenBar; h.bloodBar = bloodBar; h.attackTag = "Enemy"; });

		var alert = New("BombAlert", active: false);
		var bombSound = New("BombSound", active: false);
		var blastSound = New("BlastSound", active: false);
		var carPick = New("CarPick", active: false);
		// Player fills guns for characters 0 to 2; character 3 receives null and gets no gun
		// object.
		var guns = new GameObject[3];
		var players = new GameObject[4];
		for (int i = 0; i < 4; i++)
			players[i] = Player(i, combat, i < 3 ? guns : null, manager, alert, bombSound, blastSound, carPick);

		var camera = New("MainCamera", null, 0, 5, -10, tag: "MainCamera");
		Add<Camera>(camera);
		Add<JoystickEvent>(camera);
		Add<Crosshair>(camera, c => c.enabled = false);
		Add<CameraFollow>(camera);

		var controls = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			controls[i] = New("Controls" + i, active: false);
			// Each control set holds these five buttons in this order, with Shoot starting hidden.
			foreach (var button in new[] { "Attack", "Jump", "Pick", "Bomb", "Shoot" })
				Ui(button, controls[i], button != "Shoot");
		}
		var miniMap = Ui("MiniMap");
		Add<MapCanvasController>(miniMap);
		var frame = Ui("Frame", miniMap);
		Ui("North", frame);
		Ui("Arrow", frame);
		Ui("Mask", miniMap);

		var groups = new GameObject[8];
		// The eight groups start inactive, so their spn points are left out of an active-only tag
		// search, such as EnemySpawner's, until a group is switched on.
		for (int g = 0; g < 8; g++)
		{
			// Example: group 0 puts Spawn0, Spawn1, Spawn2 at x 12, 0, -12 and group 1 at -12, 0,
			// 12, all at z 20.
			groups[g] = New("EnemyGroup" + g, active: false);
			// The first point of each group stands on the side where, in levels 1 and 2, that
			// group's first enemy comes in facing the player.
			for (int i = 0; i < 3; i++) New("Spawn" + i, groups[g], (g % 2 == 0 ? 12 : -12) * (1 - i), 0, 20, tag: "spn");
		}
		var path = New("Path");
		Add<SWS.PathManager>(path);
		// Three waypoints at z 10, 20 and 30, the path the runner's splineMove is given.
		for (int i = 0; i < 3; i++) New("Waypoint" + i, path, 0, 0, 10 * (i + 1));

		var videos = New("Videos");
		var lose = New("LoseDialog", active: false);
		// Statement is the lose dialog's first child, the text Show prints with it.
		Label("Statement", lose);
		var win = New("WinDialog", active: false);
		Row("WinPart", 10, win);
		// level1[2] is the knife goal, a trigger at x 30 tagged knife, given a MapMarker below.
		var level1 = new[] { New("Level1Intro", videos, active: false), New("Level1Scene"), Goal("Knife1", "knife", 30, 0) };
		Add<MapMarker>(level1[2]);
		var level2 = new[] { Goal("Knife2", "knife", 30, 10), New("Level2End", active: false), New("Level2EndA"), New("Level2EndB", active: false), New("Level2EndC", active: false) };
		Add<MapMarker>(level2[0]);
		// The runner is the only child of the inactive Level9Runner; level9StartVideo stores that
		// parent through runner.transform.parent.
		var runner = New("Runner", New("Level9Runner", active: false));
		Add<Animator>(runner, a => a.runtimeAnimatorController = EnemyController());
		// splineMove starts disabled with the path already set.
		Add<SWS.splineMove>(runner, m => { m.enabled = false; m.pathContainer = path.GetComponent<SWS.PathManager>(); });

		// Charges are planted where the robocar triggers stand: 7, 10 and 13 at one spot, 15 at three.
		Goal("Robocar", "robocar", 0, 60);
		// CameraFollow reads CamCubePoints through GetComponent on its own object, so
		// CustomContoller must stay on this same camera.
		Add<CustomContoller>(camera, c =>
		{
			c.totalEnemies = total; c.EnemiesKilled = killed; c.timeText = time; c.cashText = cash;
			c.mainCame = camera; c.gameManager = manager; c.combatController = combat; c.rifleController = rifle;
			// Only the first control set goes into controlls; all four go into playerControlls.
			c.controlls = controls[0]; c.healtbar = hud; c.miniMap = miniMap; c.Videos = videos;
			c.holster = Asset<Sprite>("Holster"); c.pick = Asset<Sprite>("Pick"); c.nifePng = Asset<Sprite>("Knife");
			c.robotFaces = new[] { Asset<Sprite>("Face0"), Asset<Sprite>("Face1"), Asset<Sprite>("Face2"), Asset<Sprite>("Face3") };
			c.SkyBoxes = new[] { Asset<Material>("NightSky") };
			c.grayGun = guns[0]; c.yellowGun = guns[1]; c.redGun = guns[2];
			c.sitcharacters = New("SitCharacters");
			c.loseDialog = lose; c.pauseDialog = New("PauseDialog", active: false); c.winDialog = win;
			c.timeDialog = New("TimeOutDialog", active: false); c.missionDailog = New("MissionDialog");
			// EndingDialog starts at x 810, just past the 800 that Show treats as on screen.
			c.loading = New("Loading", active: false); c.Dailog = New("EndingDialog", x: 810);
			// spawnPointsPlayer is four spots 2 apart along x; spawnPointsEnemies holds the eight
			// groups, not single points.
			c.spawnPointsPlayer = Row("PlayerSpawn", 4); c.spawnPointsEnemies = groups;
			// Fifteen points, CamPoint0 to CamPoint14, cover index 14, the highest CameraFollow
			// switches to.
			c.Players = players; c.playerControlls = controls; c.CamCubePoints = Row("CamPoint", 15);
			c.ExtraThings = Row("Extra", 1); c.Paths = new[] { path.GetComponent<SWS.PathManager>() };
			c.level1Video = level1; c.level2EndVideo = level2;
			c.level3StartVideo = new[] { New("Level3Intro", videos, active: false) };
			// Level7Charge starts inactive at z 60, where the Robocar trigger stands; Level10Alert
			// is placed the same way.
			c.level7StartVideo = new[] { New("Level7Intro"), New("Level7Target"), New("Level7Charge", null, 0, 0, 60, false), New("Level7Planted", active: false), New("Level7Detonator", active: false), New("Level7Blast", active: false) };
			c.level9StartVideo = new[] { New("Level9Intro", active: false), runner.transform.parent.gameObject };
			c.level10StartVideo = new[] { New("Level10Intro", active: false), New("PlaneCrash", active: false), New("Level10Alert", null, 0, 0, 60, false), New("Level10Planted", active: false), New("Plane", active: false), New("Level10Blast", active: false) };
			// Each Charge call also places a robocar-tagged trigger named magic1 to magic3 at z 80
			// and x -40, 0 or 40.
			c.level15Video1 = Charge(1, -40);
			c.level15Video2 = Charge(2, 0);
			c.level15Video3 = Charge(3, 40);
		});

		Goal("Goal", "des", -30, 0);
		Goal("Kid", "kid", -30, 10);
		Goal("Door", "door", 0, -40);
		// The tree is a solid 1 by 4 by 1 box tagged tree, with a Trunk child carrying a
		// MeshCollider.
		var tree = Box(New("Tree", null, 10, 0, 10, tag: "tree"), 1, 4, 1);
		Add<MapMarker>(tree);
		Add<MeshCollider>(New("Trunk", tree));
		Add<AnimalController>(Box(New("Animal", null, -10, 0, 10, tag: "animal"), 1, 1, 2));
		Helicopter(manager);
	}

	/// <summary>
	/// A trigger cube of side 2 at ground level, carrying the given tag.
	/// </summary>
	static GameObject Goal(string name, string tag, float x, float z) { return Box(New(name, null, x, 0, z, tag: tag), 2, 2, 2, true); }

	static GameObject[] Charge(int n, float x)
	{
		Goal("magic" + n, "robocar", x, 80);
		// Order is intro, planted, charge, blast; only the intro starts active, and the charge
		// sits on its trigger's spot.
		return new[] { New("Magic" + n + "Intro"), New("Magic" + n + "Planted", active: false), New("Magic" + n + "Charge", null, x, 0, 80, false), New("Magic" + n + "Blast", active: false) };
	}

	static GameObject Player(int i, RuntimeAnimatorController combat, GameObject[] guns, GameObject manager, GameObject alert, GameObject bombSound, GameObject blastSound, GameObject carPick)
	{
		var p = Box(New("Player" + i, active: false, tag: "Player"), 1, 2, 1);
		// Kinematic and without gravity, so the player moves only when its position is set.
		Add<Rigidbody>(p, r => { r.isKinematic = true; r.useGravity = false; });
		Add<Animator>(p, a => a.runtimeAnimatorController = combat);
		Add<AudioSource>(p);
		// Child paths the scripts use: 0/0/2 and 0/2 (minimap points), 0/0/1 (hidden with the gun),
		// 1/2/0/0/3 (the carried kid), 2 (camera point).
		var body = New("Body", p);
		Add<SkinnedMeshRenderer>(body);
		var spine = New("Spine", body);
		New("Hips", spine); New("Neck", spine); New("MapPoint", spine);
		New("Legs", body); New("MapPoint", body);
		var rig = New("Rig", p);
		Add<SkinnedMeshRenderer>(rig);
		New("Head", rig); New("LeftArm", rig);
		var hand = New("Hand", New("Forearm", New("RightArm", rig)));
		Row("Finger", 3, hand);
		New("Kid", hand, active: false);
		New("CameraPoint", p, 0, 3, -6);
		var limbs = new GameObject[3];
		var names = new[] { "RightHand", "LeftHand", "Foot" };
		for (int l = 0; l < 3; l++)
		{
			// Example: RightHand at (0.4, 1, 0.4), LeftHand at (-0.4, 1, 0.4) and Foot at (0.4,
			// 0.3, 0.4), each with a capsule of radius 0.15 and height 0.6.
			limbs[l] = New(names[l], p, l == 1 ? -0.4f : 0.4f, l == 2 ? 0.3f : 1, 0.4f);
			Add<CapsuleCollider>(limbs[l], c => { c.radius = 0.15f; c.height = 0.6f; });
		}
		// Under RightHand: MagicPoint first, then Finger0 to Finger3, then the hidden Knife at
		// index 5.
		New("MagicPoint", limbs[0]);
		Row("Finger", 4, limbs[0]);
		New("Knife", limbs[0], active: false);
		var spawner = New("BulletSpawner", p, 0.3f, 0.5f, 0.6f);
		// Character 0 holds GrayGun, 1 YellowGun and 2 RedGun, each a hidden child of its player.
		if (guns != null) guns[i] = New(new[] { "GrayGun", "YellowGun", "RedGun" }[i], p, active: false);
		Add<PlayerDeath>(p, d => { d.dieEffect = Effect("DieEffect"); d.blood = Effect("Blood"); d.carPickButton = carPick; });
		// Each player builds its own bullet prefab; PlayerFire on it deals 5, while the fire
		// controller's own damage is 10.
		var bullet = Engine.Prefab(Box(New("Bullet"), 0.3f, 0.3f, 0.3f, true));
		Add<PlayerFire>(bullet, b => { b.hitParticle = Effect("BulletHit"); b.damage = 5; });
		Add<PLayerFireController>(p, f =>
		{
			f.bullet = bullet; f.ignition = Effect("MuzzleFlash"); f.hitParticle = Effect("HitSparks"); f.dustParticle = Effect("Dust");
			f.alert = alert; f.bombSound = bombSound; f.blastSound = blastSound; f.gameManager = manager;
			f.bulletSpawner = spawner.transform; f.damage = 10;
		});
		Add<FightController>(p, f =>
		{
			// The three limbs become the hitting parts, and attacks look for the Enemy tag that
			// every Agent carries.
			f.Player = p; f.rightHand = limbs[0]; f.leftHand = limbs[1]; f.foot = limbs[2]; f.attackTag = "Enemy";
			f.byteEffect = Effect("BiteEffect"); f.magicEffect = Effect("MagicEffect"); f.woodEffect = Effect("WoodChips");
			f.punchSound = Asset<AudioClip>("Punch"); f.kickSound = Asset<AudioClip>("Kick"); f.reactSound = Asset<AudioClip>("React");
		});
		Add<SWS.splineMove>(p);
		Add<IncreaseSpeed>(p);
		return p;
	}

	static void Helicopter(GameObject manager)
	{
		// The helicopter stage sits apart from the ground play, at x 200 and height 50.
		var heli = New("Helicopter", null, 200, 50, 0);
		var body = Box(New("HeliBody", heli), 4, 2, 6, true);
		var controls = New("HeliControls");
		// Steer and Lift are EasyJoystick children of HeliControls, which HeliCrash receives as
		// its controls.
		Add<EasyJoystick>(New("Steer", controls));
		Add<EasyJoystick>(New("Lift", controls));
		Add<HeliCrash>(body, h =>
		{
			h.blast = Effect("Blast"); h.throughParticle = Effect("AlienShot"); h.pos = New("AlienGun", null, 200, 60, -60);
			h.alien = New("Alien", active: false); h.controlls = controls;
		});
		// A solid block 40 ahead of the helicopter along z; the goal lies 40 behind it.
		Box(New("Obstacle", null, 200, 50, 40), 4, 4, 4);
		// Goal places its trigger at ground height, so the world position is set again to raise it
		// to 50.
		Goal("HeliGoal", "des", 200, -40).transform.position = new Vector3(200, 50, -40);
		// A trigger named ErekiBall3(Clone) at z 80, in line with the obstacle.
		Box(New("ErekiBall3(Clone)", null, 200, 50, 80), 1, 1, 1, true);
	}

	/// <summary>The survival scene (build index 2), driven by GameDialogs on the MainCamera.</summary>
	public static void Survival()
	{
		Box(New("Ground", y: -0.5f), 2000, 1, 2000);
		var camera = New("MainCamera", null, 0, 3, -6, tag: "MainCamera");
		var cam = Add<Camera>(camera);
		Add<TimeController>(camera, t => t.enabled = false);
		Add<JoystickEvent>(camera);
		Add<CameraFollow>(camera);
		// The 3D menu buttons, in a row 10 ahead of the camera: pixel x 109, 192, 275, 358, 442, 525, 608, 691 at y 240.
		var buttons = new[] { "Button_refill", "Button_resume", "Button_restart", "Button_main", "Button_next", "Button_Exit", "play", "home" };
		// Buttons are camera children at local x -7 to 7 in steps of 2 and z 10, each a flat 1.5
		// by 1.5 by 0.2 solid box.
		for (int i = 0; i < buttons.Length; i++) Box(New(buttons[i], camera, -7 + 2 * i, 0, 10), 1.5f, 1.5f, 0.2f);

		var forms = new GameObject[3];
		var names = new[] { "SimpleBoy", "WolfBoy", "Wolf" };
		for (int i = 0; i < 3; i++)
		{
			// Three forms, all inactive and tagged Player, each with a disabled RadarSystem and
			// children Body, Rig and CameraPoint in that order.
			forms[i] = Box(New(names[i], active: false, tag: "Player"), 1, 2, 1);
			Add<RadarSystem>(forms[i], r => r.enabled = false);
			New("Body", forms[i]); New("Rig", forms[i]); New("CameraPoint", forms[i], 0, 3, -6);
		}
		var missions = New("MissionDialog");
		// MissionDialog stays active but is scaled to zero, and its Missions child starts
		// disabled.
		missions.transform.localScale = Vector3.zero;
		Add<Missions>(New("Missions", missions), m => m.enabled = false);
		// Points creates them untagged, so they are retagged spn here; unlike the mission groups,
		// they have no inactive parent.
		foreach (var spot in Points("SurvivalSpawn", 3, -6, 25)) spot.gameObject.tag = "spn";

		var manager = New("GameManager");
		var enemy = Archer("Enemy", false, EnemyController(), EnemyController("Combat"));
		// Police keep the Shooter defaults: lives 20, damage 1, attack within 10 and stop at 8.
		// Their agent's stopping distance of 6 is under 8, so it is kept.
		var police = Agent("Police", 6, 4, EnemyController(), s => { });
		var animal = Engine.Prefab(Box(New("Animal", tag: "animal"), 1, 1, 2));
		Add<AnimalController>(animal);
		Add<EnemySpawner>(manager, s => { s.enabled = false; s.prefab = enemy; s.Player = forms[0]; });
		Add<PlayerSpawner>(manager, s => { s.enabled = false; s.prefab = Helper(EnemyController()); s.points = Points("HelperPoint", 2, 3, -3); });
		// PoliceSpawner and AnimalSpawner stay enabled, so their Start spawns at every point when
		// the scene starts.
		Add<PoliceSpawner>(manager, s => { s.prefab = police; s.points = Points("PolicePoint", 2, 30, 0); s.Player = forms[0]; });
		Add<AnimalSpawner>(manager, s => { s.prefab = animal; s.points = Points("AnimalPoint", 2, -30, 0); s.Player = forms[0]; });

		var failed = New("FailedDialog", active: false);
		// Statement is the failed dialog's first child, the text Show prints with it.
		Label("Statement", failed);
		Add<GameDialogs>(camera, d =>
		{
			d.success = New("SuccessDialog", active: false); d.failed = failed; d.timesup = New("TimesUpDialog", active: false);
			d.gameover = New("GameOverDialog", active: false); d.paused = New("PausedDialog", active: false); d.allBG = New("DialogBackground", active: false);
			d.btn_Shoot = Ui("ShootButton", active: false); d.btn_Simple = Ui("SimpleButton"); d.btn_Wolf = Ui("WolfButton");
			d.fighter = forms[0]; d.gameManager = manager; d.simpleBoy = forms[0]; d.wolfBoy = forms[1]; d.wolf = forms[2];
			d.simpleBoyControlls = New("SimpleBoyControls"); d.wolfBoyControlls = New("WolfBoyControls", active: false); d.wolfControlls = New("WolfControls", active: false);
			d.face = Ui("Face"); d.video = New("Video"); d.joyStick = New("Joystick", active: false); d.MD = missions;
			// Intro2 starts at x 810, as the mission's ending dialog does.
			d.dailauge1 = New("Intro1"); d.dialauge2 = New("Intro2", x: 810);
			d.heathBar = New("HealthBar", active: false); d.btn_Paused = New("PauseButton");
			d.simpleImage = Asset<Sprite>("Boy"); d.wBoyImage = Asset<Sprite>("WolfBoy"); d.wolfImage = Asset<Sprite>("Wolf");
			d.isServivalMode = true; d.Cam = cam; d.loading = New("Loading", active: false);
			// The scene starts as the form changes leave it for the first form, the simple boy.
			d.face.GetComponent<Image>().sprite = d.simpleImage;
			// JoystickEvent was added to this camera before GameDialogs, so GetComponent finds it
			// here.
			d.GetComponent<JoystickEvent>().person = forms[0];
		});
	}
}
