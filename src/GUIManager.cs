/*
 * At start, lays out the HUD widgets by screen size, then scales the whole HUD up on wider screens
 * while keeping each widget's world position. Its methods write score, best score, bullet and coin
 * values into labels. Instance is assigned in Start, so callers must not use it before that.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour {

	public static GUIManager Instance;
	public GameObject pauseButton;
	public GameObject menuScore;
	public GameObject menuScoreIcon;
	public GameObject menuCoin;
	public GameObject menuCoinIcon;
	public GameObject menuBullet;
	public GameObject menuBulletIcon;
	public GameObject menuFireButton;
	public GameObject menuJumpButton;

	public UILabel bestScore;
	public UILabel highScore;


	// Use this for initialization
	void Start () {
		Instance = this;
		float offsetX, offsetY;

		// Offsets are fractions of the screen: at 1000×600 the pause button sits at local (-400,
		// 240).
		offsetX = - Screen.width * 4 / 10.0f;
		offsetY = Screen.height * 4 / 10.0f;
		pauseButton.transform.localPosition = new Vector3(offsetX, offsetY, 0);
		// World positions are saved now so they can be restored after the parent is rescaled
		// below.
		Vector3 oldPausePosition = pauseButton.transform.position;


		offsetX = Screen.width * 4 / 10.0f;
		menuScore.transform.localPosition = new Vector3(offsetX, offsetY, 0);
		// Each icon sits 5 units left of its label.
		menuScoreIcon.transform.localPosition = new Vector3(offsetX - 5f, offsetY, 0);
		Vector3 oldScoreIconPosition = menuScoreIcon.transform.position;
		Vector3 oldScorePosition = menuScore.transform.position;

		offsetX = Screen.width * 2 / 10.0f;
		menuCoin.transform.localPosition = new Vector3(offsetX, offsetY, 0);
		menuCoinIcon.transform.localPosition = new Vector3(offsetX - 5f, offsetY, 0);
		Vector3 oldCoinPosition = menuCoin.transform.position;
		Vector3 oldCoinIconPosition = menuCoinIcon.transform.position;

		
		offsetX = 0;
		menuBullet.transform.localPosition = new Vector3(offsetX, offsetY, 0);
		menuBulletIcon.transform.localPosition = new Vector3(offsetX - 5f, offsetY, 0);
		Vector3 oldBulletPosition = menuBullet.transform.position;
		Vector3 oldBulletIconPosition = menuBulletIcon.transform.position;
		
		offsetX = - Screen.width * 4.9f/ 10.0f;
		// Jump and fire go to −51% of the height and ±49% of the width, near the bottom corners.
		offsetY = -  Screen.height * 5.1f / 10.0f;
		menuJumpButton.transform.localPosition = new Vector3(offsetX, offsetY, 0);
		Vector3 oldJumpPosition = menuJumpButton.transform.position;

		offsetX = Screen.width * 4.9f / 10.0f;
		menuFireButton.transform.localPosition = new Vector3(offsetX, offsetY, 0);
		Vector3 oldFirePosition = menuFireButton.transform.position;

		// Scaling the root moves every child away from the centre; with scale 2 the pause button
		// at local (-400, 240) would land twice as far out. Restoring the saved world positions
		// undoes that while the widgets still grow. Below 640 wide, no scaling is applied.
		if (Screen.width >= 1280) {
			gameObject.transform.localScale *= 2;
		} else if (Screen.width >= 960) {
			gameObject.transform.localScale *= 1.5f;
		} else if (Screen.width >= 640) {
			gameObject.transform.localScale *= 1.2f;
		}

		menuFireButton.transform.position = oldFirePosition;
		menuJumpButton.transform.position = oldJumpPosition;

		menuBulletIcon.transform.position = oldBulletIconPosition;
		menuBullet.transform.position = oldBulletPosition;

		menuCoinIcon.transform.position = oldCoinIconPosition;
		menuCoin.transform.position = oldCoinPosition;

		menuScoreIcon.transform.position = oldScoreIconPosition;
		menuScore.transform.position = oldScorePosition;

		pauseButton.transform.position = oldPausePosition; 

	}
	
	public void UpdateScore(int score) {
		// The score goes both to the HUD label and to highScore.
		menuScore.GetComponent<UILabel>().text = score.ToString();
		highScore.text = score.ToString();
	}
	public void UpdateBestScore(int score) {
		bestScore.text = score.ToString();
	}
	public void UpdateBullet(int bullet) {
		menuBullet.GetComponent<UILabel>().text = bullet.ToString();
	}
	public void UpdateCoin(int coin) {
		menuCoin.GetComponent<UILabel>().text = coin.ToString();
	}
}
