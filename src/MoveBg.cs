/*
 * Loops two backgrounds leftward by 1300 forever, speed being each loop's duration in seconds;
 * their tweens pause and resume together.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class MoveBg : MonoBehaviour
{
	[SerializeField] float speed;
	[SerializeField] Transform bg1,bg2;

	// Use this for initialization
	private IEnumerator Start ()
	{
		// Waiting for the frame's end lets other objects' Start methods run before controlFlag is
		// read.
		yield return new WaitForEndOfFrame();

		bg1.DOLocalMoveX(-1300,speed).SetLoops(-1,LoopType.Restart);
		bg2.DOLocalMoveX(-1300,speed).SetLoops(-1,LoopType.Restart);

		if(!GameManager.Instance.play.controlFlag)
		{
			//権限がないバージョン場合はポーズしておく
			PauseMove();
		}
	}
	
	public void PauseMove()
	{
		bg1.DOPause();
		bg2.DOPause();
	}

	public void ResumeMove()
	{
		bg1.DOPlay();
		bg2.DOPlay();
	}
}
