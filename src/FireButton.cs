/*
 * Raises GamePlay's isAttack flag when the button goes down; release is ignored.
 */
using UnityEngine;

public class FireButton : MonoBehaviour {

	void OnPress(bool isPressed) {
		if (isPressed == true) {
			GamePlay.Instance.isAttack = true;
		}
	}
}
