/*
 * Grows the object to scale 1.1 over 0.2 seconds, then calls setScaleXY(0f) and deactivates it;
 * re-enabling restarts the kept tween.
 */
using UnityEngine;
using DG.Tweening;

public class DamageEffect : MonoBehaviour
{
    [SerializeField]
    private Transform myTrans;
    [SerializeField]
    private Tweener myTweener;


    void OnEnable()
    {
        if (myTweener != null)
        {
            myTweener.Restart(true);
            return;
        }

       myTweener = myTrans.DOScale(1.1f, 0.2f).SetAutoKill(false).OnComplete(() => { myTrans.setScaleXY(0f); gameObject.SetActive(false); });
    }
}
