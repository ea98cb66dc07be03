/*
 * A lazily created speech bubble singleton that types text one character per ShowTextSpeed
 * seconds, either as a plain bubble or as a bubble with icon buttons. The static entry points
 * build the instance from the UI/UIBranchChoice prefab on first use. ShowDialog keeps one typing
 * coroutine at a time. CreatChoice clones a button per icon and reports the clicked index through
 * the stored OnSelect callback. A click destroys the cloned buttons and hides the choice bubble
 * before calling back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIBranchChoice : MonoBehaviour
{
	[Header("Normal")]
	public GameObject Root_DialogNormal;
	public GameObject[] DialogNormalArrow;
	public Text Label_DialogNormal;

	[Header("Choice")]
	public Button Obj_BtnChoice;
	public GameObject Root_DialogChoice;
	public Transform Root_Choice;
	public GameObject[] DialogChoiceArrow;
	public Text Label_DialogChoice;

	/// <summary>
	/// Delay in seconds between characters; at 0.05 a 20-character line takes about one second to
	/// type.
	/// </summary>
	public float ShowTextSpeed = 0.05f;
	public static UIBranchChoice Instance { get; private set; }
	private System.Action<int> OnSelect;
	private Coroutine Co_ShowDialog;
	/// <summary>
	/// Buttons cloned by AddChoice, kept so ClearChoice can destroy them together.
	/// </summary>
	private List<Button> List_Choice = new List<Button>();

	/// <summary>
	/// Sets Instance before callers use it; both bubbles start hidden so only the requested one
	/// appears.
	/// </summary>
	private static void Init()
	{
		var obj = Instantiate(Resources.Load<UIBranchChoice>("UI/UIBranchChoice"));
		obj.transform.position = new Vector3(0, 200, 0);
		Instance = obj;
		Instance.Root_DialogNormal.SetActive(false);
		Instance.Root_DialogChoice.SetActive(false);
	}

	public static void ShowDialog(string dialog, bool isLeft, float overDelay, System.Action onOver)
	{
		if (Instance == null)
		{
			Init();
		}
		Instance.Root_DialogNormal.gameObject.SetActive(true);
		Instance.Label_DialogNormal.text = "";
		Instance.DialogNormalArrow[0].SetActive(isLeft);
		Instance.DialogNormalArrow[1].SetActive(!isLeft);
		if (overDelay > 0)
		{
			// The hide is appended to the caller's callback only for a positive delay. With zero
			// delay and no callback, the bubble stays until HideDialog.
			onOver += () => { Instance.Root_DialogNormal.gameObject.SetActive(false); };
		}
		// An earlier dialog still typing or waiting stops here, so its text and hide no longer
		// reach the new one.
		if (Instance.Co_ShowDialog != null)
		{
			Instance.StopCoroutine(Instance.Co_ShowDialog);
		}
		Instance.Co_ShowDialog = Instance.StartCoroutine(Instance.ShowText(dialog, Instance.Label_DialogNormal, overDelay, onOver));
	}

	public static void HideDialog()
	{
		if (Instance == null)
		{
			return;
		}
		Instance.Root_DialogNormal.gameObject.SetActive(false);
	}

	private IEnumerator ShowText(string str, Text label, float overDelay, System.Action onOver)
	{
		label.text = "";
		for (int i = 0; i < str.Length; i++)
		{
			label.text += str[i].ToString();
			yield return new WaitForSeconds(ShowTextSpeed);
		}

		// With no callback the coroutine ends right after typing, and the delay is skipped too.
		if (onOver != null)
		{
			if (overDelay > 0)
			{
				yield return new WaitForSeconds(overDelay);
			}
			onOver();
		}
	}
	
	public static void CreatChoice(string dialog, bool isLeft, Sprite[] icons, System.Action<int>onSelect)
	{
		if (Instance == null)
		{
			Init();
		}
		Instance.OnSelect = onSelect;
		// An empty icons array gives a bubble with no buttons, so OnSelect is never called.
		for (int i = 0; i < icons.Length; i++)
		{
			Instance.AddChoice(i, icons[i]);
		}
		Instance.Root_DialogChoice.gameObject.SetActive(true);
		Instance.Label_DialogChoice.text = "";
		Instance.DialogChoiceArrow[0].SetActive(isLeft);
		Instance.DialogChoiceArrow[1].SetActive(!isLeft);
		Instance.StartCoroutine(Instance.ShowText(dialog, Instance.Label_DialogChoice, 0, null));
	}

	private void AddChoice(int index, Sprite icon)
	{
		var item = Instantiate(Obj_BtnChoice, Root_Choice);
		List_Choice.Add(item);
		var img = item.transform.Find("Icon").GetComponent<Image>();
		img.sprite = icon;
		img.SetNativeSize();
		// Each button captures its own index, so the second icon reports 1. ClearChoice runs
		// first, so a callback that opens a new choice set keeps its new buttons.
		item.onClick.AddListener(() =>
		{
			ClearChoice();
			OnSelect(index);
			Common.PlaySoundEffect("Common:button");
			TUtility.Vibrate(1);
		});
	}

	private void ClearChoice()
	{
		Root_DialogChoice.gameObject.SetActive(false);
		List_Choice.ForEach((x) => { Destroy(x.gameObject); });
		List_Choice.Clear();
	}
}
