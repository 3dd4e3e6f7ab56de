/*
 * An enemy is loaded from a Resources prefab by id. It fires on a one-second timer and hops back
 * up when it sinks below its start height. Each frame it drifts toward its end point at the
 * player's speed plus its own. On death it gives the player a score, spawns items and destroys
 * itself after the effect.
 */
using UnityEngine;
using System.Collections;

public class Enemy : CharacterBase {
	float timeToFire = 1f;
	float moveUpPointY = -10f;

	public Enemy(int id, Vector3 start, Vector3 end) {
		// The spawn height becomes the floor below which Move calls MoveUp.
		moveUpPointY = start.y;
		gameObject = (GameObject)GameObject.Instantiate(Resources.Load("Enemy/" + id));
		gameObject.name = "Enemy" + id;
		characterObject = gameObject.GetComponent<CharacterObject>();
		characterObject.characterScript = this;
		speedX = characterObject.speedX;
		speedY = characterObject.speedY;
		rigid = gameObject.rigidbody;
		StartPos = start;
		EndPos = end;
		gunScript = gameObject.GetComponentInChildren<GunScript>();
	}

	public override void Attack()
	{
		if (gameObject.transform.position.x < 30f) {
			if (gameObject.transform.position.y > -20f) {
				gunScript.Fire();
			}
		}
	}

	public override void Move() {
		timeToFire -= Time.deltaTime;
		if (timeToFire < 0f) {
			timeToFire = 1f;
			Attack();
		}
		if (isAlive == true) {
			if (gameObject.transform.position.y < moveUpPointY) {
				MoveUp();
			}
		}
		// endPos.y follows the current height, so OnMove steers only along x.
		endPos.y = gameObject.transform.position.y;
		GamePlay.Instance.StartCoroutine(OnMove(endPos));
	}
	IEnumerator OnMove(Vector3 goal) {
		if (gameObject != null) {	
			// Step length is frame time times the combined speed, e.g. 0.02s × (0 + 10) = 0.2
			// units; the normalized direction keeps the step at that length whatever the distance.
			float motion = Time.deltaTime * (GamePlay.Instance.player.speedX + speedX);
			Vector3 direction = (goal - gameObject.transform.position).normalized;		
			gameObject.transform.position += direction * motion;			
			yield return new WaitForSeconds(0f);
		}
	}
	public override IEnumerator Die() {
		yield return 0;
		// The isAlive check makes repeated hits run the death sequence once.
		if (isAlive == true) {
			isAlive = false;
			PlayAnim(CharacterObject.AnimState.Die);
			rigid.velocity = new Vector3(0f, -30f, 0f); 
			GamePlay.Instance.StartCoroutine(GamePlay.Instance.player.Score());
			characterObject.dieEffect.SetActive(true);
			GameMap.Instance.GenItems(gameObject.transform.position);
			yield return new WaitForSeconds(0.16f);
			characterObject.dieEffect.SetActive(false);
			yield return new WaitForSeconds(0.5f);
			Destroy();
		}
	}

}
