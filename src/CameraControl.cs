using UnityEngine;

/// <summary>On the main camera: a shake jolts it for about a second, then puts it back.</summary>
public class CameraControl : MonoBehaviour {

	public static CameraControl Instance;
	public float shakeTime = 1f;
	Vector3 restPosition;
	float amount;
	float timeLeft;

	void Awake() {
		Instance = this;
	}

	public void CameraShake(float amount) {
		// A shake during a shake keeps the place the first one left from.
		if (timeLeft <= 0f) {
			restPosition = transform.position;
		}
		this.amount = amount;
		timeLeft = shakeTime;
	}

	void Update() {
		if (timeLeft > 0f) {
			timeLeft -= Time.deltaTime;
			float size = timeLeft > 0f ? amount * timeLeft / shakeTime : 0f;
			transform.position = restPosition + new Vector3(Random.Range(-size, size), Random.Range(-size, size), 0f);
		}
	}
}
