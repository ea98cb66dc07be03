// The scenes that Unity would load from the project's scene files, built here by the host's scene builders.
using System;
using System.IO;
using NodeCanvas.Custom;
using NodeCanvas.DialogueTrees;
using UnityEngine;

/// <summary>
/// Registers a builder for "ApplicationScene" and one for each level scene named in the
/// "Level Setting" asset. A level scene holds a camera and a GameManager whose stages are dialogue
/// trees: a short PlayAudio opens the stage, then a ModePlayNode starts the stage's mode, and its
/// result key leads to GameOver win or lose. Stage 0 runs the level's own mode (link lines or hold
/// buttons), stage 1 the hold-buttons mode.
/// </summary>
public static class Scenes
{
    [Serializable]
    class LevelFile { public LevelGroup[] m_Groups = new LevelGroup[0]; }

    public static void Register()
    {
        // The launch scene's object holds the application script and the Facebook helper that starts the SDK.
        EngineHost.RegisterScene("ApplicationScene", () =>
        {
            var app = new GameObject("ApplicationScene");
            app.AddComponent<ApplicationScene>();
            app.AddComponent<FacebookEventHelper>();
        });

        var file = JsonUtility.FromJson<LevelFile>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Level Setting.json")));
        foreach (var group in file.m_Groups)
            foreach (var chapter in group.Chapters)
                foreach (var level in chapter.Levels)
                {
                    var mode = level.Mode;
                    EngineHost.RegisterScene(level.SceneName, () => BuildLevel(mode));
                }
    }

    /// <summary>Builds one level scene for its main mode.</summary>
    public static void BuildLevel(ELevelMode mode)
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        camera.orthographic = true;

        var manager = Inactive("GameManager", null);
        var gm = manager.AddComponent<GameManager>();
        gm.HintRoot = Inactive("Hint", manager.transform);

        var stages = new[]
        {
            Stage(manager.transform, 0, mode, false),
            Stage(manager.transform, 1, ELevelMode.MultiTouch, true),
        };
        Serialize(gm, "{\"Trees\":[" + string.Join(",", Array.ConvertAll(stages, Ref)) + "]}");
        manager.SetActive(true);
    }

    // One stage: the mode's objects under "Stage<i>", and its tree: a sound, the mode, then win or lose.
    static DialogueTreeController Stage(Transform parent, int index, ELevelMode mode, bool last)
    {
        var ctl = new GameObject("Stage" + index).AddComponent<DialogueTreeController>();
        ctl.transform.SetParent(parent, false);
        GModeBase target;
        string winKey;
        switch (mode)
        {
            case ELevelMode.LinkLine: target = LinkLine(ctl.transform, out winKey); break;
            default: target = MultiTouch(ctl.transform, out winKey); break;
        }

        var tree = ctl.graph;
        // The puzzle begins once the level screen has started, as after a scene's opening.
        var intro = tree.AddNode<ActionNode>();
        intro.action = new PlayAudio { audioKey = "MC_think", delay = 0.1f };
        var play = tree.AddNode<ModePlayNode>();
        tree.ConnectNodes(intro, play);
        play.targetMode = target;
        play.levelModeOver = last;
        // Branch 0 is the winning key; branch 1 the catch-all "" (or "fail" when "" already wins).
        Serialize(play, "{\"branchChoices\":[\"" + winKey + "\",\"" + (winKey == "" ? "fail" : "") + "\"]}");
        var win = tree.AddNode<GameOver>();
        win.win = true;
        var lose = tree.AddNode<GameOver>();
        tree.ConnectNodes(play, win);
        tree.ConnectNodes(play, lose);
        return ctl;
    }

    // Hold two buttons: each moves its door up 4 units while held and latches there.
    static GModeBase MultiTouch(Transform stage, out string winKey)
    {
        var go = Inactive("MultiTouch", stage);
        var units = new GModeMultiTouchUnit[2];
        for (int i = 0; i < units.Length; i++)
        {
            var button = new GameObject("Button" + i);
            button.transform.SetParent(go.transform, false);
            button.transform.localPosition = new Vector3(i * 4 - 2, -4, 0);
            button.AddComponent<SpriteRenderer>();
            var door = new GameObject("Door" + i).transform;
            door.SetParent(go.transform, false);
            door.localPosition = new Vector3(i * 4 - 2, 0, 0);
            units[i] = button.AddComponent<GModeMultiTouchUnit>();
            units[i].targetObj = door;
            units[i].positionAdd = new Vector3(0, 4, 0);
        }
        var mode = go.AddComponent<GModeMultiTouchController>();
        mode.units = units;
        go.SetActive(true);
        winKey = "";
        return mode;
    }

    // Link A1, A2 to B1, B2 crossed: the key "2#1" wins, any other pairing loses.
    static GModeBase LinkLine(Transform stage, out string winKey)
    {
        var go = Inactive("LinkLine", stage);
        var mode = go.AddComponent<GModeLinkLineController>();
        mode.GroupUnitsA = new GModeLinkLineUnit[2];
        mode.GroupUnitsB = new GModeLinkLineUnit[2];
        for (int i = 0; i < 2; i++)
        {
            mode.GroupUnitsA[i] = LinkUnit(go.transform, "A", i, -2);
            mode.GroupUnitsB[i] = LinkUnit(go.transform, "B", i, 2);
        }
        go.SetActive(true);
        winKey = "2#1";
        return mode;
    }

    static GModeLinkLineUnit LinkUnit(Transform parent, string group, int i, float x)
    {
        var unit = new GameObject(group + (i + 1)) { tag = group };
        unit.transform.SetParent(parent, false);
        unit.transform.localPosition = new Vector3(x, 2 - i * 4, 0);
        unit.AddComponent<BoxCollider2D>();
        return unit.AddComponent<GModeLinkLineUnit>();
    }

    static GameObject Inactive(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    // Sets serialized fields as the scene file would (references by instance id).
    static void Serialize(object target, string json) => JsonUtility.FromJsonOverwrite(json, target);
    static string Ref(UnityEngine.Object o) => "{\"instanceID\":" + o.GetInstanceID() + "}";
}
