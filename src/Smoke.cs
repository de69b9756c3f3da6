/*
 * Loops a one-second DOTween sequence forever. Each pass moves the transform 15 units left
 * relative to its start while scaling it to 0.4.
 */
using UnityEngine;
using DG.Tweening;

public class Smoke : MonoBehaviour {
	[SerializeField]
	private Transform myTrans;
	// Use this for initialization
	void Start () {
		Sequence mySequence = DOTween.Sequence().SetLoops(-1,LoopType.Restart);
		mySequence.Append(myTrans.DOLocalMoveX(-15f,1f).SetRelative());
		mySequence.Join(myTrans.DOScale(0.4f,1f));
		mySequence.Restart();
	}
	
	public void pauseSmoke(){
		myTrans.DOPause();
	}
	public void resumeSmoke(){
		myTrans.DOPlay();
	}
}
