/*
 * Forwards the press-down half of the press event to target's jump.
 */
using UnityEngine;

public class MyButton : MonoBehaviour {
	public Play target;

	//実装されているジャンプのメソッドを呼び出す
	void OnPress (bool isPressed) {
		if (isPressed) {
			target.OnJump();
		}
	}
}
