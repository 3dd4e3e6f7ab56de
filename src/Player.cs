/*
 * Wraps the scene's Player object, or spawns one from Resources, and hops up when it falls below a
 * fixed height. It handles pickups and collisions. Three timed items (power-up, shield and magnet)
 * each have a flag, a countdown that UpdateItems lowers each frame, and a count. Die checks the
 * shield and power-up flags, so either one can absorb a hit. A shield is activated as soon as the
 * player is built.
 */
using UnityEngine;
using System.Collections;

public class Player : CharacterBase {

	public bool isUsingMagnet;
	public bool isUsingPowerUp;
	public bool isUsingShield;

	float magnetTime;
	float powerUpTime;
	float shieldTime;	

	int magnetNumber;
	int powerUpNumber;
	int shieldNumber;

	/// <summary>
	/// Height below which Move calls MoveUp to push the player back up.
	/// </summary>
	float moveUpPointY = -10f;

	public Player() {
		speedX = 0f;
		speedY = 20f;
		// Reuses an existing object named Player before loading the prefab; naming the spawned one
		// keeps later lookups consistent.
		gameObject = GameObject.Find("Player");
		if (gameObject == null) {
			gameObject = (GameObject)GameObject.Instantiate(Resources.Load("Player"));
			gameObject.name = "Player";
		}
		characterObject = gameObject.GetComponent<CharacterObject>();
		characterObject.characterScript = this;
		rigid = gameObject.rigidbody;
		gunScript = gameObject.GetComponentInChildren<GunScript>();
		// Starts every run with the shield active for 10 seconds.
		UseItem(2);
	}
	public override void Move() {
		if (isAlive == true) {
			if (gameObject.transform.position.y < moveUpPointY) {
				MoveUp();
			}
		}
	}
	public override IEnumerator Die() {
		yield return 0;
		// With a shield, the hit breaks the shield instead. With only a power-up, the hit is
		// ignored. Otherwise the player dies, and after about 3.1 seconds the game moves to
		// GameOver.
		if (isAlive == true && isUsingPowerUp == false && isUsingShield == false) {
			isAlive = false;
			PlayAnim(CharacterObject.AnimState.Die);  
			SoundEffect.Instance.PlaySound(SoundName.Crash);
			CameraControl.Instance.CameraShake(3f);
			characterObject.dieEffect.SetActive(true);
			yield return new WaitForSeconds(0.1f);
			characterObject.dieEffect.SetActive(false);
			yield return new WaitForSeconds(3f);
			GamePlay.Instance.ChangeState(GameState.GameOver);
		}
		else if (isAlive == true && isUsingShield == true) {
			CameraControl.Instance.CameraShake(1f);
			characterObject.shieldEffect.GetComponent<tk2dSpriteAnimator>().Play("shield_broken");
			yield return new WaitForSeconds(0.3f);
			isUsingShield = false;
			shieldTime = 0f;
			characterObject.shieldEffect.SetActive(false);
		}
	}
	public override void MoveUp() {
		base.MoveUp();
		SoundEffect.Instance.PlaySound(SoundName.Jump);
	}
	public override void Attack()
	{
		gunScript.Fire();
	}

	public override void OnTriggerEnter(Collider collider) {
		// A collider tagged Obtacle kills the player; for a Bubble, the parent's CharacterObject
		// is looked up and that enemy dies instead.
		if (collider.transform.tag == "Obtacle") {
			GamePlay.Instance.StartCoroutine(Die());
		}		
		else if (collider.transform.tag == "Bubble") {           
			CharacterObject enemy = collider.transform.parent.GetComponent<CharacterObject>();            
			if (enemy != null) {                
				GamePlay.Instance.StartCoroutine(enemy.characterScript.Die());
			}
		}
		else if (collider.transform.tag == "Coin") {
			// The coin flies to a fixed point over 0.5s and is destroyed at 0.52s, just after the
			// tween ends.
			iTween.MoveTo(collider.gameObject, new Vector3(35f, 20f, 0f), 0.5f);
			GamePlay.Instance.EatCoin();
			SoundEffect.Instance.PlaySound(SoundName.Coin);
			GameObject.Destroy(collider.gameObject, 0.52f);
		}
		else if (collider.transform.tag == "Item") {
			// Item objects are named by their numeric id, so the name is parsed; a non-numeric
			// name makes int.Parse throw.
			int id = int.Parse(collider.gameObject.name);
			GameObject.Destroy(collider.gameObject);
			GetItem(id);
		}
	}

	public override IEnumerator Score() 
	{
		yield return 0;
		GamePlay.Instance.Score();   
		SoundEffect.Instance.PlaySound(SoundName.Score);
	}

	public override void UpdateItems ()
	{
		// Each timer counts down only while positive and switches its effect off on reaching zero,
		// so a timer left at 0 stays idle.
		if (magnetTime > 0f) {
			magnetTime -= Time.deltaTime;
			if (magnetTime <= 0f) {
				isUsingMagnet = false;
				characterObject.magnetEffect.SetActive(false);
			}
		}
		if (powerUpTime > 0f) {
			powerUpTime -= Time.deltaTime;
			if (powerUpTime <= 0f) {
				isUsingPowerUp = false;
				// Ending the power-up resets speedX to 0 and returns to the normal fly animation.
				speedX = 0f;
				PlayAnim(CharacterObject.AnimState.Fly);

			}
		}
		if (shieldTime > 0) {
			shieldTime -= Time.deltaTime;
			if (shieldTime <= 0f) {
				isUsingShield = false;
				characterObject.shieldEffect.SetActive(false);
			}
		}
	}

	public override void GetItem (int itemId)
	{
		// A pickup adds to its count and is used at once unless that item is already running;
		// UseItem then subtracts one, so a pickup during an active effect is only stored.
		switch (itemId) {
		case 1:
			powerUpNumber++;
			if (isUsingPowerUp == false) {
				UseItem(1);
			}
			break;
		case 2:
			shieldNumber++;
			if (isUsingShield == false) {
				UseItem(2);
			}
			break;
		case 3:
			magnetNumber++;
			if (isUsingMagnet == false) {
				UseItem(3);
			}
			break;
		}
	}

	public override void UseItem (int itemId)
	{
		switch (itemId) {
		case 1:
			isUsingPowerUp = true;
			// The power-up lasts 10s and sets speedX to 100, which enemies add to their own speed
			// when moving.
			powerUpTime = 10f;
			speedX = 100f;
			PlayAnim(CharacterObject.AnimState.SpeedUp);
			powerUpNumber--;
			break;
		case 2:
			isUsingShield = true;
			shieldTime = 10f;
			characterObject.shieldEffect.SetActive(true);
			characterObject.shieldEffect.GetComponent<tk2dSpriteAnimator>().Play("shield");
			shieldNumber--;
			break;
		case 3:
			isUsingMagnet = true;
			magnetTime = 10f;
			characterObject.magnetEffect.SetActive(true);
			magnetNumber--;
			break;
		}
	}
}
