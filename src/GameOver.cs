/*
 * Logs the name of any object tagged Enemy that collides with it.
 */
using UnityEngine;

public class GameOver : MonoBehaviour
{
	private void OnCollisionEnter2D (Collision2D c)
	{
		if(c.gameObject.tag.Equals("Enemy"))
		{
			Debug.Log("name : "+c.gameObject.name);
		}
	}
}
