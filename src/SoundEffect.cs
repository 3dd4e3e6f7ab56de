using UnityEngine;

public enum SoundName {
	Crash,
	Jump,
	Coin,
	Score,
}

public class SoundEffect : MonoBehaviour {

	public static SoundEffect Instance;
	// One clip for each SoundName, in its order.
	public AudioClip[] clips;

	void Awake() {
		Instance = this;
	}

	public void PlaySound(SoundName sound) {
		AudioSource source = GetComponent<AudioSource>();
		source.clip = clips[(int)sound];
		source.Play();
	}
}
