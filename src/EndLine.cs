/*
 * Handles objects that reach this trigger. Floor tags recycle a floor, FeverEnd ends fever, and
 * anything not tagged Ignore is deactivated.
 */
using UnityEngine;

public class EndLine : MonoBehaviour {
	[SerializeField]
	private PlayObjects mObjects;

	private void OnTriggerEnter2D (Collider2D c){
		if(c.tag.Equals("Floor")){
			mObjects.Respawn();
		} else if(c.tag.Equals("FeverEnd")) {
			GameManager.Instance.play.FeverEnd();
		} else if(!c.tag.Equals("Ignore")) {
			c.gameObject.SetActive(false);
		}
	}
}
