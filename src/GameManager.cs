/*
 * Runs a level scene as a sequence of dialogue trees. The static SetConfigToLoadScene records the
 * level config and loads its scene, and that scene's GameManager then plays its trees in order.
 * GameStart starts the current tree, and each winning GameOver advances NowIndex and starts the
 * next one, while a loss or a win on the last tree stops there. Listeners hook OnLevelStart and
 * OnGameOver.
 */
using NodeCanvas.DialogueTrees;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using ScriptableDataSetting;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TORVILOR;

public class GameManager : PBase {

    [SerializeField] DialogueTreeController[] Trees;

    public static LevelConfig CurrentLevel;
    public static int CurrentLevelClearTimes = 0;


    //GameObject
    public GameObject HintRoot;


    public Action OnLevelStart;
    public Action OnLevelModeOver;
    public Action<bool> OnGameOver;


    /// <summary>
    /// True on the last tree: with three trees, that is NowIndex 2.
    /// </summary>
    public bool IsEnd => NowIndex >= Trees.Length - 1;
    public int NowIndex { get; private set; }
    public int TotalIndex => Trees.Length;

    private bool b_ShowBanner = true;

    public static GameManager Instance { get; private set; }

    protected override void SuperAwake() {
        base.SuperAwake();
        Instance = this;

        AdsManager.ShowBanner();
    }
    protected override void SuperStart() {
        base.SuperStart();

        NowIndex = 0;

        // Stops every tree so that none runs before GameStart.
        foreach (var c in Trees) c.StopDialogue();
    }

    public static AsyncOperation SetConfigToLoadScene(LevelConfig config, bool isAsync = false) {
        AsyncOperation ao = null;
        CurrentLevel = config;
        // Snapshot of the stored clear count, taken at the moment the level is chosen.
        CurrentLevelClearTimes = GameData.GetLevelClearTimes();
        if (isAsync) {
            ao = SceneManager.LoadSceneAsync(CurrentLevel.SceneName, LoadSceneMode.Single);
        } else {
            SceneManager.LoadScene(CurrentLevel.SceneName, LoadSceneMode.Single);
        }

        // Null for a synchronous load.
        return ao;
    }

    private void Update() {
    }

    public void GameStart() {
        LevelStart();
    }
    private void LevelStart() {
        OnLevelStart?.Invoke();
        Trees[NowIndex].StartDialogue();
    }

    public void GameOver(bool win) {
        OnGameOver?.Invoke(win);

        if (win && NowIndex + 1 < Trees.Length) {
            NowIndex++;
            LevelStart();
        }
    }

    public void ActiveHint() {
        if (HintRoot == null) return;

        HintRoot.SetActive(true);
    }
    public void TestForceGameWin(bool win) {
        // Jumps to the last tree and reports the result without starting another tree.
        NowIndex = Trees.Length - 1;
        OnGameOver?.Invoke(win);
    }
}
