/*
 * Sits on each character prefab, forwards trigger hits to its CharacterBase and plays tk2d
 * animations for an animation state.
 */
using UnityEngine;

public class CharacterObject : MonoBehaviour {

	public enum AnimState {
		None,
		Fly,
		Die,
		SpeedUp,
	}
	
	public CharacterBase characterScript;
	public tk2dSpriteAnimator animator;
	public float speedX;
	public float speedY = 20f;
	public bool updateTransform;
	public string flyAnim = "Fly";
	public string dieAnim = "Die";      
	public string speedUpAnim = "SpeedUp";
	public GameObject dieEffect;
	public GameObject shieldEffect;
	public GameObject magnetEffect;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	void OnTriggerEnter(Collider collider) {
		
		// characterScript is set by the Player or Enemy constructor; until then, triggers are
		// ignored.
		if (characterScript != null) {
			characterScript.OnTriggerEnter(collider);
		}
	}
	public void PlayAnim(AnimState anim) {
		if (animator == null) {
			return;
		}
		switch (anim) {
		case AnimState.Fly:						
			// With updateTransform, Fly and SpeedUp also reset the sprite's scale and offset; the
			// negative x scale mirrors the sprite horizontally.
			if (updateTransform) {
				animator.gameObject.transform.localScale = new Vector3(-0.2f, 0.2f, 0.2f);
				animator.gameObject.transform.localPosition = Vector3.zero;
			}
			animator.Play(flyAnim);
			break;
		case AnimState.SpeedUp:
			if (updateTransform) {
				animator.gameObject.transform.localScale = new Vector3(-0.3f, 0.3f, 0.3f);
				animator.gameObject.transform.localPosition = new Vector3(1f, 0f, 0f);
			}
			animator.Play(speedUpAnim);
			break;
		case AnimState.Die:   
			// An empty dieAnim skips playback; None has no case and does nothing.
			if (dieAnim != string.Empty) {
				animator.Play(dieAnim);
			}
			break;
		}
	}
}
