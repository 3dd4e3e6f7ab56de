// Stand-in for iTween: MoveTo moves the object in a straight line to the point over the given game time.
using UnityEngine;

public class iTween : MonoBehaviour {
	Vector3 from, to;
	float time, spent;

	public static void MoveTo(GameObject target, Vector3 position, float time) {
		iTween tween = target.AddComponent<iTween>();
		tween.from = target.transform.position;
		tween.to = position;
		tween.time = time;
	}
	void Update() {
		spent += Time.deltaTime;
		transform.position = from + (to - from) * System.Math.Min(1f, spent / time);
	}
}
