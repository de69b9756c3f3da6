/*
 * Plays the shared item pickup effect when an object tagged Main enters.
 */
using UnityEngine;

public class EXP : Item
{
	[SerializeField] int point;

	private void OnTriggerEnter2D(Collider2D c)
	{
		if(c.tag.Equals("Main"))
		{
			//経験値をゲット
			getItem();
			return;
		}
	}
}
