using System;
using System.Collections;
using System.Collections.Generic;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game scene's main UI: the currency bar, the store and competition views, the top menu's
/// buff icons, the new-mail mark and the hero's active skill buttons.
/// </summary>
public class UIGame : MonoBehaviour
{
    public UICostView costView;

    [SerializeField]
    private GameObject m_objectNewPost;

    [SerializeField]
    private UIMainStoreView m_mainStoreView;

    [SerializeField]
    private UICompetitionView m_competitionView;

    [SerializeField]
    private TooltipTextComponent m_tooltipText;

    [SerializeField]
    private GameObject m_objectAttackBuffIcon;
    [SerializeField]
    private Text m_textAttackBuffTimer;
    [SerializeField]
    private GameObject m_objectHealthBuffIcon;
    [SerializeField]
    private Text m_textHealthBuffTimer;

    private Hero m_hero;

    private void Start()
    {
        m_mainStoreView.Initialize();
        m_competitionView.RefreshView();
        CheckTopMenuBuffIconTimer();
    }

    public UIMainStoreView GetMainStoreView()
    {
        return m_mainStoreView;
    }

    public UICompetitionView GetCompetitionView()
    {
        return m_competitionView;
    }

    public void EnableNewPostImage(bool enable)
    {
        m_objectNewPost.SetActive(enable);
    }

    public void SetHeroActiveSkillUIs(Hero hero)
    {
        m_hero = hero;
    }

    /// <summary>
    /// The attack-up and health-up icons show while the reward passive of the popup's product
    /// lasts, with its time left.
    /// </summary>
    public void CheckTopMenuBuffIconTimer()
    {
        StopCoroutine("topMenuBuffIconTimer");
        StartCoroutine("topMenuBuffIconTimer");
    }

    private IEnumerator topMenuBuffIconTimer()
    {
        var globalValue = TMonoSingleton<LogicDataManager>.Instance.GlobalValueDataStorage.GlobalValueData;
        var products = TMonoSingleton<LogicDataManager>.Instance.StoreProductDataStorage.StoreProductDataDict;
        int attackPassiveId = products[(int)globalValue.popup_atkup_button_1].type_id;
        int healthPassiveId = products[(int)globalValue.popup_hpup_button_1].type_id;

        while (drawBuffIcon(m_objectAttackBuffIcon, m_textAttackBuffTimer, attackPassiveId) | drawBuffIcon(m_objectHealthBuffIcon, m_textHealthBuffTimer, healthPassiveId))
        {
            yield return null;
        }
    }

    private bool drawBuffIcon(GameObject icon, Text timer, int passiveId)
    {
        var info = TMonoSingleton<UserManager>.Instance.rewardPassiveInfoList.rewardPassiveInfoList.Find(x => x.passiveId == passiveId && x.useExpiredTime);
        TimeSpan remain = info == null ? TimeSpan.Zero : info.expiredTime - TMonoSingleton<ClientTimeManager>.Instance.UtcTime;
        bool enable = remain.TotalSeconds > 0;
        icon.SetActive(enable);
        timer.text = enable ? string.Format("{0:00}:{1:00}", (int)remain.TotalMinutes, remain.Seconds) : string.Empty;
        return enable;
    }

    public void OnClickGameSpeedButton()
    {
        ((UIPurchaseGameSpeedPopup)TMonoSingleton<UIManager>.Instance.PopupController.DisplayPopup(UIPopupType.kPurchaseGameSpeed)).DrawPopup();
    }

    public void OnClickHealthBuffButton()
    {
        ((UIPurchaseHealthBuffPopup)TMonoSingleton<UIManager>.Instance.PopupController.DisplayPopup(UIPopupType.kPurchaseHealthBuff)).DrawPopup();
    }

    public void OnClickPetWarTicketButton()
    {
        ((UIPurchasePetWarTicketPopup)TMonoSingleton<UIManager>.Instance.PopupController.DisplayPopup(UIPopupType.kPurchasePetWarTicket)).DrawPopup();
    }

    /// <summary>
    /// The pet war's ranking rewards, one row per tier.
    /// </summary>
    public void OnClickRankingRewardDetailButton()
    {
        List<ContentsRankData> data = TMonoSingleton<LogicDataManager>.Instance.ContentsRankDataStorage.ContentsRankDataDict[(int)ContentsType.kPetWar];
        ((UIRankingRewardDetailPopup)TMonoSingleton<UIManager>.Instance.PopupController.DisplayPopup(UIPopupType.kRankingRewardDetail)).DrawPopup(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_title_rankingreward"), data);
    }
}
