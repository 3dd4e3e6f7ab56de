using UnityEngine;

public class PauseButton : MonoBehaviour {
	
	void OnPress(bool isPressed) {
		// Pauses the game, ignored while blockInput is set.
		if (isPressed == true && GamePlay.blockInput == false) {
			GamePlay.Instance.ChangeState(GameState.Pause);
		}
	}
}
