using UnityEngine;
using DG.Tweening;

/// <summary>
/// Shared stomp and fly behaviour. Both sequences are built once with autokill off, so they can be
/// restarted every time the enemy is reused.
/// </summary>
public class Enemy : MonoBehaviour
{
	[SerializeField] Transform myTrans;
	[SerializeField] UISprite mySP;
	[SerializeField] string normalSP,damageSP;
	[SerializeField] BoxCollider2D head,body;

	
	[SerializeField] Sequence mySeq,myMove;


	private void Start()
	{
		// Stomp: tilt while popping up 30, then drop 220. Its completion restores the colliders,
		// rotation and sprite before disabling the object, so it can be pooled again. It is held
		// paused until HeadShot restarts it.
		mySeq = DOTween.Sequence().SetAutoKill(false);
		mySeq.Append(myTrans.DOLocalRotate(new Vector3(0,0,-110),0.25f));
		mySeq.Join(myTrans.DOLocalMoveY(30,0.1f)).SetRelative();
		mySeq.Append(myTrans.DOLocalMoveY(-220,0.5f)).SetRelative().OnComplete(
			()=>{
				head.enabled = true;
				body.enabled = true;
				myTrans.rotation = Quaternion.identity;
				mySP.spriteName = normalSP;
				gameObject.SetActive(false);
				return;
			});
		mySeq.Pause();
	}

	public void OnFly()
	{
		// Built lazily on the first flight, then restarted on every later enable.
		if(myMove == null)
		{
			myMove = DOTween.Sequence().SetAutoKill(false);
			myMove.Append(myTrans.DOLocalMoveX(-1800,4).SetRelative()).
				OnComplete(
					()=>{
						gameObject.SetActive(false);
						return;
					});
		}
		
		myMove.Restart(true);
	}

	/// <summary>
	/// Called before OnFly has built myMove it would throw, because myMove is still null.
	/// </summary>
	public void PauseFly()
	{
		myMove.Pause();
	}

	/// <summary>
	/// The colliders go off first, so the falling enemy cannot be hit twice.
	/// </summary>
	protected void HeadShot()
	{
		mySP.spriteName = damageSP;
		head.enabled = false;
		body.enabled = false;
		mySeq.Restart(true);
	}
}
