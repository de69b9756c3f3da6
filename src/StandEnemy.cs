/*
 * Plays the stomp sequence whenever an object tagged Main touches it.
 */
using UnityEngine;

public class StandEnemy : Enemy
{
	private void OnTriggerEnter2D(Collider2D c)
	{
		if(c.tag.Equals("Main"))
		{
			HeadShot();
		}
	}
}
