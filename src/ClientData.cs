/*
 * Chooses a camera's layer culling from two stored display settings, animates its orthographic
 * size, and declares serializable save-data classes. Setting either setting writes PlayerPrefs,
 * then calls the static UpdateCameraCullingMask delegate. Awake points that delegate at the
 * instance's mask-selection method, so a change only reaches a camera after some instance has run
 * Awake. The ClientData classes form an inheritance chain, each subclass adding fields to the one
 * before.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DungeonCamera : MonoBehaviour
{
    [SerializeField] private Camera m_camera;
    private static Camera Camera;

    [SerializeField] private LayerMask m_layerMask_nothing;
    [SerializeField] private LayerMask m_layerMask_default;
    [SerializeField] private LayerMask m_layerMask_default_bg;
    [SerializeField] private LayerMask m_layerMask_default_effect;
    [SerializeField] private LayerMask m_layerMask_default_effect_bg;

    /// <summary>
    /// Static and reassigned by each instance's Awake, so the latest instance to wake receives the
    /// updates; callers null-check it because it stays null until then.
    /// </summary>
    public static Action UpdateCameraCullingMask;

    private bool m_isShowing = true;
    public bool IsShowing { get { return m_isShowing; } }
    public void Show() {
        m_isShowing = true;
        m_camera.enabled = true;
    }
    public void Hide() {
        m_isShowing = false;
        m_camera.enabled = false;
    }

	
    public static bool DisplayBackground {
        // Stored as an int with default 1, so a missing key reads as true and any stored value
        // other than 1 reads as false.
        get { return ( PlayerPrefs.GetInt("DisplayBackground", 1) == 1); }
        set { PlayerPrefs.SetInt("DisplayBackground", value ? 1 : 0);
            if (UpdateCameraCullingMask != null) UpdateCameraCullingMask();
        }                      
    }
    public static bool DisplayMonsterEffect {
        get { return (PlayerPrefs.GetInt("DisplayMonsterEffect", 1) == 1); }
        set { PlayerPrefs.SetInt("DisplayMonsterEffect", value ? 1 : 0);
            if (UpdateCameraCullingMask != null) UpdateCameraCullingMask();
        } 
    }

    private void Awake()
    {
        // Registering and then applying once makes the mask match the stored settings from the
        // start, not only after the next change.
        UpdateCameraCullingMask = updateCameraCullingMask;
        updateCameraCullingMask();

    }

    /// <summary>
    /// Maps the two flags onto four preset masks, e.g. background on and effects off selects
    /// m_layerMask_default_bg. Each preset replaces the whole mask rather than being combined bit
    /// by bit, so layers outside the presets are dropped.
    /// </summary>
    private void updateCameraCullingMask()
    {
        bool isDisplayBackground = DisplayBackground;
        bool isDisplayMonsterEffect = DisplayMonsterEffect;

        if (isDisplayBackground && isDisplayMonsterEffect)
        {
            m_camera.cullingMask = m_layerMask_default_effect_bg;
        }
        else if (isDisplayBackground)
        {
            m_camera.cullingMask = m_layerMask_default_bg;

        }
        else if (isDisplayMonsterEffect)
        {
            m_camera.cullingMask = m_layerMask_default_effect;
        }
        else
        {
            m_camera.cullingMask = m_layerMask_default;
        }
    

       
    }

    static void updateCameraCullingMask_MonsterEffect(bool enable)
    {
        if (enable)
        {
            // Sets or clears only the bit of the layer named "effect", leaving every other layer
            // in the mask as it is. This method reads the static Camera field, not m_camera, and
            // nothing assigns that field.
            Camera.cullingMask |= 1 << LayerMask.NameToLayer("effect");

        }
        else
        {
            Camera.cullingMask &= ~(1 << LayerMask.NameToLayer("effect"));

        }
    }

    public void ResetCameraSize()
    {
        m_camera.orthographicSize = 5;
    }

    /// <summary>
    /// Stopping by name before starting keeps a single size animation running. The string form of
    /// StartCoroutine is what lets StopCoroutine find it by name.
    /// </summary>
    public void PlayCameraSizeAnimation(float size)
    {
        StopCoroutine("moveCameraSize");
        StartCoroutine("moveCameraSize", size);
    }

    /// <summary>
    /// Moves the size toward the target at 2 units per second, e.g. from 5 to 3 in about one
    /// second. The direction is fixed by the first comparison, and the last frame can overshoot, so
    /// the final line snaps to the exact target. An equal size skips both loops and just assigns.
    /// </summary>
    System.Collections.IEnumerator moveCameraSize(float size)
    {
        if (m_camera.orthographicSize > size)
        {
            while (size < m_camera.orthographicSize)
            {

                m_camera.orthographicSize -= Time.deltaTime * 2;
                yield return null;
            }
        }
        else
        {
            while (m_camera.orthographicSize < size)
            {

                m_camera.orthographicSize += Time.deltaTime * 2;
                yield return null;
            }

        }
        m_camera.orthographicSize = size;
    }

}
/// <summary>
/// Pairs an integer version with a payload string. Nothing here reads either field or decides how
/// the string is encoded.
/// </summary>
[Serializable]
public class ClientDataPacket
{
    public int version;
    public string data;
}

[Serializable]
public class ClientData
{
    public bool useragreeterms;

    // Party Slot
    public PlayerPartyData partyData;

    // pets
    public DSClientData.PetInfoList 		petInfoList;
    public ulong							lastPetInstanceId;
	public ulong							lastHeroInstanceId;
    // characters
    public DSClientData.CharacterInfoList characterInfoList;

    // treasures
    public DSClientData.TreasureInfoList treasureInfoList;

    public int currentCharacter;
    public DSClientData.EquipmentInfo weaponInfo;
    public DSClientData.EquipmentInfo armorInfo;

    // stage
    public int currentNormalDungeonLevel;
    public int lastNormalDungeonLevel;

    // Currency
    public string gold;
    public string crystal;
    public string goldenKey;
    public string soulStone;
    //새로 추가된 재화
    public string hammer;
    public string sword;
    public string bow;
    public string wand;
    // 부활권
    public int reviveTicket;

    // 광고스킵 확인 
    public int ADSkipTicket;
    // Reincarnation count
    public int reincarnationCount;

    public int petInventorySlotPurchasedCount;
    public int treasureInventorySlotPurchasedCount;
    // 수집보상 마지막으로 받은 시간
    public DSClientData.LastCollectionRewardGainedTime lastCollectionRewardGainedTime;
    public DSClientData.DailyMissionInfoList dailyMissionInfoList;
    public DSClientData.LastRunTime lastRunTime;

    
    public DSClientData.PetStoreInfo petStoreInfo;
    public DSClientData.TreasureStoreInfo treasureStoreInfo;
    public DSClientData.NormalStoreInfo normalStoreInfo;
    public DSClientData.ItemStoreInfo itemStoreInfo;
    public DSClientData.BuffStoreInfo buffStoreInfo;
    public DSClientData.CrystalStoreInfo crystalStoreInfo;
    public DSClientData.PackageStoreInfo packageStoreInfo;

    public DSClientData.RewardPassiveInfoList rewardPassiveInfoList;
    public DSClientData.PostInfoList postInfoList;

	public DSClientData.AttendanceInfoList attendanceInfoList;
	public DSClientData.DailyPackageContentList dailyPackageContentList;
   
    
    /// <summary>
    /// Keyed by dungeon type, with at most one entry per type.
    /// </summary>
    public Dictionary<DungeonType, int> specialDungeonclearStage;
    public Dictionary<DungeonType, DSClientData.DungeonTicketInfo> dungeonTicketInfo;

    /// <summary>
    /// Starts null rather than empty, so readers must handle the unset case.
    /// </summary>
    public List<int> clearTutorialIds = null;
    public Dictionary<MissionGoalType, string> missionCount;
    public List<int> receiveRewardAchievementIds;

    public List<int> forceEnableCharacterPassiveIds;

}

[Serializable]
public class ClientData2 : ClientData
{
	public DSClientData.RankingRewardInfoList rankingRewardInfoList;
}

[Serializable]
public class ClientData3 : ClientData2
{
	public DSClientData.PetGrowthInfoList petGrowthInfoList;
	public DSClientData.CharacterGrowthInfoList characterGrowthInfoList;
	public DSClientData.RankingRewardInfoList rankingRewardInfoList;
	public bool checkSeason1Reward;
}

[Serializable]
public class ClientData4 : ClientData3
{
	/// <summary>
	/// This is the only field ClientData4 adds beyond ClientData3.
	/// </summary>
	public DSClientData.PetCollectionInfoList petCollectionInfoList;
}
