/*
 * Runs the daily fortune draw screen. OnDivine decides whether a draw is free (todayLuck is -1),
 * costs 1000 coins, or is refused. The getFortune coroutine plays the draw animation and puts the
 * props back. It then picks a character and a rank with the weighted Choose, records the rank
 * through GameManager.SetLuckBonus, and shows matching stars, text, sprites and a sound. OnEnable
 * resets the screen to its undrawn state each time it opens, and OnDisable hands the music back to
 * the title track.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
///  名前 : Fortune.cs
///  概要 : 運勢
/// </summary>
public class Fortune : MonoBehaviour {

    [SerializeField] private int       charaNum;
    [SerializeField] private int       fortuneNum;

    /// <summary>
    /// Relative weights for Choose. They need not add up to 1 or 100, because Choose scales by
    /// their total. CPercents picks the character index and FPercents the fortune rank.
    /// </summary>
    [SerializeField] private float[]   CPercents;
    [SerializeField] private float[]   FPercents;

    [SerializeField] private GameObject omikuji;
    [SerializeField] private GameObject paper;
    [SerializeField] private GameObject ui;
    [SerializeField] private GameObject divineUI;           // おみくじ確認UI
    [SerializeField] private GameObject notEnoughUI;        // おみくじ確認UI(不足)

    [SerializeField] private Transform  kuji;        
    [SerializeField] private Transform  box;    

    [SerializeField] private Animation  omikujiAnime;

    [SerializeField] private UILabel    FortuneText;
    [SerializeField] private UILabel    uiText;
    [SerializeField] private UILabel    myCoin;

    [SerializeField] private UIGrid     starGrid;

    [SerializeField] private UISprite   FortuneSP;
    [SerializeField] private UISprite   CharaSP;

    [SerializeField] private TweenPosition omikujiBox;

    void OnEnable()
    {
        // BGM
        GameManager.Instance.ChangeBGM(GameManager.Audio.bgmLuck, true);

        // UI
        ui.SetActive(true);
        omikuji.SetActive(true);
        paper.SetActive(false);

        // コイン数
        myCoin.text = GameManager.Instance.myCoin.ToString();
        // After the day's first draw, SetLuckBonus stores a rank of 0 or more, so this label shows
        // the paid price until ConfirmLogin resets todayLuck to -1 on a new day.
        uiText.text = GameManager.Instance.todayLuck == -1 ? "1日毎に初回は無料!" : "1回1000エン!";
    }

    void OnDisable()
    {
        // BGM
        GameManager.Instance.ChangeBGM(GameManager.Audio.bgmTop, true);
    }

    // おみくじを引く
    public void OnDivine()
    {
        // The free check comes first, so a free draw never touches coins. The coroutine is started
        // by name, so the string must match the method name getFortune.
        if (GameManager.Instance.todayLuck == -1)
        {
            // 初回は無料
            StartCoroutine("getFortune");
        }
        else if (GameManager.Instance.enoughCoin(1000))
        {
            // コイン足りる
            GameManager.Instance.useCoin(1000);
            // useCoin itself checks nothing, which is why enoughCoin is tested first. The coins
            // are deducted and saved before the animation starts.
            StartCoroutine("getFortune");
        }
        else
        {
            // コイン足りない
            divineUI.SetActive(false);
            // Swaps the confirmation panel for the not-enough panel, and ConfirmFailed swaps them
            // back.
            notEnoughUI.SetActive(true);
        }
    }

    // おみくじウィンドウ閉じる
    public void CloseDivine()
    {
        // ShowInter may delay or skip the ad, and the dialog closes right away either way.
        GameManager.Instance.ShowInter();
        GameManager.Instance.dialog.OnCloseDialog();
    }

    // 購入失敗
    public void ConfirmFailed()
    {
        divineUI.SetActive(true);
        notEnoughUI.SetActive(false);
    }

    // ショット音
    public void oneShotSE()
    {
        GameManager.Instance.OmikujiSE();
    }

    // おみくじの結果
    private IEnumerator getFortune()
    {
        yield return new WaitForEndOfFrame();
        ui.SetActive(false);
        // Disabled so the box tween does not move the box while the animation drives the props. It
        // is re-enabled once the props are reset below.
        omikujiBox.enabled = false;

        // おみくじ引く
        omikujiAnime.Play();

        // 終わるまで待つ
        while (omikujiAnime.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForEndOfFrame();

        // おみくじの結果
        omikuji.transform.localPositionXY(0, 0);
        // The animation leaves the props moved, so they are set back to fixed positions and
        // rotation before the result paper replaces them, ready for the next draw.
        omikuji.transform.setRotateZ(-26f);
        box.localPositionXY(0f, 100f);
        kuji.localPositionXY(0f, 55f);
        omikujiBox.enabled = true;

        omikuji.SetActive(false);
        paper.SetActive(true);

        // キャラクターの番号と大凶大吉の番号
        charaNum    = Choose(CPercents);
        fortuneNum  = Choose(FPercents);

        // おみくじ記録
        GameManager.Instance.SetLuckBonus(fortuneNum);

        // 運勢の結果
        for (int i = 0; i < 5; i++)
        {
            // Child i is shown when i >= fortuneNum, so a lower rank shows more stars. Rank 0
            // shows all five, rank 2 hides children 0 and 1 and shows three, and rank 4 shows one.
            // The grid needs at least five children.
            starGrid.transform.GetChild(i).gameObject.SetActive(i >= fortuneNum);
        }
        // Reposition lays the grid out again so the hidden stars leave no gap.
        starGrid.Reposition();

        FortuneText.text = GameManager.Instance.lucks[fortuneNum];
        FortuneSP.spriteName = string.Format("Luckt{0}_{1}", charaNum, fortuneNum);

        // Rank 0 gets the top sound and the face suffix _0, ranks 1 to 3 share _1, and rank 4 gets
        // _2. Any other rank sets neither a sound nor a face.
        switch (fortuneNum)
        {
            case 0:
                GameManager.Instance.VGoodSE();
                CharaSP.spriteName = string.Format("Luckc{0}_0", charaNum);
                break;
            case 1:
            case 2:
            case 3:
                GameManager.Instance.GoodSE();
                CharaSP.spriteName = string.Format("Luckc{0}_1", charaNum);
                break;
            case 4:
                GameManager.Instance.BadSE();
                CharaSP.spriteName = string.Format("Luckc{0}_2", charaNum);
                break;
        }
    }
    
    // 配列要素から確率で0から順番に番号を返す (戻り値は最初の0から始まる)
    public int Choose(float[] probs)
    {
        // 合計を求める
        float total = 0.0f;
        foreach (float elem in probs)
        {
            total += elem;
        }

        // ランダムな値
        float randomPoint = Random.value * total;

        // Walks the weights and subtracts each one the point passes. Example with {10, 30, 60}:
        // the total is 100, and Random.value 0.35 gives 35. 35 is not below 10, so it becomes 25,
        // which is below 30, so index 1 is returned.
        for (int i = 0; i < probs.Length; i++)
        {
            if (randomPoint < probs[i])
            {
                return i;
            }
            else
            {
                randomPoint -= probs[i];
            }
        }

        // Reached when the point equals the total (Random.value can return 1) or rounding leaves
        // it past the last weight. An empty array returns -1 here.
        return probs.Length - 1;
    }
}
