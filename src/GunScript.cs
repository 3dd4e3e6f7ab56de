using UnityEngine;

/// <summary>Sits on a child of a character; Fire sends a copy of the bullet along x.</summary>
public class GunScript : MonoBehaviour {

	public GameObject bullet;
	public float speed = 60f;
	public float lifeTime = 3f;

	public void Fire() {
		GameObject shot = (GameObject)Instantiate(bullet);
		shot.transform.position = transform.position;
		shot.rigidbody.useGravity = false;
		shot.rigidbody.velocity = new Vector3(speed, 0f, 0f);
		Destroy(shot, lifeTime);
	}
}
