/*
 * Scrolls a transform along X by moveSpeed units per second while the Move coroutine runs.
 * Enabling resets x to -568.
 */
using UnityEngine;
using System.Collections;

public class BgMove : MonoBehaviour
{
	[SerializeField]
	private float moveSpeed;
	[SerializeField]
	private Transform myTransform;

	void OnEnable(){
		myTransform.localPositionX(-568f);
	}

	public void MoveStart ()
	{
		StartCoroutine("Move");
	}

	public void MoveStop ()
	{
		StopCoroutine("Move");
	}

	private IEnumerator Move ()
	{
		while (true) {
			myTransform.addPositionX(moveSpeed*Time.deltaTime);
			yield return 0;
		}
	}
}
