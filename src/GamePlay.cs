using UnityEngine;

public enum GameState {
	Playing,
	Pause,
	GameOver,
}

public class GamePlay : MonoBehaviour {

	public static GamePlay Instance;
	public static bool blockInput;
	public Player player;
	public bool isAttack;
	public bool isJump;
	public GameState state;
	public GameState lastState;
	public int bullet = 10;
	int score;
	int coin;

	void Awake() {
		Instance = this;
		blockInput = false;
	}

	void Start() {
		player = new Player();
		state = GameState.Playing;
	}

	void Update() {
		if (state == GameState.Playing) {
			if (isJump == true) {
				player.MoveUp();
			}
			if (isAttack == true && bullet > 0) {
				bullet--;
				player.Attack();
				GUIManager.Instance.UpdateBullet(bullet);
			}
			player.Move();
			player.UpdateItems();
		}
		// A press only sets the flags; each is used or dropped on the next frame.
		isJump = false;
		isAttack = false;
	}

	public void Score() {
		score++;
		GUIManager.Instance.UpdateScore(score);
	}

	public void EatCoin() {
		coin++;
		GUIManager.Instance.UpdateCoin(coin);
	}

	public void ChangeState(GameState newState) {
		lastState = state;
		state = newState;
		Time.timeScale = newState == GameState.Pause ? 0f : 1f;
		if (newState == GameState.GameOver) {
			int best = System.Math.Max(score, PlayerPrefs.GetInt("BestScore", 0));
			PlayerPrefs.SetInt("BestScore", best);
			GUIManager.Instance.UpdateBestScore(best);
			// A dead player must not be put back into play by CloseButton.
			blockInput = true;
		}
	}
}
