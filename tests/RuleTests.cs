/*
 * xUnit tests that drive a loaded game scene with presses, waits and frames, then check state,
 * tagged objects and labels; unqualified helpers come from the static import of JobTests.
 */
using UnityEngine;
using Xunit;
using static JobTests;

public class RuleTests {

	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts from a freshly loaded 800 by
	/// 480 scene.
	/// </summary>
	public RuleTests() {
		Scene.Load(800, 480);
	}

	[Fact]
	public void PlayerComesFromResourcesWhenSceneHasNone() {
		Scene.Load(800, 480, false);
		Assert.Equal("Player", Hero.gameObject.name);
		Assert.NotSame(Resources.Load("Player"), Hero.gameObject);
		Assert.True(Hero.isUsingShield);
	}

	[Fact]
	public void NoShotWithoutBullets() {
		GamePlay.Instance.bullet = 0;
		Scene.Press("Fire");
		Engine.Frame(Scene.FrameTime);
		Assert.Empty(Tagged("Bullet"));
		Assert.Equal("10", Label("Bullets"));
	}

	[Fact]
	public void BoostMakesImmune() {
		Scene.Wait(10.1f);
		Spawn("Item/1", "1");
		Touch("Item");
		Hit();
		Scene.Wait(0.2f);
		Assert.True(Hero.isAlive);
	}

	[Fact]
	public void ItemInUseOnlyAddsToItsCount() {
		Spawn("Item/1", "1");
		Touch("Item");
		Scene.Wait(5f);
		Spawn("Item/1", "1");
		Touch("Item");
		Scene.Wait(5f);
		Assert.False(Hero.isUsingPowerUp);
	}

	[Fact]
	public void GameOverKeepsHigherBestAndBlocksButtons() {
		PlayerPrefs.SetInt("BestScore", 5);
		Scene.Wait(10.1f);
		Hit();
		Scene.Wait(3.2f);
		// One tuple comparison checks the game state and the shown best score together; the stored
		// 5 should remain.
		Assert.Equal((GameState.GameOver, "5"), (GamePlay.Instance.state, Label("BestScore")));
		Scene.Press("Close");
		Scene.Press("Pause");
		Assert.Equal(GameState.GameOver, GamePlay.Instance.state);
	}

	[Fact]
	public void EveryThirdKillDropsAnItem() {
		// Checking for no item before each kill shows the drop appears only after the third.
		for (int kill = 1; kill <= 3; kill++) {
			Assert.Empty(Tagged("Item"));
			Touch("Bubble");
			Scene.Wait(3f);
		}
		Assert.Single(Tagged("Item"));
		Assert.Equal(3, Tagged("Coin").Length);
	}
}
