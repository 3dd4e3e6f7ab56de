/*
 * On press, unless input is blocked, returns GamePlay to the state held in lastState.
 */
using UnityEngine;

public class CloseButton : MonoBehaviour {
	
	void OnPress(bool isPressed) {
		if (isPressed == true && GamePlay.blockInput == false) {
			GamePlay.Instance.ChangeState(GamePlay.Instance.lastState);
		}
	}
}
