/*
 * Each test gets a fresh 800×480 scene from the constructor, since the engine keeps one static
 * scene, and parallel runs are turned off for that same shared static state. The helpers find the
 * player, its body, HUD labels and tagged objects, and deliver a contact followed by one frame.
 * Tests then step frames with Engine.Frame or Scene.Wait and check labels, clip names, animator
 * clips and positions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of JOBS.md, started as the start starts it.
public class JobTests {

	public static Player Hero => GamePlay.Instance.player;
	public static CharacterObject Body => Hero.gameObject.GetComponent<CharacterObject>();
	/// <summary>
	/// Play does nothing, so the clip last set on the AudioSource is the only record of which sound
	/// played.
	/// </summary>
	public static string Clip => SoundEffect.Instance.GetComponent<AudioSource>().clip.name;
	public static string Label(string name) => GameObject.Find(name).GetComponent<UILabel>().text;
	public static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

	public static void Touch(string tag) {
		Assert.True(Scene.Touch(tag));
		Engine.Frame(Scene.FrameTime);
	}

	/// <summary>
	/// A new rock at the origin gives an Obtacle to touch even before any enemy has fired.
	/// </summary>
	public static void Hit() {
		Scene.Make("Rock", null, "Obtacle").AddComponent<Collider>();
		Touch("Obtacle");
	}

	/// <summary>
	/// Placed on the player, so Touch picks it as the nearest object with its tag. The name matters
	/// for items, which carry their id as their name, as GenItems sets it.
	/// </summary>
	public static GameObject Spawn(string path, string name) {
		GameObject go = (GameObject)Object.Instantiate(Resources.Load(path));
		go.name = name;
		go.transform.position = Hero.gameObject.transform.position;
		return go;
	}

	public JobTests() {
		Scene.Load(800, 480);
	}

	[Fact]
	public void AdsInitRefreshAndOneInterstitial() {
		AndroidAdMobController ads = Singletone<AndroidAdMobController>.instance;
		Assert.Equal(("YOUR_ADMOB_PUBLISHER_ID", AdMobGender.MALE, AdMobBoxType.SmartBanner, AdMobPosition.Bottom), (ads.publisherId, ads.gender.Value, ads.banner.Value, ads.bannerPosition.Value));
		// A wait of 10.1 s is 606 frames.
		Scene.Wait(10.1f);
		Assert.Equal(1, ads.refreshes);
		Engine.Broadcast("OnApplicationPause", true);
		Assert.Equal(0, ads.interstitials);
		// Two resumes in a row after one pause must still count a single interstitial.
		Engine.Broadcast("OnApplicationPause", false);
		Engine.Broadcast("OnApplicationPause", false);
		Assert.Equal(1, ads.interstitials);
	}

	[Fact]
	public void StartUsesScenePlayerWithShield() {
		Assert.Same(GameObject.Find("Player"), Hero.gameObject);
		Assert.Equal("shield", Body.shieldEffect.GetComponent<tk2dSpriteAnimator>().playing);
		Assert.True(Body.shieldEffect.activeSelf);
		Scene.Wait(10f);
		Assert.False(Hero.isUsingShield || Body.shieldEffect.activeSelf);
	}

	[Fact]
	public void JumpFlapsUpWithSound() {
		Scene.Press("Jump");
		Engine.Frame(Scene.FrameTime);
		// The jump sets y velocity in Update, then the frame's gravity subtracts 9.81/60 ≈ 0.1635,
		// giving about 19.84.
		Assert.Equal(20f - 9.81f * Scene.FrameTime, Hero.gameObject.rigidbody.velocity.y, 3);
		Assert.Equal("Jump", Clip);
	}

	[Fact]
	public void FlyingFallsAndFlapsBelowMinusTen() {
		float lowest = 0f;
		// 300 frames is five seconds of flight with no input.
		for (int i = 0; i < 300; i++) {
			Engine.Frame(Scene.FrameTime);
			lowest = System.Math.Min(lowest, Hero.gameObject.transform.position.y);
		}
		Assert.InRange(lowest, -11f, -10f);
	}

	[Fact]
	public void FireSendsBulletAndSpendsOne() {
		Scene.Press("Fire");
		Engine.Frame(Scene.FrameTime);
		GameObject shot = Tagged("Bullet").Single();
		Assert.Equal("(60.0, 0.0, 0.0)", shot.rigidbody.velocity.ToString());
		Assert.Equal("9", Label("Bullets"));
		float x = shot.transform.position.x;
		Engine.Frame(Scene.FrameTime);
		// At 60 units per second with no gravity, one 1/60 s frame moves the shot exactly 1 unit
		// in x.
		Assert.Equal(x + 1f, shot.transform.position.x, 3);
	}

	[Fact]
	public void PauseStopsTimeAndCloseReturns() {
		Scene.Press("Pause");
		Vector3 before = Hero.gameObject.transform.position;
		// Time scale 0 makes deltaTime 0, so neither Update moves nor the rigidbody step can shift
		// the player.
		Scene.Wait(1f);
		Assert.Equal((GameState.Pause, 0f, before.ToString()), (GamePlay.Instance.state, Time.timeScale, Hero.gameObject.transform.position.ToString()));
		Scene.Press("Close");
		Assert.Equal((GameState.Playing, 1f), (GamePlay.Instance.state, Time.timeScale));
	}

	[Fact]
	public void ObstacleBreaksShieldThenKills() {
		// PlayerPrefs is static and survives NewScene, so a best score left by another test is
		// cleared first.
		PlayerPrefs.SetInt("BestScore", 0);
		Touch("Bubble");
		Hit();
		Assert.Equal("shield_broken", Body.shieldEffect.GetComponent<tk2dSpriteAnimator>().playing);
		// 0.3 s is 18 frames.
		Scene.Wait(0.3f);
		Assert.False(Hero.isUsingShield);
		Assert.True(Hero.isAlive);
		Touch("Obtacle");
		Assert.Equal(("Die", "Crash", true), (Body.animator.playing, Clip, Body.dieEffect.activeSelf));
		Scene.Wait(0.1f);
		Assert.False(Body.dieEffect.activeSelf);
		Scene.Wait(3.05f);
		Assert.Equal(GameState.GameOver, GamePlay.Instance.state);
		Assert.Equal("1", Label("BestScore"));
	}

	[Fact]
	public void PoppingBubbleKillsEnemyAndScoresOnce() {
		GameObject enemy = Tagged("Enemy").Single();
		Touch("Bubble");
		Assert.Equal(enemy.transform.position.x, Tagged("Coin").Single().transform.position.x);
		Touch("Bubble");
		Assert.Equal(("Die", "Score", true), (enemy.GetComponentInChildren<tk2dSpriteAnimator>().playing, Clip, enemy.GetComponent<CharacterObject>().dieEffect.activeSelf));
		Assert.True(enemy.rigidbody.velocity.y < -29f);
		Assert.Equal(("1", "1"), (Label("Score"), Label("HighScore")));
		Scene.Wait(0.6f);
		Assert.True(enemy != null);
		Scene.Wait(0.1f);
		// A destroyed object compares equal to null through Object's == operator, even though the
		// reference is still held.
		Assert.True(enemy == null);
		Assert.Equal("1", Label("Score"));
	}

	[Fact]
	public void CoinFliesAwayAndCounts() {
		GameObject coin = Spawn("Coin", "Coin");
		Touch("Coin");
		Assert.Equal(("1", "Coin"), (Label("Coins"), Clip));
		Scene.Wait(0.5f);
		Assert.Equal("(35.0, 20.0, 0.0)", coin.transform.position.ToString());
		Scene.Wait(0.05f);
		Assert.True(coin == null);
	}

	[Fact]
	public void BoostSpeedsUpAndEndsAfterTenSeconds() {
		Spawn("Item/1", "1");
		Touch("Item");
		Transform sprite = Body.animator.transform;
		Assert.Equal((100f, "SpeedUp", -0.3f), (Hero.speedX, Body.animator.playing, sprite.localScale.x));
		Scene.Wait(10f);
		Assert.Equal((0f, "Fly", -0.2f), (Hero.speedX, Body.animator.playing, sprite.localScale.x));
	}

	[Fact]
	public void MagnetPullsMapCoins() {
		Touch("Bubble");
		Transform coin = Tagged("Coin").Single().transform;
		float x = coin.position.x;
		Spawn("Item/3", "3");
		Touch("Item");
		Assert.True(Body.magnetEffect.activeSelf);
		Scene.Wait(1f);
		// The magnet pulls at 40 units per second, so one second can close up to 40 units; more
		// than 30 is required.
		Assert.True(coin.position.x < x - 30f);
		Scene.Wait(9f);
		Assert.False(Hero.isUsingMagnet || Body.magnetEffect.activeSelf);
	}

	[Fact]
	public void EnemiesCloseInFlapAndFire() {
		GameObject enemy = Tagged("Enemy").Single();
		float speed = enemy.GetComponent<CharacterObject>().speedX, x = enemy.transform.position.x, y = enemy.transform.position.y;
		Assert.True(x > 30f);
		Engine.Frame(Scene.FrameTime);
		// One frame moves the enemy speed/60 to the left: 0.167 units for enemy 1 and 0.25 for
		// enemy 2.
		Assert.Equal(x - speed * Scene.FrameTime, enemy.transform.position.x, 3);
		float highest = -100f;
		while (enemy.transform.position.x > 30f) {
			Engine.Frame(Scene.FrameTime);
			highest = System.Math.Max(highest, enemy.transform.position.y);
		}
		Assert.True(highest > y);
		Assert.Empty(Tagged("Obtacle"));
		Scene.Wait(1f);
		Assert.NotEmpty(Tagged("Obtacle"));
		// Enemies head for the player's x minus 20, which is -40 while the player stays at x -20.
		// Covering the rest of the distance x + 40 takes (x + 40)/speed seconds.
		Scene.Wait((x + 40f) / speed);
		Assert.True(enemy == null);
	}

	[Theory]
	[InlineData(600, 400, 1f)]
	[InlineData(800, 480, 1.2f)]
	[InlineData(960, 640, 1.5f)]
	[InlineData(1280, 720, 2f)]
	public void HudPlacedAndScaledFromScreen(int width, int height, float scale) {
		// Load starts a new scene at this size; the one the constructor built is dropped.
		Scene.Load(width, height);
		Assert.Equal(scale, GUIManager.Instance.transform.localScale.x);
		Assert.Equal(new Vector3(-width * 0.4f, height * 0.4f, 0f).ToString(), GameObject.Find("Pause").transform.position.ToString());
		Assert.Equal(new Vector3(width * 0.2f - 5f, height * 0.4f, 0f).ToString(), GameObject.Find("CoinIcon").transform.position.ToString());
	}

	[Fact]
	public void ViewportFollowsCorners() {
		Camera view = GameObject.Find("Viewport").GetComponent<Camera>();
		Assert.Equal("(0.300, 0.333, 0.400, 0.500)", view.rect.ToString());
		Assert.Equal(0.5f, view.orthographicSize);
		GameObject.Find("TopLeft").transform.position = new Vector3(-30f, 20f, 0f);
		Engine.Frame(Scene.FrameTime);
		// With the left corner moved to x -30, it maps to 400 - 30·8 = 160 pixels, so x becomes
		// 160/800 = 0.2 and the width becomes 50·8/800 = 0.5.
		Assert.Equal("(0.200, 0.333, 0.500, 0.500)", view.rect.ToString());
	}

	[Fact]
	public void CameraShakesAndComesBack() {
		Transform view = Camera.main.transform;
		Hit();
		// Hit already ran one frame through Touch; this second frame makes sure Update has moved
		// the camera.
		Engine.Frame(Scene.FrameTime);
		Assert.NotEqual("(0.0, 0.0, -10.0)", view.position.ToString());
		Scene.Wait(1f);
		// Once the shake time runs out, CameraControl sets the offset to zero, so the camera
		// returns exactly to the position where the shake started.
		Assert.Equal("(0.0, 0.0, -10.0)", view.position.ToString());
	}
}
