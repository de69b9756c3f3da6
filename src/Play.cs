/*
 * Runs one round with a main and a sub character. OnEnable resets scores, icons and scenery
 * extras, then GameSetting shows the start label, and one second later OnNext calls GameStart to
 * enable control, background motion and the looping smoke. While controlFlag is set, Update
 * scrolls movesTransform and eases the sub's Y toward the main's. The first OnDamage swaps the two
 * characters after an animated exchange of positions. The second throws both off and ends in
 * GameOver, whose label makes OnNext report coin and enemy counts. Pause, fever and back-home
 * paths change Time.timeScale, and back-home kills whichever named sequences are still running.
 */
using UnityEngine;
using DG.Tweening;

public class Play : MonoBehaviour
{
    /// <summary>
    /// Gates Update and OnPause; cleared during pause and damage, set again by GameStart, OnResume
    /// and the end of the swap sequence.
    /// </summary>
    [SerializeField]
    public bool controlFlag;
    [SerializeField]
    public bool feverFlag;
    [SerializeField]
    public bool changeSeqFlag;
    [SerializeField]
    public bool damageSeqFlag;
    [SerializeField]
    private Vector2 moveSpeed;
    /// <summary>
    /// Set to 2 by GameSetting; OnDamage swaps characters when it reaches 1 and ends the round at
    /// 0.
    /// </summary>
    [SerializeField]
    private int life;
    [SerializeField]
    private int coin;
    [SerializeField]
    private int enemy;
    [SerializeField]
    private float normalTS;
    [SerializeField]
    private float feverTS;
    /// <summary>
    /// SmoothDamp reads and writes this speed on every frame, so it must persist between Update
    /// calls.
    /// </summary>
    private float velocity;
    /// <summary>
    /// Time scale captured by OnPause and restored by OnResume, so resuming returns to whatever
    /// scale was active before the pause.
    /// </summary>
    private float tScale;
    [SerializeField]
    private GameObject LabelFrame;
    [SerializeField]
    private GameObject IPlasterM;
    [SerializeField]
    private GameObject IPlasterS; 
    [SerializeField]
    private UIButton PauseBtn;
    [SerializeField]
    private UILabel coinLabel;
    [SerializeField]
    private UILabel enemyLabel;
    [SerializeField]
    private UISprite mainISP;
    [SerializeField]
    private UISprite subISP;
    [SerializeField]
    private UISprite LabelSP;
    [SerializeField]
    private PlayObjects PObject;
    [SerializeField]
    private MoveBg moveBG;

    [SerializeField]
    public Transform movesTransform;
    [SerializeField]
    private GameObject blackBack;

    [SerializeField]
    private GameObject[] extrasL;
    [SerializeField]
    private GameObject extraL0_5;
    [SerializeField]
    private GameObject extraL2_4;
    [SerializeField]
    private GameObject extraL3_4;
    [SerializeField]
    private GameObject[] extraLRandoms;
    [SerializeField]
    private GameObject[] extrasR;
    [SerializeField]
    private GameObject extraR0_5;
    [SerializeField]
    private GameObject extraR2_4;
    [SerializeField]
    private GameObject extraR3_4;
    [SerializeField]
    private GameObject[] extraRRandoms;

    [SerializeField]
    public UIAtlas mainAtlas;
    [SerializeField]
    public UIAtlas subAtlas;
    [SerializeField]
    public Atlass[] cTypeAtlas;

    [SerializeField]
    private MainCharacter main;
    [SerializeField]
    public Transform mainTrans;
    [SerializeField]
    public Transform subTrans;
    [SerializeField]
    private GameObject mainPlaster;
    [SerializeField]
    private GameObject subPlaster;
    [SerializeField]
    private GameObject damageEffect;

    [SerializeField]
    private TweenRotation mainTR;
    [SerializeField]
    private TweenRotation subTR;

    [SerializeField]
    private UISprite subFace;

    [SerializeField]
    private Transform mainSmoke;
    [SerializeField]
    private Transform subSmoke;
    [SerializeField]
    private Sequence smokeSeq;

    /// <summary>
    /// Tracks which item atlas is installed, so OnEnable reassigns ItemRefAtlas.replacement only
    /// when the type 3/3 state changes.
    /// </summary>
    [SerializeField]
    private bool SPItemFlag;
    [SerializeField]
    public UIAtlas ItemRefAtlas;
    [SerializeField]
    public UIAtlas[] ItemAtlas;

	void Start ()
    {
        // The loop restarts every 0.5 seconds: each pass moves both smokes 15 units left of where
        // they were and scales them to 0.4.
        smokeSeq = DOTween.Sequence().SetLoops( -1, LoopType.Restart);
        smokeSeq.Append(mainSmoke.DOLocalMoveX(-15, 0.5f).SetRelative());
        smokeSeq.Join(subSmoke.DOLocalMoveX(-15, 0.5f).SetRelative());
        smokeSeq.Join(mainSmoke.DOScale(0.4f, 0.5f));
        smokeSeq.Join(subSmoke.DOScale(0.4f, 0.5f));

    }

    void OnEnable()
    {
        if (!PObject.gameObject.activeSelf)
        {
            PObject.gameObject.SetActive(true);
        }

        // Only the pairing where both cMainType and cSubType are 3 uses ItemAtlas[1]; every other
        // pairing uses ItemAtlas[0].
        if (GameManager.Instance.cMainType == 3 && GameManager.Instance.cSubType == 3)
        {
            if (!SPItemFlag)
            {
                ItemRefAtlas.replacement = ItemAtlas[1];
            }
            SPItemFlag = true;
        }
        else
        {

            if (SPItemFlag)
            {
                ItemRefAtlas.replacement = ItemAtlas[0];
            }
            SPItemFlag = false;
        }


        coin = 0;
        enemy = 0;
        coinLabel.text = "0";
        enemyLabel.text = "0";
        mainISP.spriteName = "icon" + GameManager.Instance.cMain;
        subISP.spriteName = "icon" + GameManager.Instance.cSub;
        mainISP.color = Color.white;
        subISP.color = Color.white;
        IPlasterM.SetActive(false);
        IPlasterS.SetActive(false);

        // All extras are cleared first, because earlier rounds may have left other characters'
        // extras active.
        foreach (GameObject ep in extrasL)
        {
            ep.SetActive(false);
        }
        foreach (GameObject ep in extrasR)
        {
            ep.SetActive(false);
        }
        foreach (GameObject ep in extraLRandoms)
        {
            ep.SetActive(false);
        }
        foreach (GameObject ep in extraRRandoms)
        {
            ep.SetActive(false);
        }

        extraL0_5.SetActive(false);
        extraR0_5.SetActive(false);
        extraL2_4.SetActive(false);
        extraR2_4.SetActive(false);
        extraL3_4.SetActive(false);
        extraR3_4.SetActive(false);
        // cMain and cSub index extrasL and extrasR, so both arrays need an entry for every
        // character number in use.
        extrasL[GameManager.Instance.cMain].SetActive(true);
        extrasR[GameManager.Instance.cMain].SetActive(true);
        extrasL[GameManager.Instance.cSub].SetActive(true);
        extrasR[GameManager.Instance.cSub].SetActive(true);
        // Each special pair is checked in both orders, so 0/5 and 5/0 show the same extras.
        if (GameManager.Instance.cMain == 0 && GameManager.Instance.cSub == 5)
        {
            extraL0_5.SetActive(true);
            extraR0_5.SetActive(true);
        }
        if (GameManager.Instance.cMain == 5 && GameManager.Instance.cSub == 0)
        {
            extraL0_5.SetActive(true);
            extraR0_5.SetActive(true);
        }
        if (GameManager.Instance.cMain == 2 && GameManager.Instance.cSub == 4)
        {
            extraL2_4.SetActive(true);
            extraR2_4.SetActive(true);
        }
        if (GameManager.Instance.cMain == 4 && GameManager.Instance.cSub == 2)
        {
            extraL2_4.SetActive(true);
            extraR2_4.SetActive(true);
        }
        if (GameManager.Instance.cMain == 3 && GameManager.Instance.cSub == 4)
        {
            extraL3_4.SetActive(true);
            extraR3_4.SetActive(true);
        }
        if (GameManager.Instance.cMain == 4 && GameManager.Instance.cSub == 3)
        {
            extraL3_4.SetActive(true);
            extraR3_4.SetActive(true);
        }

        // Random.Range with ints excludes the upper bound: max runs from 0 to Length-1, so the
        // full set is never shown, and start runs from 0 to 2.
        int max = Random.Range(0, extraLRandoms.Length);
        int start = Random.Range(0, 3);
        int index = 0;
        for (int i = 0; i < max; i++)
        {
            // Mathf.Repeat wraps the index. With Length 5, start 2 and max 4, the loop activates
            // indices 2, 3, 4 and 0; extraRRandoms must be at least as long as extraLRandoms.
            index = (int)Mathf.Repeat(start + i, extraLRandoms.Length);
            extraLRandoms[index].SetActive(true);
            extraRRandoms[index].SetActive(true);
        }

        GameSetting();
    }

    void OnDisable()
    {
        PObject.gameObject.SetActive(false);
    }
	void Update ()
    {
        if (!controlFlag) return;        
        movesTransform.Translate(moveSpeed * Time.deltaTime);
        // Only Y follows the main character, with a 0.05 second smoothing time; X is left to the
        // scene layout.
        subTrans.positionY(Mathf.SmoothDamp(subTrans.position.y, mainTrans.position.y, ref velocity, 0.05f));

    }

    /// <summary>
    /// Points the shared mainAtlas at another atlas, so every sprite using mainAtlas redraws as the
    /// chosen character.
    /// </summary>
    public void ChangeMainCharacter(int type,int num)
    {
        mainAtlas.replacement = cTypeAtlas[type].atlas[num];
    }

    public void ChangeSubCharacter(int type, int num)
    {
        subAtlas.replacement = cTypeAtlas[type].atlas[num];
    }

    public UIAtlas getAtlas(int type, int num)
    {
        return cTypeAtlas[type].atlas[num];
    }

    public void OnNext()
    {
        LabelFrame.SetActive(false);
        // The label's sprite name serves as the round state: "gamestart" starts play, and anything
        // else (set to "gameover" by GameOver) ends it.
        if (LabelSP.spriteName.Equals("gamestart"))
        {
            ChangeTimeScale(normalTS);
            GameStart();
        }
        else
        {
            PObject.OnDisable();
            GameManager.Instance.GameOver(coin, enemy);
        }
    }

    public void GameRetry()
    {   
        // Re-runs both setup paths to start a fresh round without deactivating this object.
        PObject.OnEnable();
        OnEnable();
    }


    private void GameSetting()
    {
        life = 2;
        LabelFrame.SetActive(true);
        LabelSP.spriteName = "gamestart";
        LabelSP.SetDimensions(432, 128);

        main.OnInit();
        subFace.spriteName = "face1";

        mainPlaster.SetActive(false);
        subPlaster.SetActive(false);

        main.SPAnimation(false);
        // Invoke follows Time.timeScale, so this fires after one second of game time.
        Invoke("OnNext", 1f);
    }

    private void GameStart()
    {
        GameManager.Instance.ChangeBGM(GameManager.Audio.bgmGame);
        controlFlag = true;
        moveBG.ResumeMove();
        main.SPAnimation(true);
        smokeSeq.Restart(true);
        mainSmoke.gameObject.SetActive(true);
        subSmoke.gameObject.SetActive(true);
    }

    public void OnJump()
    {
        main.OnJump();
    }

    public void OnPause()
    {
        // Pausing is refused during fever and whenever control is already off, such as mid-damage
        // sequence.
        if (!controlFlag || feverFlag) return;
        controlFlag = false;
        PauseBtn.isEnabled = false;
        main.SPAnimation(false);
        GameManager.Instance.dialog.OnPause();
        tScale = Time.timeScale;
        ChangeTimeScale(0f);
    }

    public void OnBackHome()
    {
        // Time scale is reset to 1 before leaving, since the round may have been paused at 0,
        // slowed to 0.5, or in fever.
        ChangeTimeScale(1f);
        moveBG.PauseMove();
        PauseBtn.isEnabled = true;
        smokeSeq.Pause();
        mainSmoke.gameObject.SetActive(false);
        subSmoke.gameObject.SetActive(false);
        
        // The flags and the DOTween ids together make sure only sequences still running are
        // killed; a killed DamageSeq never runs its completion, so its rotation cleanup is
        // repeated here.
        if(changeSeqFlag && DOTween.IsTweening("ChangeSeq"))
        {
            changeSeqFlag = false;
            DOTween.Kill("ChangeSeq");
        }
        if(damageSeqFlag && DOTween.IsTweening("DamageSeq"))
        {
            damageSeqFlag = false;
            mainTR.enabled = false;
            subTR.enabled = false;
            mainTR.transform.localRotation = Quaternion.identity;
            subTR.transform.localRotation = Quaternion.identity;
            DOTween.Kill("DamageSeq");
        }
        // The swap in OnDamage left the atlases exchanged, so they are restored to the chosen main
        // and sub.
        ChangeMainCharacter(GameManager.Instance.cMainType, GameManager.Instance.cMain);
        ChangeSubCharacter(GameManager.Instance.cSubType, GameManager.Instance.cSub);
        GameManager.Instance.BackHome();
    }

    public void OnResume()
    {
        controlFlag = true;
        PauseBtn.isEnabled = true;
        main.SPAnimation(true);
        GameManager.Instance.dialog.OnCloseDialog();
        // Sets the saved value directly, skipping ChangeTimeScale.
        Time.timeScale = tScale; 
    }

    public void ChangeTimeScale(float value)
    {
        Time.timeScale = value;
    }

    public void OnFever()
    {
        feverFlag = true;
        // OnFever and FeverEnd are meant to be paired; FeverEnd returns to normalTS rather than to
        // the previous scale.
        ChangeTimeScale(feverTS);
        blackBack.SetActive(true);
        PObject.FeverModeStart();
        GameManager.Instance.ChangeBGM(GameManager.Audio.bgmFever);
    }

    public void FeverEnd()
    {
        feverFlag = false;
        ChangeTimeScale(normalTS);
        blackBack.SetActive(false);
        PObject.FeverModeEnd();
        GameManager.Instance.ChangeBGM(GameManager.Audio.bgmGame);
    }

    public void OnDamageEffect(Vector3 vec)
    {
        damageEffect.SetActive(true);
        damageEffect.transform.position = vec;
    }

    /// <summary>
    /// Each call stops control and background motion, shows the plaster, and plays the hit sound
    /// before branching on the remaining life.
    /// </summary>
    public void OnDamage(Vector3 vec)
    {
        OnDamageEffect(vec);
        
        controlFlag = false;
        moveBG.PauseMove();
        mainPlaster.SetActive(true);
        GameManager.Instance.DamageSE();

        // life starts at 2: the first hit leaves 1 and falls through to the swap, and the second
        // hit reaches 0 and takes this branch.
        if (--life == 0)
        {
            GameManager.Instance.GameOverSE();
            ChangeTimeScale(0.5f);
            bool dir = Random.Range(0, 2) == 1;
            // After the earlier swap the main slot shows the sub character, so its grayed icon
            // uses cSub.
            mainISP.spriteName = "icon" + GameManager.Instance.cSub + "d";
            mainISP.color = Color.gray;
            IPlasterM.SetActive(true);

            // dir chooses which character flies left (x -500, y 430 to 650) and which flies up (x
            // -500 to 0, y 700); both paths are relative to the current position.
            Vector3[] mPath = (dir) ? new Vector3[] { new Vector3(-500, Random.Range(430f, 650f)) } : new Vector3[] { new Vector3(Random.Range(-500f, 0f), 700, 0) };
            Vector3[] sPath = (!dir) ? new Vector3[] { new Vector3(-500, Random.Range(430f, 650f)) } : new Vector3[] { new Vector3(Random.Range(-500f, 0f), 700, 0) };

            damageSeqFlag = true;
            mainTR.enabled = true;
            subTR.enabled = true;
 
            // The "DamageSeq" id lets OnBackHome find and kill this sequence.
            Sequence sq = DOTween.Sequence().SetId("DamageSeq");
            sq.Append(mainTrans.DOLocalPath(mPath, 0.5f, PathType.CatmullRom, PathMode.Full3D).SetRelative());
            sq.Join(subTrans.DOLocalPath(sPath, 0.5f, PathType.CatmullRom, PathMode.Full3D).SetRelative()).OnComplete(() =>
            {
                damageSeqFlag = false;
                mainTR.enabled = false;
                subTR.enabled = false;
                mainTR.transform.localRotation = Quaternion.identity;
                subTR.transform.localRotation = Quaternion.identity;
                GameOver();
            });
            sq.Play();

            return;
        }
        blackBack.SetActive(true);
        changeSeqFlag = true;

        // Positions are captured before the sequence starts, so the completion can put both
        // transforms back in place.
        Vector3 mainP = mainTrans.position;
        Vector3 subP = subTrans.position;

        // The 0.5 second delay lets the damage effect show before the characters start trading
        // places.
        Sequence seq = DOTween.Sequence().SetDelay(0.5f).SetId("ChangeSeq");
        seq.Append(mainTrans.DOMove(subP, 1f));
        seq.Join(subTrans.DOMove(mainP, 1f)).
        OnComplete(() =>
        {
            mainISP.spriteName = "icon" + GameManager.Instance.cSub;
            subISP.spriteName = "icon" + GameManager.Instance.cMain + "d";
            subISP.color = Color.gray;
            IPlasterS.SetActive(true);
            blackBack.SetActive(false);
            damageEffect.SetActive(false);
            mainPlaster.SetActive(false);
            subPlaster.SetActive(true);

            // The motion is only visual: positions snap back, and the atlases are swapped instead,
            // so the sub character now plays in the main slot.
            mainTrans.position = mainP;
            subTrans.position = subP;
            ChangeMainCharacter(GameManager.Instance.cSubType, GameManager.Instance.cSub);
            ChangeSubCharacter(GameManager.Instance.cMainType, GameManager.Instance.cMain);
            main.OnDamageAfter();
            subFace.spriteName = "face2";

            controlFlag = true;
            changeSeqFlag = false;
            moveBG.ResumeMove();
        });
        seq.Play();
        
    }

    public void GameOver()
    {
        // With life still above 0 the round ended without two hits. With life 2 neither character
        // had lost an icon, so both are grayed; with life 1 only the main is grayed, because the
        // sub's icon was grayed during the swap.
        if (life > 0)
        {
            if (life == 2)
            {
                subISP.spriteName += "d";
                subISP.color = Color.gray;
                IPlasterS.SetActive(true);
            }
            mainISP.spriteName += "d";
            mainISP.color = Color.gray;
            IPlasterM.SetActive(true);
            controlFlag = false;
            moveBG.PauseMove();
        }
        // Undoes the swap so the next round starts with the chosen main and sub atlases.
        ChangeMainCharacter(GameManager.Instance.cMainType, GameManager.Instance.cMain);
        ChangeSubCharacter(GameManager.Instance.cSubType, GameManager.Instance.cSub);

        LabelFrame.SetActive(true);
        LabelSP.spriteName = "gameover";
        LabelSP.SetDimensions(722, 125);
        // Resetting the scale from 0.5 or fever speed before the Invoke makes the one-second delay
        // run at normal speed.
        ChangeTimeScale(1f);
        
        smokeSeq.Pause();
        mainSmoke.gameObject.SetActive(false);
        subSmoke.gameObject.SetActive(false);

        Invoke("OnNext", 1f);
    }

    public void addCoin()
    {
        coin += 1;
        coinLabel.text = coin.ToString();
        GameManager.Instance.CoinSE();
    }

    /// <summary>
    /// Worth five coins per pickup; otherwise the same as addCoin.
    /// </summary>
    public void addCoin5()
    {
        coin += 5;
        coinLabel.text = coin.ToString();
        GameManager.Instance.CoinSE();
    }

    public void addEnemy()
    {
        enemy += 1;
        enemyLabel.text = enemy.ToString();
        GameManager.Instance.AttackSE();
    }
}
