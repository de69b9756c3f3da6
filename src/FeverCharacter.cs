/*
 * Moves a character 1200 units along local X with an InOutBack ease over 3 seconds, then starts
 * its sprite animation and spawns a pooled coin at start every 0.35 seconds after a 0.5 second
 * wait. Start builds the coin pool and the kept entry sequence. FeverEnd stops spawning, hides
 * every child of coinParnt, and plays a kept exit sequence. That exit moves a further 600 units,
 * resets the sprite and position, and deactivates the object. OnEnable replays the entry on later
 * activations.
 */
using UnityEngine;
using DG.Tweening;

public class FeverCharacter : MonoBehaviour
{
    [SerializeField]
    private Transform myTrans;

    [SerializeField]
    private Transform coinParnt;
    [SerializeField]
    private Transform newObj;
    [SerializeField]
    private UISprite mySP;
    [SerializeField]
    private UISpriteAnimation mySPA;

    [SerializeField]
    private Vector3 start;
    [SerializeField]
    private Vector3[] paths;
    [SerializeField]
    private Vector3[] EndPaths;
    [SerializeField]
    private Sequence myStartSeq;
    [SerializeField]
    private Sequence myEndSeq;

    [SerializeField]
    private Transform coin5;
    [SerializeField]
    private Pool coin5Pool;


    void OnEnable()
    {
        // On the first activation OnEnable runs before Start, so the sequence is still null here
        // and Start plays it instead.
        if (myStartSeq != null)
        {
            myStartSeq.Restart(true);
        }
    }

	void Start ()
    {
        coin5Pool = Pool.GetObjectPool( coin5.gameObject );
        coin5Pool.parent = coinParnt;
        // Twenty coins are prepared up front; OnThrow draws from this pool.
        coin5Pool.CreatePrepareCount(20);

        myStartSeq = DOTween.Sequence().SetAutoKill(false);
        myStartSeq.Append(myTrans.DOLocalMoveX(1200, 3f)).SetRelative().SetEase(Ease.InOutBack).
        OnComplete(() =>
        {
            mySPA.enabled = true;
            InvokeRepeating("OnThrow", 0.5f, 0.35f);
        });
        myStartSeq.Restart(true); 
	}
        

    public void FeverEnd()
    {
        mySPA.enabled = false;
        CancelInvoke("OnThrow");
        foreach (Transform child in coinParnt)
        {
            child.gameObject.SetActive(false);
        }
        if (myEndSeq == null)
        {
            myEndSeq = DOTween.Sequence().SetAutoKill(false);

            myEndSeq.Append(myTrans.DOLocalMoveX(600, 1.5f)).SetRelative().SetEase(Ease.InOutBack).
                       OnComplete(() =>
                       {
                           mySP.spriteName = "fr_2";
                           // Parking at -1200 means the next relative +1200 entry ends at local X
                           // 0.
                           myTrans.localPositionX(-1200);
                           gameObject.SetActive(false);
                       });
        }
        myEndSeq.Restart(true);
    }

    private void OnThrow( )
    {
        coin5Pool.setLPActive(start);
    }
}
