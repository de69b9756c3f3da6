/*
 * Five-coin pickup launched with a random velocity on enable; Main collects it, GameOver removes
 * it without the effect.
 */
using UnityEngine;

public class Money5 : Item
{
	[SerializeField] Rigidbody2D myRigid2d;
	[SerializeField] float powerX,powerY;
	[SerializeField] Vector2 setPower;

	private void OnEnable()
	{
		myRigid2d.isKinematic = false;
		// Float Random.Range is inclusive: horizontal speed is 1 to 2 times powerX, vertical 1 to
		// 2.3 times powerY.
		setPower.x = powerX * Random.Range(1f,2f);
		setPower.y = powerY * Random.Range(1f,2.3f);
		myRigid2d.velocity = setPower;
	}

	private void OnTriggerEnter2D(Collider2D c)
	{
		if(c.tag.Equals("Main"))
		{
			//コインをゲット
			myRigid2d.isKinematic = true;
			GameManager.Instance.play.addCoin5();
			getItem();
			return;
		}
		else if(c.tag.Equals("GameOver"))
		{
			gameObject.SetActive(false);
			return;
		}
	}
}
