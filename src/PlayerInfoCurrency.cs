/*
 * Shows a currency count and, when it changes, counts the shown value up or down to the new one
 * over m_AnimeDuration unscaled seconds. While counting up, it can spawn coin effects that fly
 * from a world position to the icon. UpdateNum restarts the counting coroutine, and a one-shot
 * OnAddAnimeOver callback fires when a count finishes.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfoCurrency : MonoBehaviour
{
    public CoinAnimation Obj_Anime;
    public Transform Root_CoinAnime;

    [Space] public Button m_Button;
    public Text Label_Num;
    public Image Im_Icon;
    public Image Im_Add;

    [Space]public float m_AnimeDuration = 1;

    public Action OnAddAnimeOver;

    Coroutine Co_AddAnime;
    public void Init(int num)
    {
        Label_Num.text = $"{num}";
    }

    public void UpdateNum(int num, Vector3? startPos)
    {
        // Coroutines cannot start on an inactive object, so the label is set straight away
        // instead.
        if (!gameObject.activeSelf)
        {
            Label_Num.text = $"{num}";
            return;
        }
        if (Co_AddAnime != null)
            StopCoroutine(Co_AddAnime);
        Co_AddAnime = StartCoroutine(_ShowAddAnime(num, startPos));
    }

    IEnumerator _ShowAddAnime(int newNum, Vector3? startPos)
    {
        // The count starts from the label's text, so an interrupted count resumes from the number
        // last shown.
        float nowNum = int.Parse(Label_Num.text);
        float duration = m_AnimeDuration;
        float creatCoinInterval = 0;
        yield return new WaitWhile(() =>
        {
            // The lerp factor grows from 0 to 1: counting from 100 to 200 with half the time left
            // shows 150.
            Label_Num.text = $"{(int)Mathf.Lerp(nowNum, newNum, 1 - duration / m_AnimeDuration)}";
            // Coins spawn at most every 0.1 s, and only while more time remains than one coin's
            // flight.
            if (startPos != null && newNum > nowNum && creatCoinInterval <= 0 && duration > Obj_Anime.Duration)
            {
                Instantiate(Obj_Anime, Root_CoinAnime).Play(Root_CoinAnime.InverseTransformPoint(startPos.Value), Root_CoinAnime.InverseTransformPoint(Im_Icon.transform.position), null);
                creatCoinInterval = 0.1f;
            }
            // Each frame takes off its own unscaled time, so the count lasts m_AnimeDuration seconds.
            duration -= Time.unscaledDeltaTime;
            creatCoinInterval -= Time.unscaledDeltaTime;
            return duration > 0;
        });
        Label_Num.text = $"{newNum}";
        if(OnAddAnimeOver != null)
        {
            OnAddAnimeOver();
            OnAddAnimeOver = null;
        }
    }
}
