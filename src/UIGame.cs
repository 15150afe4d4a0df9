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

    [SerializeField]
    private List<Button> m_heroActiveSkillButtons;

    private List<Passive> m_heroActiveSkills;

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

    /// <summary>
    /// One button for each active skill that the hero registered as a passive; those of a hero
    /// disposed before stay registered but no longer fire.
    /// </summary>
    public void SetHeroActiveSkillUIs(Hero hero)
    {
        var passives = UserManager.Instance.userPlayer.userPassive.GetPassives(PassiveConditionType.kCharacterActiveSkill);
        m_heroActiveSkills = passives.FindAll(x => x.owner.GetOwnerType() == PassiveOwnerType.kCharacter && x.owner.GetOwnerId() == hero.instanceId && x.owner.EnableOwner());
        for (int i = 0; i < m_heroActiveSkillButtons.Count; ++i)
            m_heroActiveSkillButtons[i].gameObject.SetActive(i < m_heroActiveSkills.Count);
    }

    /// <summary>
    /// The cast counts toward the skill's condition, which fires it unless it cools down.
    /// </summary>
    public void OnClickHeroActiveSkillButton(int index)
    {
        m_heroActiveSkills[index].AddConditionCount(1);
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

    [SerializeField]
    private GameObject m_damageEffect;
    [SerializeField]
    private GameObject m_criticalDamageEffect;
    [SerializeField]
    private Text m_textDiedCreatures;

    private List<Text> m_damageTexts = new List<Text>();

    /// <summary>
    /// A number over the target for a second; with randomOffset it lands a little to one side, so
    /// numbers in a row do not cover each other.
    /// </summary>
    public void DrawDamageText(GameObject target, string text, bool randomOffset = true)
    {
        drawText(target, text, randomOffset, Color.white);
    }

    public void DrawOpponentDamageText(GameObject target, string text, bool randomOffset = true)
    {
        drawText(target, text, randomOffset, Color.red);
    }

    public void DrawCriticalDamageText(GameObject target, string text)
    {
        drawText(target, text, true, Color.yellow);
    }

    public void DisplayDamageEffect(Transform target)
    {
        showFor(m_damageEffect, target.position, 0.3f);
    }

    public void DisplayCriticalDamageEffect(Transform target)
    {
        showFor(m_criticalDamageEffect, target.position, 0.3f);
    }

    /// <summary>
    /// How many of the current party lie dead.
    /// </summary>
    public void DrawCurrentPartyMemeberDiedCreature()
    {
        var creatures = UserManager.Instance.userPlayer.GetCreatureGroup().GetCreatures();
        m_textDiedCreatures.text = creatures.FindAll(x => x.IsDie()).Count.ToString();
    }

    private void drawText(GameObject target, string value, bool randomOffset, Color color)
    {
        var text = m_damageTexts.Find(x => !x.gameObject.activeSelf);
        if (text == null)
        {
            text = new GameObject("DamageText").AddComponent<Text>();
            text.transform.SetParent(transform, false);
            m_damageTexts.Add(text);
        }

        text.text = value;
        text.color = color;
        showFor(text.gameObject, target.transform.position + (randomOffset ? Vector3.right * UnityEngine.Random.Range(-0.2f, 0.2f) : Vector3.zero), 1f);
    }

    private void showFor(GameObject go, Vector3 position, float time)
    {
        go.transform.position = position;
        go.SetActive(true);
        StartCoroutine(hideAfter(go, time));
    }

    private IEnumerator hideAfter(GameObject go, float time)
    {
        yield return new WaitForSeconds(time);
        go.SetActive(false);
    }
}
