/*
 * A debug window for switching the game mode variant, jumping to a level, toggling the no-video
 * hint setting and granting coins. Pressing P in Update toggles the global audio pause and logs
 * listener and mute state. Changing the game mode re-runs LevelSetting.Init after saving the new
 * mode. Closing returns to the main menu.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Profiling;

public class UITest : UIWindowBase
{
	public Text Label_GM_ABTest;
	public Text Label_GM_HintNoVideo;
	public InputField Input_GM_Level;

	void Start()
	{
		Label_GM_ABTest.text = $"{GameData.Version_ABTest}-{GameData.ABGameType}";
		Label_GM_HintNoVideo.text = "HintNoVideo: " + GameSetting.GM_HintNoVideo;
	}

	void TestLog()
	{
		Debug.Log("===Applovin Mediation Hide Volume: " + AudioListener.volume);
		Debug.Log($"===Applovin Mediation Hide Pause: {AudioListener.pause}");
		var listeners = FindObjectsOfType<AudioListener>();
		Debug.Log("===Applovin Mediation listeners count: " + listeners.Length);
		// Only the first listener found is inspected; with none, the lines print null instead of
		// throwing.
		var audioListener = listeners.Length > 0 ? listeners[0] : null;
		Debug.Log($"===Applovin Mediation Object Active: {(audioListener == null ? "null" : audioListener.gameObject.activeSelf.ToString())}");
		Debug.Log("===Applovin Mediation Hide listener: " + audioListener + "==" + (audioListener == null ? "null" : audioListener.enabled.ToString()));
		Debug.Log($"===Applovin Mediation Hide Mute: {WJSound2D.Mute}");
		Debug.Log($"===Applovin Mediation Hide MuteBackground: {WJSound2D.MuteBackground}");
		Debug.Log($"===Applovin Mediation Hide MuteSoundEffect: {WJSound2D.MuteSoundEffect}");
		Debug.Log($"===Applovin Mediation Hide BgAudioSource isPlaying: {WJSound2D.BgAudioSource.isPlaying}");
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.P))
		{
			AudioListener.pause = !AudioListener.pause;
			TestLog();
		}
	}
	public override void Close()
	{
		base.Close();
		UIManager.Instance.OpenWindow<UIMainMenu>(EUIName.MainMenu);
	}

	public void ButtonEvent_GM_ABTest()
	{
		// Cycles through the GameModeType values in order, so with three values the index goes 0,
		// 1, 2 and back to 0. The cast relies on values numbered from 0 without gaps.
		var count = System.Enum.GetValues(typeof(GameData.GameModeType)).Length;
		var index = ((int)GameData.ABGameType) + 1;
		if (index >= count)
		{
			index = 0;
		}
		GameData.SetTestModeABType((GameData.GameModeType)index);
		Label_GM_ABTest.text = $"{GameData.Version_ABTest}-{GameData.ABGameType}";
		LevelSetting.Init();
	}

	public void OnEndInputLevel(string input)
	{
		// All windows close before the preloader opens.
		UIManager.Instance.CloseAllWindow();
		int index = 0;
		// The typed number is 1-based: input 5 opens index 4. Non-numeric input parses to 0 and
		// clamps to the first level, and a number past the end clamps to the last level.
		int.TryParse(input, out index);
		index = Mathf.Clamp(index - 1, 0, LevelSetting.Instance.Levels.Count - 1);
		UIManager.Instance.OpenWindow<UIPreloading>(EUIName.Preloading, (win) =>
		{
			win.OpenLevel(LevelSetting.Instance.GetLevelByIndex(index));
		});
	}

	public void Button_HintNoVideo()
	{
		// Only the setting and label change here; nothing else is refreshed.
		GameSetting.GM_HintNoVideo = !GameSetting.GM_HintNoVideo;
		Label_GM_HintNoVideo.text = "HintNoVideo: " + GameSetting.GM_HintNoVideo;
	}

	public void ButtonEvent_Money()
	{
		GameData.SetCoin(10000);
	}
}
