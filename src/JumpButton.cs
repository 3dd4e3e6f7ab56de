/*
 * Raises GamePlay's isJump flag when the button goes down; release is ignored.
 */
using UnityEngine;

public class JumpButton : MonoBehaviour {
	
	void OnPress(bool isPressed) {
		if (isPressed == true) {
			GamePlay.Instance.isJump = true;
		}
	}
}
