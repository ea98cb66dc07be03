/*
 * Keeps a coin display in step with GameData: the label is reloaded on enable and follows coin
 * updates while enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlayerInfoItem : MonoBehaviour
{
    public Transform Root_CoinAnime;

    public PlayerInfoCurrency Cur_Coin;

    EIAPSource IAPSource;
    Action OnCloseShopOpen;
    Action OnClickCoin;

    public float Duration_AddExp = 2;

    int m_oldLv;
    int m_oldExp;

    public void Init(EIAPSource source, Action clickCoin, Action closeShopOpen, bool click = false)
    {
        IAPSource = source;
        OnClickCoin = clickCoin;
        OnCloseShopOpen = closeShopOpen;
    }

    public void InitInfo()
    {
        Cur_Coin.Init(GameData.GetCoin());
    }

    private void OnEnable()
    {
        // The label is refreshed from stored data first, since updates raised while the item was
        // disabled were not received.
        InitInfo();

        GameData.OnCoinUpdate += Cur_Coin.UpdateNum;
    }

    private void OnDisable()
    {
        GameData.OnCoinUpdate -= Cur_Coin.UpdateNum;
    }

    public void ButtonEvent_CoinAdd()
    {

    }
}
