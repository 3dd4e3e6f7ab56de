using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sends enemies from the right toward the player, removes them, drops coins and items where
/// they die, and pulls its coins to the player while the magnet is on.
/// </summary>
public class GameMap : MonoBehaviour {

	public static GameMap Instance;
	public int enemyKinds = 1;
	public float spawnTime = 3f;
	public float startX = 60f;
	public float minY = -15f;
	public float maxY = 20f;
	public float goalOffsetX = 20f;
	public float magnetSpeed = 40f;

	List<Enemy> enemies = new List<Enemy>();
	List<GameObject> coins = new List<GameObject>();
	float timeToSpawn;
	int drops;

	void Awake() {
		Instance = this;
	}

	void Update() {
		if (GamePlay.Instance.state == GameState.Playing) {
			timeToSpawn -= Time.deltaTime;
			if (timeToSpawn < 0f) {
				timeToSpawn = spawnTime;
				float y = Random.Range(minY, maxY);
				float goalX = GamePlay.Instance.player.gameObject.transform.position.x - goalOffsetX;
				enemies.Add(new Enemy(Random.Range(1, enemyKinds + 1), new Vector3(startX, y, 0f), new Vector3(goalX, y, 0f)));
			}
		}
		foreach (Enemy enemy in enemies.ToArray()) {
			if (enemy.gameObject == null) {
				enemies.Remove(enemy);
				continue;
			}
			enemy.Move();
			if (enemy.IsGoToGoal() == true) {
				enemy.Destroy();
				enemies.Remove(enemy);
			}
		}
		coins.RemoveAll(coin => coin == null);
		if (GamePlay.Instance.player.isUsingMagnet == true) {
			Vector3 target = GamePlay.Instance.player.gameObject.transform.position;
			foreach (GameObject coin in coins) {
				coin.transform.position += (target - coin.transform.position).normalized * (magnetSpeed * Time.deltaTime);
			}
		}
	}

	/// <summary>A coin where an enemy died, and on every third call an item as well.</summary>
	public void GenItems(Vector3 position) {
		GameObject coin = (GameObject)Instantiate(Resources.Load("Coin"));
		coin.transform.position = position;
		coins.Add(coin);
		drops++;
		if (drops % 3 == 0) {
			int id = Random.Range(1, 4);
			GameObject item = (GameObject)Instantiate(Resources.Load("Item/" + id));
			// Player.OnTriggerEnter reads the item's id from its name.
			item.name = id.ToString();
			item.transform.position = position;
		}
	}
}
