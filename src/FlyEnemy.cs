/*
 * Each enable restarts animation and flight; touching Main stops both and plays the stomp.
 */
using UnityEngine;

public class FlyEnemy : Enemy
{
	[SerializeField] UISpriteAnimation mySPA;
	
	private void OnEnable()
	{
		mySPA.enabled = true;
		OnFly();
	}

	private void OnTriggerEnter2D(Collider2D c)
	{
		if(c.tag.Equals("Main"))
		{
			mySPA.enabled = false;
			PauseFly();
			HeadShot();
		}
	}
}
