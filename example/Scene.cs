/*
 * Builds a playable scene out of bare GameObjects and then drives it. The scene has a tagged main
 * camera with shake, a viewport camera between two corner markers, a HUD whose GUIManager holds
 * its labels and buttons, the player character, sound, ads and the map. The enemy, bullet, coin
 * and item objects are registered as prefabs, so Resources.Load and Instantiate can copy them.
 * Load must run first, because Press, Touch, Status and Hud find their objects by name, by tag or
 * through static Instance fields. Wait and the commands step the engine's frames, and Status and
 * Hud read the results back as text.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>Builds the scene and its prefabs with blank objects in place of art, and delivers presses and contacts.</summary>
public static class Scene {

	/// <summary>
	/// Sixty frames to a game second; Wait and every command step time in these units.
	/// </summary>
	public const float FrameTime = 1f / 60f;

	public static GameObject Make(string name, GameObject parent = null, string tag = "Untagged") {
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.parent = parent == null ? null : parent.transform;
		return go;
	}

	public static T Add<T>(string name, GameObject parent = null, string tag = "Untagged") where T : Component, new() => Make(name, parent, tag).AddComponent<T>();

	static GameObject Label(string name, GameObject hud, string text) {
		UILabel label = Add<UILabel>(name, hud);
		label.text = text;
		return label.gameObject;
	}

	/// <summary>
	/// Effects start inactive, so Find, tag lookups and the frame loop skip them until a character
	/// switches them on.
	/// </summary>
	static GameObject Effect(string name, GameObject parent) {
		GameObject effect = Make(name, parent);
		effect.SetActive(false);
		return effect;
	}

	/// <summary>
	/// Each character gets its own bullet prefab, named after it. The player's bullets are tagged
	/// Bullet, and each enemy's bullets are tagged Obtacle with a negative speed, so they fly
	/// toward lower x.
	/// </summary>
	static CharacterObject Character(string name, string tag, string bulletTag, float bulletSpeed) {
		GameObject go = Make(name, null, tag);
		go.AddComponent<Rigidbody>();
		go.AddComponent<Collider>();
		CharacterObject character = go.AddComponent<CharacterObject>();
		character.animator = Add<tk2dSpriteAnimator>("Sprite", go);
		character.dieEffect = Effect("DieEffect", go);
		character.shieldEffect = Effect("ShieldEffect", go);
		character.shieldEffect.AddComponent<tk2dSpriteAnimator>();
		character.magnetEffect = Effect("MagnetEffect", go);
		GunScript gun = Add<GunScript>("Gun", go);
		gun.transform.localPosition = new Vector3(2f, 0f, 0f);
		gun.speed = bulletSpeed;
		gun.bullet = Prefab(name + "Bullet", bulletTag);
		return character;
	}

	/// <summary>
	/// The prefab leaves the scene at once, so only its Instantiate copies are live and counted.
	/// Gravity is off, so shots keep a flat line.
	/// </summary>
	static GameObject Prefab(string path, string tag) {
		GameObject go = Make(path, null, tag);
		go.AddComponent<Collider>();
		go.AddComponent<Rigidbody>().useGravity = false;
		return Engine.Prefab(path, go);
	}

	/// <summary>Loads the scene at that screen size and plays its first frame.</summary>
	public static void Load(int width, int height, bool withPlayer = true) {
		Engine.NewScene();
		Screen.width = width;
		Screen.height = height;
		// The ad controller is static, so it is replaced on every Load; otherwise counts from an
		// earlier scene would carry over.
		Singletone<AndroidAdMobController>.instance = new AndroidAdMobController();

		Camera main = Add<Camera>("Main Camera", null, "MainCamera");
		main.orthographicSize = 30f;
		main.transform.position = new Vector3(0f, 0f, -10f);
		main.gameObject.AddComponent<CameraControl>();
		// At 800×480 with orthographicSize 30, the main camera maps 480/60 = 8 pixels to a unit.
		// The corners (-20,20) and (20,-10) then fall on screen x 240..560 and y 160..400.
		UIViewport viewport = Add<Camera>("Viewport").gameObject.AddComponent<UIViewport>();
		viewport.topLeft = Make("TopLeft").transform;
		viewport.topLeft.position = new Vector3(-20f, 20f, 0f);
		viewport.bottomRight = Make("BottomRight").transform;
		viewport.bottomRight.position = new Vector3(20f, -10f, 0f);

		GUIManager gui = Add<GUIManager>("HUD");
		GameObject hud = gui.gameObject;
		gui.pauseButton = Add<PauseButton>("Pause", hud).gameObject;
		gui.menuScore = Label("Score", hud, "0");
		gui.menuScoreIcon = Make("ScoreIcon", hud);
		gui.menuCoin = Label("Coins", hud, "0");
		gui.menuCoinIcon = Make("CoinIcon", hud);
		// The label starts at "10" to match the 10 bullets that GamePlay is given below.
		gui.menuBullet = Label("Bullets", hud, "10");
		gui.menuBulletIcon = Make("BulletIcon", hud);
		gui.menuFireButton = Add<FireButton>("Fire", hud).gameObject;
		gui.menuJumpButton = Add<JumpButton>("Jump", hud).gameObject;
		gui.bestScore = Label("BestScore", hud, "0").GetComponent<UILabel>();
		gui.highScore = Label("HighScore", hud, "0").GetComponent<UILabel>();
		Add<CloseButton>("Close", hud);

		CharacterObject player = Character("Player", "Player", "Bullet", 60f);
		player.updateTransform = true;
		player.transform.position = new Vector3(-20f, 0f, 0f);
		// With withPlayer false, the built player is only registered as the "Player" prefab and
		// leaves the scene.
		if (withPlayer == false) {
			Engine.Prefab("Player", player.gameObject);
		}
		SoundEffect sound = Add<SoundEffect>("Sound");
		sound.gameObject.AddComponent<AudioSource>();
		// One clip per SoundName, in enum order and named after it, so PlaySound's index matches
		// and the clip name shows which sound played last.
		sound.clips = Enum.GetNames(typeof(SoundName)).Select(n => new AudioClip { name = n }).ToArray();
		Add<AdMobManager>("AdMob");
		Add<GamePlay>("GamePlay").bullet = 10;
		GameMap map = Add<GameMap>("GameMap");
		map.enemyKinds = 2;

		// Enemy 1 gets speedX 10 and enemy 2 gets 15. Each carries a child collider tagged Bubble,
		// and map.enemyKinds = 2 keeps Random.Range(1, 3) within these two prefabs.
		for (int id = 1; id <= 2; id++) {
			CharacterObject enemy = Character("Enemy" + id, "Enemy", "Obtacle", -40f);
			enemy.speedX = 5f * id + 5f;
			Add<Collider>("Bubble", enemy.gameObject, "Bubble");
			Engine.Prefab("Enemy/" + id, enemy.gameObject);
		}
		Prefab("Coin", "Coin");
		for (int id = 1; id <= 3; id++) {
			Prefab("Item/" + id, "Item");
		}
		// This first frame runs every Start, which creates GamePlay.player that Status and Touch
		// read.
		Engine.Frame(FrameTime);
	}

	public static void Wait(float seconds) {
		// The half-frame margin absorbs float rounding. Wait(1f) plays exactly 60 frames, and
		// Wait(0.05f) stops after 3 because t = 0.05 is not below 0.0417. Zero or a negative time
		// plays none.
		for (float t = 0f; t < seconds - FrameTime / 2f; t += FrameTime) {
			Engine.Frame(FrameTime);
		}
	}

	/// <summary>A touch on a HUD button, as NGUI hands it on: pressed, then released.</summary>
	public static void Press(string button) {
		// Needs an active object with that exact name; otherwise pressed is null and the next line
		// throws.
		GameObject pressed = GameObject.Find(button);
		// No frame runs between press and release, so both handlers have run before the next
		// frame.
		pressed.SendMessage("OnPress", true);
		pressed.SendMessage("OnPress", false);
	}

	/// <summary>The player touches the nearest object with that tag, as physics would report it.</summary>
	public static bool Touch(string tag) {
		GameObject player = GamePlay.Instance.player.gameObject;
		// Only active objects with a Collider on the object itself count. Ordering by squared
		// distance gives the same order as true distance, and ties keep scene order.
		Collider nearest = GameObject.FindGameObjectsWithTag(tag).Select(g => g.GetComponent<Collider>()).Where(c => c != null)
			.OrderBy(c => Distance(c.transform.position - player.transform.position)).FirstOrDefault();
		if (nearest == null) {
			return false;
		}
		// The Collider is passed as the message argument, as OnTriggerEnter(Collider) expects.
		player.SendMessage("OnTriggerEnter", nearest);
		return true;
	}

	static float Distance(Vector3 d) => d.x * d.x + d.y * d.y + d.z * d.z;

	static string Text(GameObject label) => label.GetComponent<UILabel>().text;

	public static string Status() {
		GamePlay play = GamePlay.Instance;
		Player p = play.player;
		GUIManager gui = GUIManager.Instance;
		AndroidAdMobController ads = Singletone<AndroidAdMobController>.instance;
		// Counts only live, active objects per tag; registered prefabs have left the scene and are
		// not counted.
		string map = string.Join(" ", new[] { "Enemy", "Coin", "Item", "Bullet", "Obtacle" }.Select(t => t + " " + GameObject.FindGameObjectsWithTag(t).Length));
		return $"{play.state} score {Text(gui.menuScore)} coins {Text(gui.menuCoin)} bullets {Text(gui.menuBullet)} best {gui.bestScore.text}"
			+ $" | player {(p.isAlive ? "alive" : "dead")} at {p.gameObject.transform.position} velocity {p.gameObject.rigidbody.velocity} speedX {p.speedX}"
			+ $" {p.gameObject.GetComponent<CharacterObject>().animator.playing}{(p.isUsingPowerUp ? " boost" : "")}{(p.isUsingShield ? " shield" : "")}{(p.isUsingMagnet ? " magnet" : "")}"
			+ $" | {map} | ads {ads.publisherId} {ads.gender} {ads.banner} {ads.bannerPosition} refreshes {ads.refreshes} interstitials {ads.interstitials}"
			+ $" | camera {Camera.main.transform.position}";
	}

	public static string Hud() {
		GUIManager gui = GUIManager.Instance;
		GameObject[] widgets = { gui.pauseButton, gui.menuScore, gui.menuScoreIcon, gui.menuCoin, gui.menuCoinIcon, gui.menuBullet, gui.menuBulletIcon, gui.menuFireButton, gui.menuJumpButton };
		Camera viewport = GameObject.Find("Viewport").GetComponent<Camera>();
		return $"HUD scale {gui.transform.localScale}: {string.Join(" ", widgets.Select(w => w.name + " " + w.transform.position))}\nviewport {viewport.rect} size {viewport.orthographicSize}";
	}
}
