/*
 * Runs one level of the game scene. Awake registers the instance and makes the ads manager once
 * per run. Start reads the level's save data, places the hero and builds each enemy with its
 * marker in the parallel lists, then moves non-idle enemies into their default state. Every frame
 * Update calls the enemy, marker and hero-marker callbacks. RemoveEnemy keeps the lists aligned
 * and renumbers the later enemies. The end-of-level buttons go through an interstitial or reward
 * ad before they reload the Game scene or revive the hero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

/// <summary>
/// The game scene's root: starts the level, drives the per-frame lists and holds the level's
/// enemies and markers. Index k of Enemies, EnemiesTras, UIEnemies and UIEnemiesTras is the
/// enemy whose object is sibling k under EnemyParent (and its marker under UIEnemyParent).
/// </summary>
public class Root : PBase
{
    #region cc getters
    GameObject mPlayer;
    /// <summary>
    /// Found by name anywhere under this object on first use and then cached. Every getter in this
    /// region works the same way, and Unity's null test on a destroyed object makes the getter
    /// search again.
    /// </summary>
    public GameObject ccPlayer
    {
        get
        {
            if (!mPlayer)
            {
                mPlayer = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Player");
            }
            return mPlayer;
        }
    }
    Transform mPlayerTransform;
    public Transform ccPlayerTransform
    {
        get
        {
            if (!mPlayerTransform)
            {
                mPlayerTransform = ccPlayer.transform;
            }
            return mPlayerTransform;
        }
    }
    GameObject mPlayerAni;
    GameObject ccPlayerAni
    {
        get
        {
            if (!mPlayerAni)
            {
                mPlayerAni = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "PlayerAni");
            }
            return mPlayerAni;
        }
    }
    SpriteRenderer mPlayerAni_SpriteRenderer;
    public SpriteRenderer ccPlayerAni_SpriteRenderer
    {
        get
        {
            if (mPlayerAni_SpriteRenderer == null)
            {
                mPlayerAni_SpriteRenderer = ccPlayerAni.GetComponent<SpriteRenderer>();
            }
            return mPlayerAni_SpriteRenderer;
        }
    }
    Animator mPlayerAni_Animator;
    public Animator ccPlayerAni_Animator
    {
        get
        {
            if (mPlayerAni_Animator == null)
            {
                mPlayerAni_Animator = ccPlayerAni.GetComponent<Animator>();
            }
            return mPlayerAni_Animator;
        }
    }
    GameObject mLineRender;
    public GameObject ccLineRender
    {
        get
        {
            if (!mLineRender)
            {
                mLineRender = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "LineRender");
            }
            return mLineRender;
        }
    }
    LineRenderer mLineRender_LineRenderer;
    public LineRenderer ccLineRender_LineRenderer
    {
        get
        {
            if (mLineRender_LineRenderer == null)
            {
                mLineRender_LineRenderer = ccLineRender.GetComponent<LineRenderer>();
            }
            return mLineRender_LineRenderer;
        }
    }
    GameObject mjiantou;
    GameObject ccjiantou
    {
        get
        {
            if (!mjiantou)
            {
                mjiantou = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "jiantou");
            }
            return mjiantou;
        }
    }
    Transform mjiantouTransform;
    public Transform ccjiantouTransform
    {
        get
        {
            if (!mjiantouTransform)
            {
                mjiantouTransform = ccjiantou.transform;
            }
            return mjiantouTransform;
        }
    }
    GameObject mDiedSign;
    public GameObject ccDiedSign
    {
        get
        {
            if (!mDiedSign)
            {
                mDiedSign = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "DiedSign");
            }
            return mDiedSign;
        }
    }
    GameObject mEnemyParent;
    public GameObject ccEnemyParent
    {
        get
        {
            if (!mEnemyParent)
            {
                mEnemyParent = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "EnemyParent");
            }
            return mEnemyParent;
        }
    }
    GameObject mCanvas;
    public GameObject ccCanvas
    {
        get
        {
            if (!mCanvas)
            {
                mCanvas = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Canvas");
            }
            return mCanvas;
        }
    }
    Transform mCanvasTransform;
    public Transform ccCanvasTransform
    {
        get
        {
            if (!mCanvasTransform)
            {
                mCanvasTransform = ccCanvas.transform;
            }
            return mCanvasTransform;
        }
    }
    GameObject mUICamera;
    GameObject ccUICamera
    {
        get
        {
            if (!mUICamera)
            {
                mUICamera = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "UICamera");
            }
            return mUICamera;
        }
    }
    Camera mUICamera_Camera;
    public Camera ccUICamera_Camera
    {
        get
        {
            if (mUICamera_Camera == null)
            {
                mUICamera_Camera = ccUICamera.GetComponent<Camera>();
            }
            return mUICamera_Camera;
        }
    }
    GameObject mUIPlayer;
    GameObject ccUIPlayer
    {
        get
        {
            if (!mUIPlayer)
            {
                mUIPlayer = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "UIPlayer");
            }
            return mUIPlayer;
        }
    }
    Transform mUIPlayerTransform;
    public Transform ccUIPlayerTransform
    {
        get
        {
            if (!mUIPlayerTransform)
            {
                mUIPlayerTransform = ccUIPlayer.transform;
            }
            return mUIPlayerTransform;
        }
    }
    GameObject mUIEnemyParent;
    public GameObject ccUIEnemyParent
    {
        get
        {
            if (!mUIEnemyParent)
            {
                mUIEnemyParent = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "UIEnemyParent");
            }
            return mUIEnemyParent;
        }
    }
    GameObject mGameEnemyText;
    GameObject ccGameEnemyText
    {
        get
        {
            if (!mGameEnemyText)
            {
                mGameEnemyText = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "GameEnemyText");
            }
            return mGameEnemyText;
        }
    }
    Text mGameEnemyText_Text;
    public Text ccGameEnemyText_Text
    {
        get
        {
            if (mGameEnemyText_Text == null)
            {
                mGameEnemyText_Text = ccGameEnemyText.GetComponent<Text>();
            }
            return mGameEnemyText_Text;
        }
    }
    GameObject mReturnButton;
    GameObject ccReturnButton
    {
        get
        {
            if (!mReturnButton)
            {
                mReturnButton = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "ReturnButton");
            }
            return mReturnButton;
        }
    }
    Button mReturnButton_Button;
    public Button ccReturnButton_Button
    {
        get
        {
            if (mReturnButton_Button == null)
            {
                mReturnButton_Button = ccReturnButton.GetComponent<Button>();
            }
            return mReturnButton_Button;
        }
    }
    GameObject mLockImage;
    public GameObject ccLockImage
    {
        get
        {
            if (!mLockImage)
            {
                mLockImage = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "LockImage");
            }
            return mLockImage;
        }
    }
    #endregion

    public static Root instance;
    /// <summary>
    /// These statics outlive a scene load, so StartLevel resets GameOver, IsPass and getGoldNum for
    /// each level.
    /// </summary>
    public static bool GameOver;
    public static bool IsPass;
    /// <summary>
    /// The current level's data; AttackState reads an enemy's weapon from it by originalIndex.
    /// </summary>
    public static SaveData saveData;
    public static int agentType;
    public static int getGoldNum;
    /// <summary>
    /// The hero's health when the level ended.
    /// </summary>
    public static float ResBlood;

    /// <summary>
    /// Made on the first Root of the run and kept across scene loads.
    /// </summary>
    static AdsManager ads;

    /// <summary>
    /// Built anew in each StartLevel, after the hero object is warped to its start.
    /// </summary>
    public Player player;
    /// <summary>
    /// The enemies' sight distance.
    /// </summary>
    public float sectorRadio;
    /// <summary>
    /// The enemies' sight half-angle in degrees.
    /// </summary>
    public float sectorAngle;

    public List<Enemy> Enemies = new List<Enemy>();
    public List<Transform> EnemiesTras = new List<Transform>();
    public List<UIEnemy> UIEnemies = new List<UIEnemy>();
    public List<Transform> UIEnemiesTras = new List<Transform>();
    public List<GameObject> EnemyDieSign = new List<GameObject>();

    /// <summary>
    /// Per-frame callbacks. RemoveEnemy finds an enemy's entries by delegate Target, so an entry in
    /// CallEnemyUpdate is removed with its enemy only when it is bound to that Enemy object.
    /// </summary>
    public List<Action> CallEnemyUpdate = new List<Action>();
    public List<Action> CallUIEnemyUpdate = new List<Action>();
    public List<Action> CallUIPlayerUpdate = new List<Action>();

    protected override void SuperAwake()
    {
        base.SuperAwake();
        instance = this;
        // The last scene's hero must not steer until this level's Player exists.
        NavMesh.onPreUpdate = null;
        // The static field survives scene reloads and DontDestroyOnLoad keeps the object, so IAP
        // and ads are set up only on the first Root. Unity's null test would rebuild both if that
        // object were destroyed.
        if (!ads)
        {
            IapManager.Init();
            // AdsManager's Awake subscribes to static WJUtils events, so there must be only one.
            ads = new GameObject("AdsManager").AddComponent<AdsManager>();
            DontDestroyOnLoad(ads.gameObject);
        }
    }

    protected override void SuperStart()
    {
        base.SuperStart();
        // Level setup waits for Start, after this Root's Awake has registered the instance that
        // other code reads.
        StartLevel();
    }

    private void StartLevel()
    {
        // Reloading the Game scene runs this again, so the per-level statics are cleared first.
        GameOver = false;
        IsPass = false;
        getGoldNum = 0;
        RenveVanHelper.levelState = LevelState.Levelin;

        int level = UserData.GetCurrentLevel();
        // A level with no LevelData resource plays LevelData1001's layout, while the level prefab
        // below is still chosen by the level number. If neither data file loads, saveData is null
        // and the next line throws.
        saveData = API.GetData("LevelData/LevelData" + level) ?? API.GetData("LevelData/LevelData1001");
        agentType = saveData.AgentType;
        LoadPrefab.InstantiateDump("Prefab/LevelScene/Level" + level, gameObject);

        // Warp moves the NavMeshAgent without pathing there. The position string is read in
        // Vector3.ToString's "(x, y, z)" form.
        ccPlayer.GetComponent<NavMeshAgent>().Warp(API.Parse(saveData.playerOriginalPosition));
        player = new Player();
        new UIPlayer();

        // enemiesNumber sets the count, so the position, rotation and type lists need at least as
        // many entries, or indexing throws.
        for (int i = 0; i < saveData.enemiesNumber.Count; i++)
        {
            GameObject enemyObject = LoadPrefab.InstantiateDump("Prefab/Model/Enemy", ccEnemyParent);
            enemyObject.transform.position = API.Parse(saveData.enemiesOrignalPosition[i]);
            // The saved rotation is Euler angles in degrees, parsed like the position.
            enemyObject.transform.rotation = Quaternion.Euler(API.Parse(saveData.enmiesOrignalRotation[i]));
            Enemy enemy = enemyObject.GetComponent<Enemy>();
            enemy.animator = enemyObject.GetComponent<Animator>();
            // Enemy.Init (PatrolState's constructor) reads these lists at this index.
            EnemiesTras.Add(enemyObject.transform);
            Enemies.Add(enemy);
            Transition transition;
            StateID stateID;
            DefaultState(saveData.enemiesType[i], out transition, out stateID);
            enemy.Init(transition, stateID);

            // The marker goes to the same index as its enemy and is initialised after the enemy,
            // so index k of all four lists stays on one enemy.
            GameObject uiEnemyObject = LoadPrefab.InstantiateDump("Prefab/UI/UIEnemy", ccUIEnemyParent);
            UIEnemy uiEnemy = uiEnemyObject.GetComponent<UIEnemy>();
            UIEnemies.Add(uiEnemy);
            UIEnemiesTras.Add(uiEnemyObject.transform);
            uiEnemy.Init();
        }
        // Every enemy starts in IdleState; the others take their default once all markers exist.
        foreach (Enemy enemy in Enemies)
        {
            if (enemy.fsm.DefaultState != StateID.IdleState)
            {
                enemy.fsm.PerformTransition(enemy.fsm.DefaultTransition);
            }
        }

        // Fills the "@1006" text's placeholders with 0 and the enemy count. If the key is unknown,
        // GetString returns the key itself and the text shows "@1006".
        ccGameEnemyText_Text.text = string.Format(Common.GetString("@1006"), 0, Enemies.Count);
        // Any stage below 4 shows the tutorial. It is created after the enemies because NewHelp's
        // Awake reads EnemiesTras[0] at once.
        if (UserData.GetIsNewHelp() < 4)
        {
            NewHelp.Create();
        }
        ccReturnButton_Button.onClick.AddListener(ReturnButton);
    }

    private static void DefaultState(string enemiesType, out Transition transition, out StateID stateID)
    {
        // Enum.Parse is case-sensitive and throws on a name EnemEnemyType lacks. "Patrol" gives
        // Transition.Patrol and PatrolState, while "Idle" falls to the default branch.
        switch ((EnemEnemyType)Enum.Parse(typeof(EnemEnemyType), enemiesType))
        {
            case EnemEnemyType.Patrol:
                transition = Transition.Patrol;
                stateID = StateID.PatrolState;
                break;
            case EnemEnemyType.Wander:
                transition = Transition.Wander;
                stateID = StateID.WanderState;
                break;
            default:
                transition = Transition.Idle;
                stateID = StateID.IdleState;
                break;
        }
    }

    void Update()
    {
        // Each frame runs every enemy callback, then the enemy markers, then the hero's marker, in
        // that order.
        CallAll(CallEnemyUpdate);
        CallAll(CallUIEnemyUpdate);
        CallAll(CallUIPlayerUpdate);
    }

    /// <summary>
    /// Calls over a copy, skipping actions removed meanwhile (a call may remove an enemy).
    /// </summary>
    private static void CallAll(List<Action> actions)
    {
        // If enemy 2's callback removes enemy 3, enemy 3's callback is still in the copy but fails
        // the Contains test and is skipped. Callbacks added during the loop first run next frame.
        foreach (Action action in actions.ToArray())
        {
            if (actions.Contains(action))
            {
                action();
            }
        }
    }

    /// <summary>
    /// Returns direct children only, in sibling order.
    /// </summary>
    public List<Transform> GetChilds(Transform parent)
    {
        List<Transform> childs = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++)
        {
            childs.Add(parent.GetChild(i));
        }
        return childs;
    }

    public void RemoveEnemy(int index)
    {
        Enemy enemy = Enemies[index];
        // Removes every enemy callback whose delegate is bound to this Enemy; the marker's single
        // update is removed by its own delegate.
        CallEnemyUpdate.RemoveAll(action => ReferenceEquals(action.Target, enemy));
        CallUIEnemyUpdate.Remove(UIEnemies[index].uiEnemyUpdate);
        Transform enemyTransform = EnemiesTras[index];
        Transform uiEnemyTransform = UIEnemiesTras[index];
        // The entries are read before the four RemoveAt calls, and all four calls must run so the
        // lists keep the same length.
        Enemies.RemoveAt(index);
        EnemiesTras.RemoveAt(index);
        UIEnemies.RemoveAt(index);
        UIEnemiesTras.RemoveAt(index);
        // Destroy waits for the frame's end; detaching now moves the later siblings down at once.
        enemyTransform.SetParent(null);
        uiEnemyTransform.SetParent(null);
        Destroy(enemyTransform.gameObject);
        Destroy(uiEnemyTransform.gameObject);
        // Renumbers the later enemies: removing index 1 of four moves the old 2 and 3 to 1 and 2,
        // and their fsm.Index and marker Index follow. originalIndex is left alone, so saveData
        // lookups still match.
        for (int k = index; k < Enemies.Count; k++)
        {
            Enemies[k].fsm.Index = k;
            UIEnemies[k].Index = k;
        }
    }

    /// <summary>
    /// Living enemies within sight distance of the position, in their default state, start spotting.
    /// </summary>
    public static void AlarmBegin(Vector3 position)
    {
        for (int i = 0; i < instance.Enemies.Count; i++)
        {
            Enemy enemy = instance.Enemies[i];
            // Dead enemies are skipped, and so are enemies that have left their default state,
            // such as those chasing or attacking.
            if (enemy.IsDie || enemy.fsm.CurrentStateID != enemy.fsm.DefaultState)
            {
                continue;
            }
            if (Vector3.Distance(instance.EnemiesTras[i].position, position) <= instance.sectorRadio)
            {
                enemy.fsm.PerformTransition(Transition.Spotting);
            }
        }
    }

    public static void TipsDisplay(string tips)
    {
        if (TipsPanel.instance)
        {
            TipsPanel.thistips = tips;
            // Hidden and shown again, so that its OnEnable takes the new text and restarts the timer.
            TipsPanel.instance.gameObject.SetActive(false);
            TipsPanel.instance.gameObject.SetActive(true);
        }
        else
        {
            // The first tip builds the panel with its text.
            TipsPanel.Create(tips);
        }
    }

    public void EnemyCreateGold(int gold, Vector3 position, bool isBoss)
    {
        // Only logs the amount and plays the coin sound.
        Debug.Log("Gold +" + gold + (isBoss ? " (boss)" : string.Empty) + " at " + position);
        Common.PlaySoundEffect("Common:coins");
    }

    public void CreateGold(bool isLose)
    {
        // Set on both outcomes. Only a loss shows the lose panel, reusing the one already built
        // after an earlier loss in this scene.
        GameOver = true;
        if (!isLose)
        {
            return;
        }
        if (ResultLosePanel.instance)
        {
            ResultLosePanel.instance.gameObject.SetActive(true);
        }
        else
        {
            ResultLosePanel.Create();
        }
    }

    public bool IsPlayerAndEnemyDie()
    {
        // Only enemies are checked; an empty Enemies list gives true.
        foreach (Enemy enemy in Enemies)
        {
            if (!enemy.IsDie)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// result: 0 lost, 1 passed.
    /// </summary>
    public void LevelEndTrack(int result)
    {
        // Refreshes the tracked level before logging, then marks the player as out of the level.
        RenveVanHelper.RenveVanHelperLevel();
        Debug.Log("LevelEnd level = " + RenveVanHelper.Level + " result = " + result);
        RenveVanHelper.levelState = LevelState.Levelout;
    }

    public int GetLevelNumber()
    {
        // ConstantData.Index counts from 0, so Index 2 gives 3.
        return ConstantData.Index + 1;
    }

    public void ChangeLevel()
    {
        // Advances only when LevelTemplate has an entry for the next level id; on the last level
        // Index is unchanged.
        if (LevelTemplate.Tem(UserData.GetCurrentLevel() + 1) != null)
        {
            ConstantData.Index++;
        }
    }

    public void PassLevel()
    {
        // When ShowInterstitialAds returns false the scene loads here; otherwise LoadGame is
        // passed to it as the callback.
        if (!AdsManager.ShowInterstitialAds(AdsManager.EInserType.LevelSuccess, LoadGame))
        {
            LoadGame();
        }
    }

    /// <summary>
    /// There is no home screen: back to the start of the level.
    /// </summary>
    public void ToHome()
    {
        LoadGame();
    }

    private void LoadGame()
    {
        // Reloading Game destroys this Root with its scene, and the new Root's Start sets up the
        // level that UserData now names.
        SceneManager.LoadScene("Game");
    }

    public void LiveButton()
    {
        AdsManager.ShowRewardAds(AdsManager.ERewardVideoType.ClickLiveButton, OnLiveReward);
    }

    private void OnLiveReward(bool rewarded)
    {
        // A declined or failed reward leaves the lose panel up and GameOver set.
        if (!rewarded)
        {
            return;
        }
        // Revived where he fell: full health, and Init clears IsDied and the tint.
        player.InitPlayerProperties();
        player.Init();
        GameOver = false;
        ResultLosePanel.instance.gameObject.SetActive(false);
    }

    public void LoseThankYouButton()
    {
        if (!AdsManager.ShowInterstitialAds(AdsManager.EInserType.LevelLose, ToHome))
        {
            ToHome();
        }
    }

    private void ReturnButton()
    {
        // The back button goes through the FromBack interstitial and then restarts the level.
        if (!AdsManager.ShowInterstitialAds(AdsManager.EInserType.FromBack, ToHome))
        {
            ToHome();
        }
    }
}
