// Stand-in for 2D Toolkit's sprite animator: Play only remembers the clip it plays.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour {
	public string playing;

	public void Play(string clipName) {
		playing = clipName;
	}
}
