/*
 * When Main touches it, starts fever, then plays the pickup effect.
 */
using UnityEngine;

public class Fever : Item
{
	private void OnTriggerEnter2D(Collider2D c)
	{
		if(c.tag.Equals("Main"))
		{
			//フィーバー生成
			GameManager.Instance.play.OnFever();
			getItem();
			return;
		}
	}
}
