// Stand-in for NGUI: a label that only holds its text; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";
}
