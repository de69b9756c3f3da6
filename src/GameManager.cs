/*
 * Holds the game's persistent state and shared services as one instance that other scripts reach
 * through GameManager.Instance. Awake loads coins, luck, counters, best record, unlock flags and
 * settings from PlayerPrefs and picks an ad network by system language. Each later mutator writes
 * its change straight back. The screen-flow methods switch the title, dialog and play objects, the
 * music and the banners. ConfirmLogin, called at start, on re-enable and on each return home,
 * advances the login day and clears todayLuck. The rest sends ranking scores, analytics events,
 * sound effects and share posts.
 */
using UnityEngine;
using System;
using System.Collections;

using NendUnityPlugin.AD;
using Kayac.Lobi.SDK;

/// <summary>
///  名前 : GameManager.cs
///  概要 : ゲーム管理
/// </summary>
public class GameManager : SingletonMonoBehaviourFast<GameManager>
{
    [SerializeField] private string URL_ANDROID;
    [SerializeField] private string URL_IOS;
    [SerializeField] private string UNITYADS_ANDROID;  // UnityAdsのID
    [SerializeField] private string UNITYADS_IOS;      // UnityAdsのID
    /// <summary>
    /// Used as the category of every analytics event; it is assigned in InitAds.
    /// </summary>
    [SerializeField] private string MY_OS;
    /// <summary>
    /// Overwritten in InitAds from the system language, so the Inspector value does not survive
    /// Awake. Every ad method branches on it to choose nend or AdMob.
    /// </summary>
    [SerializeField] private bool JapanFlag;       // 日本かどうかのフラグ
    
    public int          myCoin;                         // 自分のコイン数
    /// <summary>
    /// -1 means no draw yet today. Any other value is an index into lucks and luckBonus, written
    /// only through SetLuckBonus.
    /// </summary>
    public int          todayLuck;                      // おみくじの結果
    public int          playCount;                      // プレイ回数
    public int          LuckCount;                      // おみくじ回数
    public int          loginCount;                     // ログイン回数

    public int          bestScore;
    public int          bestMainType;
    public int          bestSubType;
    public int          bestMain;
    public int          bestSub;

    /// <summary>
    /// One entry per character type, each holding six unlock flags loaded in GetPlayerPrefs.
    /// anLockValues holds the matching coin costs under the same type and index.
    /// </summary>
    public AnLockFlag[]  anLockFlags;
    public AnLockValue[] anLockValues;

    public int          tempBest;
    public int          tempCoin;
    public int          tempEnemy;
    /// <summary>
    /// Score of the last finished run, set in GameOver. ResultRetry and ResultBackHome add it to
    /// myCoin, while BackHome zeroes it without adding it.
    /// </summary>
    public int          tempScore;

    /// <summary>
    /// Text of DateTime.Today. It is empty only before the first ConfirmLogin ever, which
    /// ConfirmLogin treats as a new user.
    /// </summary>
    public string       timestamp;                   // 前回ゲームした端末保存時間
    public DateTime     tempDayTime;                 // 前回ログインした日付
    /// <summary>
    /// Makes ConfirmLogin parse timestamp into tempDayTime only once per session; after that,
    /// tempDayTime is kept current in memory.
    /// </summary>
    public bool         tempDayFlag;                 // 今日一回目かどうか

    public Dialog       dialog;

    public bool         bgmFlag;
    public bool         seFlag;
    /// <summary>
    /// Set in Start so that OnEnable skips ConfirmLogin on the first enable, which runs before
    /// Start and is followed by Start's own call.
    /// </summary>
    public bool         startFlag;

    /// <summary>
    /// The track last requested. ChangeBGM compares against it so that repeated requests do
    /// nothing.
    /// </summary>
    [SerializeField] public Audio nowAudio;

    [SerializeField] private AudioSource audioBGM;
    [SerializeField] private AudioSource audioSE;
    [SerializeField] private AudioClip[] clipBGM;
    [SerializeField] private AudioClip coinSE;
    [SerializeField] private AudioClip attackSE;
    [SerializeField] private AudioClip jumpSE;
    [SerializeField] private AudioClip damageSE;
    [SerializeField] private AudioClip gameOverSE;
    [SerializeField] private AudioClip omikujiSE;

    [SerializeField] private AudioClip badSE;
    [SerializeField] private AudioClip goodSE;
    [SerializeField] private AudioClip vGoodSE;

    [SerializeField] private GameObject title;  // タイトル
    [SerializeField] private GameObject luckBtn;

    [SerializeField] private Select      select;

    // io保存用
    public int cMainType;           // メイン主人公の種類
    /// <summary>
    /// The current selection, written by GameStart, restored by GetPlayerPrefs and copied into the
    /// best record by GameOver.
    /// </summary>
    public int cSubType;            // サブ主人公の種類
    public int cMain;               // メインキャラ
    public int cSub;                // サブキャラ

    public Play play;
    public int score;
    public int coin;
    public int headshot;

    /// <summary>
    /// Bonus percentage per fortune rank, indexed by todayLuck in getLuckBonus.
    /// </summary>
    public int[] luckBonus;

    [SerializeField] private GameObject dispLuckFrame;     // キャラクター名
    [SerializeField] private UILabel dispLuck;        // 運勢結果
    [SerializeField] private UILabel dispBest;        // ベストスコア
    [SerializeField] private UILabel dispRank;        // ランキング順位
    [SerializeField] private UILabel myCoinLabel;        // 所有コイン

    /// <summary>
    /// Fortune rank names indexed by rank, read both here and by Fortune.
    /// </summary>
    [SerializeField] public string[]  lucks;
    [SerializeField] public string[]  types;
    [SerializeField] public string[]  charaNames;

    [SerializeField] private GameObject    nendObj;
    [SerializeField] private GameObject    admobObj;
    [SerializeField] private NendAdBanner  nendBanner;
    [SerializeField] private AdMobBanner   admobBanner;
    [SerializeField] private AdMobBannerInterstitial       admobInter;

    /// <summary>
    /// GetPlayerPrefs runs first so that bgmFlag, seFlag, timestamp and the rest are loaded before
    /// Start reads them. InitAds runs here because Start, ShowBanner and ShowInter all branch on
    /// the JapanFlag it sets.
    /// </summary>
    void Awake()
    {   
        // 最初期化
        GetPlayerPrefs();

        // 地域で呼び出すのを変える
        InitAds();
    }

    void OnEnable()
    {
        // ログイン確認を最初以外も含める
        if (startFlag)
        {
            ConfirmLogin();
        }
    }

    // Use this for initialization
    void Start()
    {
        startFlag = true;

        // BGM,SEのオンオフ状態
        audioBGM.mute = !bgmFlag;
        audioSE.mute = !seFlag;
        // NGUI's own UI sounds follow the same setting through NGUITools.soundVolume.
        NGUITools.soundVolume = seFlag ? 1 : 0;

        // BGMをトップ画面に
        ChangeBGM(Audio.bgmTop, true);

        // 広告を出す
        if (JapanFlag)
        {
            // The nend interstitial is loaded only on the Japanese path, matching ShowInter, which
            // shows it only there.
            NendAdInterstitial.Instance.Load("YOUR_NEND_API_KEY", "YOUR_NEND_SPOT_ID");
        }
        ShowBanner();

        // ログイン回数確認
        ConfirmLogin();

        // おみくじ確認
        ConfirmLuckBonus();

        // ベストスコア表示
        dispBest.text = bestScore.ToString();

        // 所有コイン表示
        myCoinLabel.text = myCoin.ToString();

        // 送信して最新初期化
        SendRanking();
    }

    /// <summary>
    /// Ranking
    /// </summary>
    public void ShowRanking()
    {
        LobiRankingBridge.PresentRanking();
    }

    /// <summary>
    /// 自分のスコアを更新する場合は "highscore" を使ってください
    /// </summary>
    public void SendRanking() {
        // When offline, the rank label shows ∞ and nothing is sent.
        if ( Application.internetReachability == NetworkReachability.NotReachable) {
            dispRank.text = "∞";
            return;
        }

        if (LobiCoreBridge.IsSignedIn())
        {
            // Replies come back to a callback named by this GameObject's name and a method name
            // string, so renaming the object or the callback methods stops the replies.
            LobiRankingAPIBridge.SendRanking(this.name, "SendRankingCallback", "highscore", bestScore);
        }
        else
        {
            // A user who is not signed in is only signed up here. SignupWithBaseNameCallback does
            // nothing, so the score is sent on a later SendRanking call.
            LobiCoreAPIBridge.SignupWithBaseName(this.name, "SignupWithBaseNameCallback", "ねこ松さん");
        }
    }
    /// <summary>
    /// ユーザー名登録完了コールバック
    /// </summary>
    /// <param name="message"></param>
    private void SignupWithBaseNameCallback(string message)
    {
    }

    /// <summary>
    /// ランキング送信完了コールバック
    /// </summary>
    /// <param name="message"></param>
    private void SendRankingCallback(string message)
    {
        JSONObject obj = new JSONObject(message);
        JSONObject result = obj.GetField("result");
        // The success field arrives as a string. A value of 1 triggers the rank request, and
        // anything else leaves the label as it is.
        int success = int.Parse(result.GetField("success").str);
        // 送信結果を表示
        if (success == 1)
        {
            // Asks for one entry from the top of the all-time range. Only the self_order part of
            // the reply is read, in GetRankingCallback.
            LobiRankingAPIBridge.GetRanking(this.name, "GetRankingCallback", "highscore",
                LobiRankingAPIBridge.RankingRange.All,
                LobiRankingAPIBridge.RankingCursorOrigin.Top,
                1, 1);
        }
    }

    /// <summary>
    ///自分の順位を取得する
    /// </summary>
    /// <param name="message"></param>
    private void GetRankingCallback(string message)
    {
        // 結果をパースする
        JSONObject obj = new JSONObject(message);
        string status = obj.GetField("status_code").str;
        // Only status_code "0" updates the label; any other code leaves it unchanged.
        if (status == "0")
        {
            JSONObject result = obj.GetField("result");
            JSONObject selfOrder = result.GetField("self_order");
            string rank = selfOrder.GetField("rank").str;
            if (!string.IsNullOrEmpty(rank))
            {
                // Adds group separators, so 12345 becomes 12,345 with the current culture's
                // separator.
                dispRank.text = int.Parse(rank).ToString("#,0");
            }
        }
    }

    void InitAds()
    {
        // 日本ならnend
        JapanFlag = Application.systemLanguage == SystemLanguage.Japanese;

        // Only one ad family is kept. The other's GameObject is destroyed and its fields are
        // nulled, so every ad method must branch on JapanFlag the same way.
        if (JapanFlag)
        {
            MY_OS = "Android";

            admobBanner     = null;
            admobInter      = null;
            Destroy(admobObj);
            admobObj = null;
        }
        else
        {
            MY_OS = "Android";

            nendBanner      = null;
            Destroy(nendObj);
            nendObj = null;
        }
    }

    /// <summary>
    /// Valid only after InitAds, since the other network's banner field is null by then.
    /// </summary>
    public void ShowBanner()
    {
        if (JapanFlag)
        {
            nendBanner.Show();
        }
        else
        {
            admobBanner.ShowBanner();
        }
    }

    public void HideBanner()
    {
        if (JapanFlag)
        {
            nendBanner.Hide();
        }
        else
        {
            admobBanner.HideBanner();
        }
    }

    /// <summary>
    /// 広告表示（インター）
    /// </summary>
    public void ShowInter()
    {
        // OnDelayShowInter is called by name through Invoke, so the string and the method name
        // must stay in step.
        if (JapanFlag)
        {
            // 0.2~0.8秒待ってから出す
            Invoke("OnDelayShowInter", UnityEngine.Random.Range(0.2f, 0.8f));
        }
        else
        {
            // 25%の確率で表示
            if (UnityEngine.Random.Range(0, 100) < 25)
            {
                // Integer Random.Range excludes its upper bound, so 0 to 99 are possible and
                // exactly 25 of them pass.
                admobInter.ShowBanner();
            }
        }
    }

    private void OnDelayShowInter()
    {
        NendAdInterstitial.Instance.Show();
    }

    // 00:00(23:59)を跨ぐと、loginCountが毎回増えてしまうので、timestampを過去と比べる
    public void ConfirmLogin()
    {
        // First launch ever. The title's luck button stays hidden until InitGameStart shows it
        // after the first character choice, and the login count starts at 1.
        if (string.IsNullOrEmpty(timestamp))
        {
            luckBtn.SetActive(false);
            // 初回
            timestamp = DateTime.Today.ToString();

            // 今日何回目かのフラグ（ログインインワールドの出現タイミングを一回目のログイン時にしか出さないフラグ）
            if (!tempDayFlag)
            {
                tempDayFlag = true;
                // tempDayTime becomes today, so later calls in this session take the else branch
                // and find no new day.
                tempDayTime = DateTime.Parse(timestamp);
            }

            loginCount = 1;
            PlayerPrefs.SetInt("PlayerPrefsLoginCount", loginCount);
            PlayerPrefs.SetString("PlayerPrefsTimeStamp", timestamp);
            PlayerPrefs.Save();

            // GA
            GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
            GoogleAnalytics.Client.SetEventCategory(MY_OS);
            GoogleAnalytics.Client.SetEventAction("ログイン日数");
            GoogleAnalytics.Client.SetEventLabel("新規ユーザー");
            GoogleAnalytics.Client.Send();
        }
        else
        {
            // 今日何回目かのフラグ（ログインインワールドの出現タイミングを一回目のログイン時にしか出さないフラグ）
            if (!tempDayFlag)
            {
                tempDayFlag = true;
                tempDayTime = DateTime.Parse(timestamp);
            }

            DateTime tempDate = DateTime.Today;

            // True only on a new calendar day since the stored date. Example: a stored date two
            // days ago with loginCount 4 gives loginCount 5, so the count rises once per day
            // played, not per day passed.
            if (tempDayTime < tempDate)
            {
                loginCount++;
                PlayerPrefs.SetInt("PlayerPrefsLoginCount", loginCount);
                PlayerPrefs.Save();

                // おみくじ再度実行可能
                SetLuckBonus(-1);
                // Once todayLuck is reset to -1 and the next draw is free again, timestamp and
                // tempDayTime move to today so that further calls the same day change nothing.
                timestamp = tempDate.ToString();

                tempDayTime = tempDate;
                PlayerPrefs.SetString("PlayerPrefsTimeStamp", timestamp);
                PlayerPrefs.Save();

                // GA
                GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
                GoogleAnalytics.Client.SetEventCategory(MY_OS);
                GoogleAnalytics.Client.SetEventAction("ログイン日数");
                GoogleAnalytics.Client.SetEventLabel(string.Format("ログイン{0}日目ユーザー", loginCount));
                GoogleAnalytics.Client.Send();

                // Along with the login day, the running totals of plays and fortune draws are
                // reported once per new day.
                GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
                GoogleAnalytics.Client.SetEventCategory(MY_OS);
                GoogleAnalytics.Client.SetEventAction("プレイカウント");
                GoogleAnalytics.Client.SetEventLabel(playCount.ToString());
                GoogleAnalytics.Client.Send();

                GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
                GoogleAnalytics.Client.SetEventCategory(MY_OS);
                GoogleAnalytics.Client.SetEventAction("おみくじ回数");
                GoogleAnalytics.Client.SetEventLabel(LuckCount.ToString());
                GoogleAnalytics.Client.Send();
            }
        }
    }

    // io関係
    void GetPlayerPrefs()
    {
        // The defaults define a fresh install: zero coins, todayLuck -1 (a free draw), best record
        // types -1, sound on, and an empty timestamp, which sends ConfirmLogin down its
        // first-launch branch.
        myCoin                  = PlayerPrefs.GetInt("PlayerPrefsMyCoin", 0);
        todayLuck               = PlayerPrefs.GetInt("PlayerPrefsTodayLuck", -1);

        loginCount              = PlayerPrefs.GetInt("PlayerPrefsLoginCount", 0);
        playCount               = PlayerPrefs.GetInt("PlayerPrefsPlayCount", 0);
        LuckCount               = PlayerPrefs.GetInt("PlayerPrefsLuckCount", 0);

        bestScore               = PlayerPrefs.GetInt("PlayerPrefsBestScore", 0);

        bestMainType            = PlayerPrefs.GetInt("PlayerPrefsBestMainType", -1);
        bestSubType             = PlayerPrefs.GetInt("PlayerPrefsBestSubType", -1);
        bestMain                = PlayerPrefs.GetInt("PlayerPrefsBestMain", -1);
        bestSub                 = PlayerPrefs.GetInt("PlayerPrefsBestSub", -1);

        for (int type = 0; type < anLockFlags.Length; type++)
        {
            // Each type's flags are read as a six-entry bool array with default false, under a key
            // ending in the type index; AnLockCharacter writes the same key.
            anLockFlags[type].flags = PlayerPrefsX.GetBoolArray("PlayerPrefsAnLockFlagType" + type,false,6);
        }

        timestamp               = PlayerPrefs.GetString("PlayerPrefsTimeStamp");
        bgmFlag                 = PlayerPrefs.GetInt("PlayerPrefsBgm", 1) == 1;
        seFlag                  = PlayerPrefs.GetInt("PlayerPrefsSE", 1) == 1;

        cMainType               = PlayerPrefs.GetInt("SelectCharacterMainT", 0);
        cSubType                = PlayerPrefs.GetInt("SelectCharacterSubT", 0);
        cMain                   = PlayerPrefs.GetInt("SelectCharacterMain", 0);
        cSub                    = PlayerPrefs.GetInt("SelectCharacterSub", 0);
    }

    // キャラクター選択画面へ遷移
    public void CharacterSelect()
    {
        // BGMをセレクト画面に
        ChangeBGM(Audio.bgmSelect, true);
        HideBanner();

        // playCount is zero only before the first run, so the first visit opens the initial
        // selection dialog.
        if (playCount == 0)
        {
            dialog.OnSelectInit();
        }
        else
        {
            dialog.OnSelect();
        }
    }

    // ゲームスタート
    public void InitGameStart(int main, int sub)
    {
        PlayerPrefs.SetInt("FirstSelectCharacterMain", main);
        PlayerPrefs.SetInt("FirstSelectCharacterSub", sub);
        // The first chosen main and sub characters are unlocked for free in type 0, and the run
        // starts with both types set to 0.
        AnLockCharacter(0, main, true);
        AnLockCharacter(0, sub, true);
        GameStart(0, 0, main, sub);

        // Shows again the luck button that ConfirmLogin's first-launch branch hid.
        luckBtn.SetActive(true);
    }

    // ゲームスタート
    public void GameStart(int mType, int sType, int m, int s)
    {
        // Every run start adds to playCount, and ResultRetry does the same for retries.
        playCount++;
        PlayerPrefs.SetInt("PlayerPrefsPlayCount", playCount);
        PlayerPrefs.Save();

        // BGMを止める
        ChangeBGM(Audio.stop, true);

        cMainType = mType;
        cSubType = sType;
        cMain = m;
        cSub = s;

        // Saved so that GetPlayerPrefs restores the selection and GameOver can record it with a
        // new best.
        PlayerPrefs.SetInt("SelectCharacterMainT", cMainType);
        PlayerPrefs.SetInt("SelectCharacterSubT", cSubType);
        PlayerPrefs.SetInt("SelectCharacterMain", cMain);
        PlayerPrefs.SetInt("SelectCharacterSub", cSub);
        PlayerPrefs.Save();

        title.SetActive(false);
        dialog.OnCloseDialog();
        play.gameObject.SetActive(true);

        // The banner hidden in CharacterSelect comes back for play.
        ShowBanner();
    }

    // ゲーム終了
    public void BackHome()
    {
        // Returning home is one of the points where a day change is detected. tempScore is dropped
        // here without being paid out.
        ConfirmLogin();
        tempScore = 0;

        title.SetActive(true);
        dialog.OnCloseDialog();
        play.gameObject.SetActive(false);
        ChangeBGM(Audio.bgmTop, true);
    }

    // リトライ
    public void ResultRetry()
    {
        playCount++;
        PlayerPrefs.SetInt("PlayerPrefsPlayCount", playCount);
        PlayerPrefs.Save();

        // BGMを止める
        ChangeBGM(Audio.stop, true);

        // コインを使ってなかったので、戻してあげる
        plusCoin(tempScore);

        dialog.OnCloseDialog();
        // Unlike GameStart, this keeps the play object active and leaves the selection unchanged.
        play.GameRetry();
    }

    // ゲームへ戻る
    public void ResultBackHome()
    {
        // Same as BackHome, except that the last score is first added to the coins.
        ConfirmLogin();

        // コインを使ってなかったので、戻してあげる
        plusCoin(tempScore);

        title.SetActive(true);
        dialog.OnCloseDialog();
        play.gameObject.SetActive(false);
        ChangeBGM(Audio.bgmTop, true);
    }

    // ゲームオーバー(結果)
    public void GameOver(int coin, int enemy)
    {
        // BGMを結果に
        ChangeBGM(Audio.bgmResult, true);

        // Keeps the best score from before this run, because it may be replaced below.
        tempBest = bestScore;

        tempCoin = coin;
        tempEnemy = enemy;

        //点数計算
        tempScore = coin + Mathf.CeilToInt(coin * getLuckBonus() * 0.01f) + enemy * 5;

        // tempScore is coin plus coin times the bonus percent rounded up, plus 5 per enemy. For
        // example, coin 37 with bonus 10 gives CeilToInt(3.7) = 4, and enemy 3 adds 15, for 56 in
        // total. Only a strictly higher score replaces the best, so a tie keeps the old record.
        if (tempScore > bestScore)
        {
            bestScore = tempScore;

            bestMain        = cMain;
            bestSub         = cSub;

            bestMainType    = cMainType;
            bestSubType     = cSubType;

            dispBest.text = bestScore.ToString();

            PlayerPrefs.SetInt("PlayerPrefsBestScore", bestScore);
            PlayerPrefs.SetInt("PlayerPrefsBestMainType", bestMainType);
            PlayerPrefs.SetInt("PlayerPrefsBestSubType", bestSubType);
            PlayerPrefs.SetInt("PlayerPrefsBestMain", bestMain);
            PlayerPrefs.SetInt("PlayerPrefsBestSub", bestSub);
            PlayerPrefs.Save();

            // ランキング送信
            SendRanking();
        }

        // ShowInter may delay or skip the ad, and the result dialog opens right away either way.
        ShowInter();
        dialog.OnResult();
    }

    // おみくじ確認
    void ConfirmLuckBonus()
    {
        // -1 hides the title's fortune frame; any other value indexes lucks.
        if (todayLuck != -1)
        {
            dispLuck.text = lucks[todayLuck];
            dispLuckFrame.SetActive(true);
        }
        else
        {
            dispLuckFrame.SetActive(false);
        }
    }

    // おみくじ加算
    public void SetLuckBonus(int luck)
    {
        // The new day's reset (-1) draws nothing, so only a draw is counted.
        if (luck >= 0) LuckCount++;

        // ConfirmLuckBonus runs at once so the title display matches the new value.
        todayLuck = luck;
        ConfirmLuckBonus();

        PlayerPrefs.SetInt("PlayerPrefsTodayLuck", todayLuck);
        PlayerPrefs.SetInt("PlayerPrefsLuckCount", LuckCount);
        PlayerPrefs.Save();
    }

    public int getLuckBonus()
    {
        // -1 (no draw today) gives no bonus. Any other rank needs an entry in luckBonus.
        return (todayLuck >= 0 ? luckBonus[todayLuck] : 0);
    }

    // コインは足りてるかどうか
    public bool enoughCoin(int value)
    {
        return myCoin >= value;
    }

    // コインを使う
    public void useCoin(int value)
    {
        // Callers are expected to check enoughCoin first, as Fortune.OnDivine does.
        myCoin -= value;
        myCoinLabel.text = myCoin.ToString();
        PlayerPrefs.SetInt("PlayerPrefsMyCoin", myCoin);
        PlayerPrefs.Save();
    }

    // コインを足す
    public void plusCoin(int value)
    {
        myCoin += value;
        myCoinLabel.text = myCoin.ToString();
        PlayerPrefs.SetInt("PlayerPrefsMyCoin", myCoin);
        PlayerPrefs.Save();
    }

    // コストを比較
    public bool ConfirmAnLockCharacter(int type,int num)
    {
        return enoughCoin(anLockValues[type].values[num]);
    }

    // キャラクターをアンロック
    public void AnLockCharacter(int type, int num, bool free)
    {
        GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
        GoogleAnalytics.Client.SetEventCategory(MY_OS);
        GoogleAnalytics.Client.SetEventAction("アンロック");
        GoogleAnalytics.Client.SetEventLabel(string.Format("{0} : {1}", types[type], charaNames[num]));
        GoogleAnalytics.Client.Send();

        // A free unlock skips the cost but still sets, saves and logs the flag.
        if(!free)myCoin -= anLockValues[type].values[num];
        anLockFlags[type].flags[num]=true;

        myCoinLabel.text = myCoin.ToString();
        PlayerPrefs.SetInt("PlayerPrefsMyCoin", myCoin);
        // Saves the whole flags array of this type under the key that GetPlayerPrefs reads.
        PlayerPrefsX.SetBoolArray("PlayerPrefsAnLockFlagType" + type, anLockFlags[type].flags);
        PlayerPrefs.Save();
    }  
  
    public void OnBGM()
    {
        bgmFlag = !bgmFlag;

        // Only mutes, so the track keeps playing silently and is heard again when unmuted.
        audioBGM.mute = !bgmFlag;
        PlayerPrefs.SetInt("PlayerPrefsBgm", (bgmFlag ? 1 : 0));
    }

    public void OnSE()
    {
        seFlag = !seFlag;

        audioSE.mute = !seFlag;
        NGUITools.soundVolume = (!seFlag ? 0 : 1);

        PlayerPrefs.SetInt("PlayerPrefsSE", (seFlag ? 1 : 0));
    }

    /// <summary>
    /// The member order must match clipBGM, because ChangeBGM casts the value to an index. stop is
    /// handled separately and never used as an index.
    /// </summary>
    public enum Audio
    {
        bgmTop,bgmLuck,bgmSelect,bgmGame,bgmFever,bgmResult, stop,
    }

    // BGMを変更する
    public void ChangeBGM(Audio audio, bool play = true)
    {
        // Asking for the track already set does nothing, even when play differs from the current
        // playing state.
        if (nowAudio != audio)
        {
            if (audio == Audio.stop)
            {
                // stop pauses the current clip without replacing it, and PlayBGM will not resume
                // it while nowAudio is stop.
                audioBGM.Pause();
            }
            else
            {
                audioBGM.clip = clipBGM[(int)audio];

                if (play)
                {
                    audioBGM.Play();
                }
                else
                {
                    audioBGM.Pause();
                }
            }

            nowAudio = audio;
        }
    }

    /// <summary>
    /// Resumes the current clip unless the last ChangeBGM call was stop.
    /// </summary>
    public void PlayBGM()
    {
        if (nowAudio != Audio.stop)
        {
            audioBGM.Play();
        }
    }

   

    /// <summary>
    /// 攻撃
    /// </summary>
    public void AttackSE()
    {
        audioSE.PlayOneShot(attackSE);
    }

    /// <summary>
    /// ジャンプ
    /// </summary>
    public void JumpSE()
    {
        audioSE.PlayOneShot(jumpSE);
    }

    /// <summary>
    /// コイン
    /// </summary>
    public void CoinSE()
    {
        // Coin pickups play at a fifth of full volume.
        audioSE.PlayOneShot(coinSE,0.2f);
    }

    /// <summary>
    /// ダメージ
    /// </summary>
    public void DamageSE()
    {
        audioSE.PlayOneShot(damageSE);
    }

    /// <summary>
    /// ゲームオーバー
    /// </summary>
    public void GameOverSE()
    {
        audioSE.PlayOneShot(gameOverSE);
    }

    /// <summary>
    /// 残念
    /// </summary>
    public void BadSE()
    {
        audioSE.PlayOneShot(badSE);
    }

    /// <summary>
    /// おめでと
    /// </summary>
    public void GoodSE()
    {
        audioSE.PlayOneShot(goodSE);
    }

    /// <summary>
    /// おめでと
    /// </summary>
    public void VGoodSE()
    {
        audioSE.PlayOneShot(vGoodSE);
    }

    /// <summary>
    /// おみくじ
    /// </summary>
    public void OmikujiSE()
    {
        audioSE.PlayOneShot(omikujiSE);
    }

    // LINE
    public void OnLINE()
    {
                    // Each share entry logs the screen it came from as the event label, then
                    // starts the same post coroutine by name.
                    GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
                    GoogleAnalytics.Client.SetEventCategory(MY_OS);
                    GoogleAnalytics.Client.SetEventAction("LINE");
                    GoogleAnalytics.Client.SetEventLabel("ホーム");
                    GoogleAnalytics.Client.Send();

        StartCoroutine("PostLINE");
    }

    public void OnLINEPLAY()
    {
                    GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
                    GoogleAnalytics.Client.SetEventCategory(MY_OS);
                    GoogleAnalytics.Client.SetEventAction("LINE");
                    GoogleAnalytics.Client.SetEventLabel("ゲーム中");
                    GoogleAnalytics.Client.Send();

        StartCoroutine("PostLINE");
    }

    public void OnLINERESULT()
    {
                    GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
                    GoogleAnalytics.Client.SetEventCategory(MY_OS);
                    GoogleAnalytics.Client.SetEventAction("LINE");
                    GoogleAnalytics.Client.SetEventLabel("結果画面");
                    GoogleAnalytics.Client.Send();

        StartCoroutine("PostLINE");
    }

    private IEnumerator PostLINE()
    {
        string         shareText = "ねこ松さん！走ります！！\n【Android】https://play.google.com/store/apps/details?id=com.quavirix.run";
        // The text is URL-encoded as UTF-8 so that line breaks and Japanese characters survive in
        // the LINE message link.
        yield return new WaitForEndOfFrame();
        Application.OpenURL("http://line.naver.jp/R/msg/text/?" + WWW.EscapeURL(shareText, System.Text.Encoding.UTF8));
    }

    // Twitter
    public void OnTwitter()
    {
                    GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
                    GoogleAnalytics.Client.SetEventCategory(MY_OS);
                    GoogleAnalytics.Client.SetEventAction("Twitter");
                    GoogleAnalytics.Client.SetEventLabel("ホーム");
                    GoogleAnalytics.Client.Send();
    
        StartCoroutine("PostTwitter");
    }

    public void OnTwitterPLAY()
    {
                    GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
                    GoogleAnalytics.Client.SetEventCategory(MY_OS);
                    GoogleAnalytics.Client.SetEventAction("Twitter");
                    GoogleAnalytics.Client.SetEventLabel("ゲーム中");
                    GoogleAnalytics.Client.Send();

        StartCoroutine("PostTwitter");
    }

    public void OnTwitterRESULT()
    {
                    GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
                    GoogleAnalytics.Client.SetEventCategory(MY_OS);
                    GoogleAnalytics.Client.SetEventAction("Twitter");
                    GoogleAnalytics.Client.SetEventLabel("結果画面");
                    GoogleAnalytics.Client.Send();

        StartCoroutine("PostTwitter");
    }

    private IEnumerator PostTwitter ()
	{
		yield return new WaitForEndOfFrame ();

        // Integer Random.Range excludes 12, so one of share_0 to share_11 is picked.
        string         fileName = string.Format("/share_{0}.jpg",UnityEngine.Random.Range(0,12));
        string         shareText = "ねこ松さん！走ります！！\n【Android】https://play.google.com/store/apps/details?id=com.quavirix.run";
        string         filePath = Application.persistentDataPath + fileName;


        // The image is copied from StreamingAssets to persistentDataPath once and reused on later
        // posts. StreamingAssets is read through WWW because on Android it sits inside the package
        // rather than as a plain file.
        if (!System.IO.File.Exists(filePath))
        {
            WWW www = new WWW(Application.streamingAssetsPath + fileName);
            yield return www;
            System.IO.File.WriteAllBytes(filePath, www.bytes);
        }

        SocialConnector.PostMessage(
                SocialConnector.ServiceType.Twitter,
                shareText,
                string.Empty,
                filePath
                );
    }

    // おみくじ(LINE)
    public void OnLuckLINE()
    {
    
        GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
        GoogleAnalytics.Client.SetEventCategory(MY_OS);
        GoogleAnalytics.Client.SetEventAction("LINE");
        GoogleAnalytics.Client.SetEventLabel("おみくじ");
        GoogleAnalytics.Client.Send();
        StartCoroutine("PostLuckLINE");
    }

    private IEnumerator PostLuckLINE ()
    {
        // CaptureScreenshot with a bare file name writes into persistentDataPath on mobile, which
        // is the path built below. The capture happens at the end of the frame, hence the wait.
        Application.CaptureScreenshot("screenshot.jpg");
        yield return new WaitForEndOfFrame ();

        string         shareText = "今日のねこ松さんの運勢！\n【Android】https://play.google.com/store/apps/details?id=com.quavirix.run";
        string         filePath = Application.persistentDataPath + "/screenshot.jpg";
        SocialConnector.PostMessage(
                SocialConnector.ServiceType.Line,
                string.Empty,
                string.Empty,
                filePath
                );
    }

    // おみくじ(Twitter)
    public void OnLuckTwitter()
    {
    
        GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
        GoogleAnalytics.Client.SetEventCategory(MY_OS);
        GoogleAnalytics.Client.SetEventAction("Twitter");
        GoogleAnalytics.Client.SetEventLabel("おみくじ");
        GoogleAnalytics.Client.Send();
        StartCoroutine("PostLuckTwitter");
    }

    private IEnumerator PostLuckTwitter ()
	{
        // Same capture as PostLuckLINE, but this Twitter post also carries the share text.
        Application.CaptureScreenshot("screenshot.jpg");
		yield return new WaitForEndOfFrame ();

        string         shareText = "今日のねこ松さんの運勢！\n【Android】https://play.google.com/store/apps/details?id=com.quavirix.run";
        string         filePath = Application.persistentDataPath + "/screenshot.jpg";

        SocialConnector.PostMessage(
                SocialConnector.ServiceType.Twitter,
                shareText,
                string.Empty,
                filePath
                );
	}
}
