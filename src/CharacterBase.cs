/*
 * Holds the state and default behaviour shared by game characters: a spawned GameObject, its
 * Rigidbody, a CharacterObject bridge and a gun. Subclasses must assign rigid and characterObject
 * before MoveUp or PlayAnim run. The empty virtuals are hooks for subclasses to override.
 */
using UnityEngine;
using System.Collections;

public class CharacterBase {

	public GameObject gameObject;
	public float speedX;
	public float speedY = 20f;

	protected Rigidbody rigid;
	protected CharacterObject characterObject;
	protected GunScript gunScript;

	protected Vector3 startPos, endPos;
	public bool isAlive;
	/// <summary>
	/// Setting StartPos also moves the object, so gameObject must be assigned before the setter is
	/// used.
	/// </summary>
	public Vector3 StartPos {
		get {
			return startPos;
		}
		set {
			startPos = value;
			gameObject.transform.position = startPos;
		}
	}
	public Vector3 EndPos {
		get {
			return endPos;
		}
		set {
			endPos = value;
		}
	}
	
	public CharacterBase() {
		isAlive = true;
	}
	public virtual void Move() { 

	}
	public virtual void MoveUp() {
		rigid.velocity = new Vector3(0f, speedY, 0f);
	}
	public virtual IEnumerator Die() {
		yield return 0;
	}

	public virtual IEnumerator Score() {
		yield return 0;
	}
	public virtual void PlayAnim(CharacterObject.AnimState anim) { 
		characterObject.PlayAnim(anim);
	}
	public virtual bool IsGoToGoal() {
		// True once x is at most 1 beyond endPos.x, e.g. x 10.5 against an end x of 10 gives 0.5,
		// so true; any x left of the end is also true.
		if (gameObject.transform.position.x - endPos.x <= 1f) {
			return true;
		}
		return false;
	}
	public virtual void Destroy() {
		if (gameObject != null) {
			GameObject.Destroy(gameObject);
		}
	}
	public virtual void Attack() { 

	}
	public virtual void OnTriggerEnter(Collider collider) {

	}
	public virtual void UpdateItems() {
		
	}
	public virtual void UseItem(int itemId) {
		
	}
	public virtual void GetItem(int itemId) {
		
	}

}
