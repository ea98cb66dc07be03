using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part for a new player. It loads ApplicationScene, runs frames,
/// acts the player where input is needed and prints what the game shows.
/// </summary>
public static class Program
{
    static readonly HashSet<string> s_Open = new HashSet<string>();
    static string s_Scene = "";

    public static void Main()
    {
        string data = Directory.CreateTempSubdirectory("puzzlegame").FullName;
        EngineHost.persistentDataPath = data;
        Scenes.Register();
        EngineHost.LoadScene("ApplicationScene");

        // A new player goes from the launch bar straight into the first level.
        Run(10, () => Open<UIGamePlay>(EUIName.GamePlay) != null);
        PlayLevel();
        ShowGameOver();

        Tap("Btn_Main");
        Run(3, () => Open<UIMainMenu>(EUIName.MainMenu) != null);
        Run(0.5f);
        var menu = Open<UIMainMenu>(EUIName.MainMenu);
        Print("main menu: chapter " + menu.Label_ChapterIndex[0].text + ", next " + menu.Label_ChapterIndex[1].text + ", coins " + Coins(menu));

        Tap("Btn_Start");
        Run(3, () => Open<UIGamePlay>(EUIName.GamePlay) != null);
        PlayLevel();
        ShowGameOver();

        Directory.Delete(data, true);
    }

    // Plays the stages of the level on screen until the game-over window opens.
    static void PlayLevel()
    {
        Run(0.2f);   // the stage's opening sound, then its puzzle
        var play = Open<UIGamePlay>(EUIName.GamePlay);
        Print("level: " + play.Label_Level.text + " | tip: " + play.Label_Tips.text);
        while (Open<UIGameOver>(EUIName.GameOver) == null && Time.time < 50)
        {
            Print("stage " + (GameManager.Instance.NowIndex + 1) + " of " + GameManager.Instance.TotalIndex);
            var link = GModeLinkLineController.Instance;
            if (link != null && link.IsStart)
            {
                // Lines from the left column to the right one, crossed.
                for (int i = 0; i < link.GroupUnitsA.Length; i++)
                    Drag(link.GroupUnitsA[i].gameObject, link.GroupUnitsB[link.GroupUnitsB.Length - 1 - i].gameObject);
            }
            else
            {
                // Holds every button of the stage at once, one finger each.
                var buttons = UnityEngine.Object.FindObjectsOfType<GModeMultiTouchUnit>().Where(u => u.isActiveAndEnabled && !u.IsFinish).ToArray();
                Print("hold " + string.Join(", ", buttons.Select(b => b.name)));
                for (int i = 0; i < buttons.Length; i++)
                {
                    EngineHost.SetTouch(i, Screen(buttons[i].gameObject));
                    ExecuteEvents.Execute(buttons[i].gameObject, Pointer(buttons[i].gameObject), ExecuteEvents.pointerDownHandler);
                }
                Run(0.3f);
                for (int i = 0; i < buttons.Length; i++)
                {
                    EngineHost.EndTouch(i);
                    ExecuteEvents.Execute(buttons[i].gameObject, Pointer(buttons[i].gameObject), ExecuteEvents.pointerUpHandler);
                }
            }
            Run(0.5f);
        }
    }

    static void ShowGameOver()
    {
        var over = Open<UIGameOver>(EUIName.GameOver);
        Print("game over: " + (over.Root_Win.activeSelf ? "win, +" + over.Label_Coin.text + " coins" : "lose"));
        Run(2);
        Print("coins " + Coins(over) + ", level progress " + GameData.GetLevelIndex() + " of " + LevelSetting.Instance.Levels.Count);
    }

    static string Coins(UIWindowBase win) => win.GetComponentInChildren<PlayerInfoCurrency>().Label_Num.text;

    static T Open<T>(EUIName name) where T : UIWindowBase => UIManager.Instance == null ? null : UIManager.Instance.GetOpenWindow<T>(name);

    // A tap on the visible button of that name.
    static void Tap(string name)
    {
        var button = UnityEngine.Object.FindObjectsOfType<Button>().First(b => b.name == name && b.isActiveAndEnabled);
        Print("tap " + name);
        EngineHost.PointerDown(Screen(button.gameObject));
        EngineHost.Frame();
        EngineHost.PointerUp();
        ExecuteEvents.Execute(button.gameObject, Pointer(button.gameObject), ExecuteEvents.pointerClickHandler);
    }

    // A finger drawn from one object to another.
    static void Drag(GameObject from, GameObject to)
    {
        var e = Pointer(from);
        EngineHost.PointerDown(e.position);
        ExecuteEvents.Execute(from, e, ExecuteEvents.beginDragHandler);
        Run(0.1f);
        e.position = Screen(to);
        EngineHost.PointerMove(e.position);
        ExecuteEvents.Execute(from, e, ExecuteEvents.dragHandler);
        e.pointerCurrentRaycast = new RaycastResult { gameObject = to };
        EngineHost.PointerUp();
        ExecuteEvents.Execute(from, e, ExecuteEvents.endDragHandler);
        Print("line " + from.name + " - " + to.name);
        Run(0.1f);
    }

    static PointerEventData Pointer(GameObject target) => new PointerEventData(EventSystem.current) { position = Screen(target) };

    static Vector2 Screen(GameObject target)
    {
        var camera = target.GetComponentInParent<Canvas>() == null ? Camera.main : null;
        return camera != null ? (Vector2)camera.WorldToScreenPoint(target.transform.position) : (Vector2)target.transform.position;
    }

    // Runs frames for some game time (or until the condition holds), printing scene loads and windows as they open and close.
    static void Run(float seconds, Func<bool> until = null)
    {
        for (float t = 0; t < seconds && (until == null || !until()); t += 1f / 60f)
        {
            EngineHost.Frame();
            string scene = SceneManager.GetActiveScene().name;
            if (scene != s_Scene) Print("scene " + (s_Scene = scene));
            var open = Enum.GetValues(typeof(EUIName)).Cast<EUIName>().Where(n => Open<UIWindowBase>(n) != null).Select(n => n.ToString()).ToList();
            foreach (var name in open.Except(s_Open)) Print("window " + name + " opened");
            foreach (var name in s_Open.Except(open).ToList()) Print("window " + name + " closed");
            s_Open.Clear();
            s_Open.UnionWith(open);
        }
    }

    static void Print(string line) => Console.WriteLine($"[{Time.time,5:0.00}s] {line}");
}
