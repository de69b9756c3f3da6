/*
 * When Main touches it, adds a coin, then plays the pickup effect.
 */
using UnityEngine;

public class Money : Item
{
	private void OnTriggerEnter2D(Collider2D c)
	{
		if(c.tag.Equals("Main"))
		{
			//コインをゲット
			GameManager.Instance.play.addCoin();
			getItem();
			return;
		}
	}
}
