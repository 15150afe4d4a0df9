/*
 * Shared static helpers for the game: string checks built on regexes that are created on first
 * use, number formatting with letter units where each letter is a further factor of 10000, UI
 * image and camera helpers, a repeating real-time callback, passive-skill and level-cost formulas,
 * ranking reward lookup, random chance rolls and bot opponent data built from loaded tables.
 * Several members read tables through TMonoSingleton<LogicDataManager>.Instance, so those tables
 * must be loaded before the call. The regexes, the word filter and the point-check task are
 * static, so every caller shares them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System;
using PelbeLor.Library;

public static class CommonLogic
{
    /// <summary>
    /// Created on the first read of the BadWordFilter property and then reused. It never sees later
    /// changes to the prohibited-word table.
    /// </summary>
    private static BadWordFilter m_badWordFilter;

    private static Regex ms_safeStringChecker;
    /// <summary>
    /// Allows word characters, whitespace and the listed punctuation. The * quantifier lets an
    /// empty string match.
    /// </summary>
    private const string m_kSafeStringPattern = @"^[\w\s\.\?!@#%&=~:/,_-]*$";

    private static Regex ms_safeStringLooseChecker;
    private static Regex ms_safeOneWordStringChecker;
    /// <summary>
    /// Word characters only. An empty string still matches, so callers that need content must check
    /// length themselves.
    /// </summary>
    private const string m_kSafeOneWordStringPattern = @"^\w*$";

    /// <summary>
    /// Holds the one running point-check routine. StartPointCheckTask stops it before replacing it.
    /// </summary>
    private static Task m_pointCheckTask;
    /// <summary>
    /// Seconds of unscaled time before the first repeat. Each later repeat follows the one before
    /// it after m_pointCheckDelay minus m_pointCheckNextDelay.
    /// </summary>
    private const float m_pointCheckDelay = 0.3f;
    private const float m_pointCheckNextDelay = 0.1f;

    /// <summary>
    /// Index i stands for a factor of 10000^(i+1): "A" is 10^4 and "B" is 10^8.
    /// </summary>
    public static string[] scalingUnitArray = { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };

    /// <summary>
    /// Builds one integer from dotted parts, padding single-digit parts with a leading zero. For
    /// example, "1.2.10" becomes "01"+"02"+"10", which gives 10210. Parts of three or more digits
    /// are not padded, so their place values shift. Non-numeric input throws from int.Parse, and so
    /// does an empty string.
    /// </summary>
    public static int ParseVersion(string versionString)
    {
        string returnString = string.Empty;

        string[] split = versionString.Split('.');

        for (int i = 0; i < split.Length; ++i)
        {
            returnString = returnString + (split[i].Length == 1 ? "0" : string.Empty) + split[i];
        }

        return int.Parse(returnString);
    }

    public static void ApplicationQuit()
    {
        UnityEngine.Application.Quit();
    }

    /// <summary>
    /// Accepts everything the strict pattern does, plus $ ^ { [ ( | ) * + &lt; &gt;.
    /// </summary>
    private const string m_kSafeStringLoosePattern = @"^[\w\s\.\$\^\{\[\(\|\)\*\+\?!@#%&=~_,<>:/-]*$";

    /// <summary>
    /// The first read needs LogicDataManager's word-filter table to be loaded. "*" is passed to the
    /// BadWordFilter constructor as its second argument.
    /// </summary>
    public static BadWordFilter BadWordFilter
    {
        get
        {
            if (m_badWordFilter == null)
            {
                m_badWordFilter = new BadWordFilter(TMonoSingleton<LogicDataManager>.Instance.WordFilterDataStorage.ProhibitableWords, "*");
            }

            return m_badWordFilter;
        }
    }
    /// <summary>
    /// Counts characters (string.Length). With allowEmptyString true a null text throws on the
    /// Length read.
    /// </summary>
    public static bool CheckAllowString(string text, int minimumLength, int maximumLength, bool allowEmptyString = false)
    {
        // When empty text is allowed, an empty string still goes through the length checks and
        // passes only if minimumLength is 0 or less.
        if (!allowEmptyString)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
        }

        int textLength = text.Length;

        if (textLength < minimumLength)
        {
            return false;
        }

        if (textLength > maximumLength)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// True only for a non-empty run of word characters. The first check turns null into false, and
    /// the second rejects the empty string that \w* lets through.
    /// </summary>
    public static bool IsValidString(string text)
    {
        if (isSafeOneWordString(text))
        {
            string patternName = @"^\w+$";

            return Regex.IsMatch(text, patternName);
        }

        return false;
    }

    public static bool IsSafeString(string queryParameter)
    {
        if (queryParameter == null)
        {
            return false;
        }

        if (ms_safeStringChecker == null)
        {
            ms_safeStringChecker = new Regex(m_kSafeStringPattern, RegexOptions.Compiled);
        }

        return ms_safeStringChecker.IsMatch(queryParameter);
    }

    public static bool isSafeStringLoose(string queryParameter)
    {
        if (queryParameter == null)
        {
            return false;
        }

        if (ms_safeStringLooseChecker == null)
        {
            ms_safeStringLooseChecker = new Regex(m_kSafeStringLoosePattern, RegexOptions.Compiled);
        }

        return ms_safeStringLooseChecker.IsMatch(queryParameter);
    }

    public static bool isSafeOneWordString(string queryParameter)
    {
        if (queryParameter == null)
        {
            return false;
        }

        if (ms_safeOneWordStringChecker == null)
        {
            ms_safeOneWordStringChecker = new Regex(m_kSafeOneWordStringPattern, RegexOptions.Compiled);
        }

        return ms_safeOneWordStringChecker.IsMatch(queryParameter);
    }

    public static UnityEngine.Camera FindCameraForLayer(int layer)
    {
        // For example, layer 5 gives mask 32. Bits beyond 31 shift by layer mod 32, per C# shift
        // rules.
        int layerMask = 1 << layer;

        UnityEngine.Camera retObject = null;

        // Returns the first enabled camera, in Camera.allCameras order, whose culling mask
        // includes the layer. Returns null if there is none.
        foreach (UnityEngine.Camera cam in UnityEngine.Camera.allCameras)
        {
            if (cam && cam.enabled && (cam.cullingMask & layerMask) != 0)
            {
                retObject = cam;
                break;
            }
        }

        return retObject;
    }

    public static UnityEngine.Vector3 ConvertPosition(UnityEngine.Vector3 pos, int positionLayer, int targetLayer)
    {
        // Goes through viewport space so the point lands at the same screen spot under the target
        // layer's camera. It throws NullReferenceException if either layer has no camera.
        UnityEngine.Vector3 viewportPosition = FindCameraForLayer(positionLayer).WorldToViewportPoint(pos);
        return FindCameraForLayer(targetLayer).ViewportToWorldPoint(viewportPosition);
    }

    public static bool CheckiOSRooted()
    {
        string[] jailbreak_files = new string[] {
                "/Applications/Cydia.app",      // Cydia app
                "/private/var/lib/cydia",       // Cydia data
                "/private/var/tmp/cydia.log",   // Cydia log
                "/System/Library/LaunchDaemons/com.saurik.Cydia.Startup.plist",
                "/usr/libexec/sftp-server",     // SSH FTP Server
                "/usr/bin/sshd",                // SFTP SSH Deamon
                "/usr/sbin/sshd",
                "/Applications/FakeCarrier.app",        // FakeCarrier - iOS 7 utility to remove some icons
                "/Applications/SBSettings.app",         // SettingsSB, older jailbreak utility
                "/Applications/WinterBoard.app",        // WinterBoard utility for themes
        };
        // True as soon as any listed path exists on the device file system.
        return jailbreak_files.Any(System.IO.File.Exists);
    }

	public static int GetNumberOfDigit(int value)
	{
		int digit = 1;

		// The counter is a long so multiplying it past 10^9 cannot overflow. For example, 12345
		// counts digits at 10, 100, 1000 and 10000, then stops at 100000 and returns 5. Zero and
		// negative values return 1.
		for (long i = 10; i < int.MaxValue; i *= 10)
		{
			if ((value / i) >= 1)
			{
				digit++;
			}
			else
			{
				break;
			}
		}

		return digit;
	}

	/// <summary>
	/// Returns the multiplier for one unit letter: "C" gives 10000^3. Any string not in
	/// scalingUnitArray, including null, gives 1.0.
	/// </summary>
	public static double ConvertAlphabetUnitStringToDoubleValue(string unitString)
	{
		double returnValue = 1.0;

		for (int i = 0; i < scalingUnitArray.Length; ++i)
		{
			if (unitString == scalingUnitArray[i])
			{
				returnValue = System.Math.Pow(10000.0, i + 1);
				break;
			}
		}

		return returnValue;
	}

	public static string ConvertScalingNumber(PelbeLor.Library.BigInteger number)
	{
		return number.ToAlphabetString();
	}

	public static string ConvertScalingNumber(double number)
	{
		string returnValue = string.Empty;

		// Values under 10000 in magnitude are shown as truncated whole numbers, such as 9999.9
		// shown as "9999".
		if (System.Math.Abs(number) < 10000.0)
		{
			returnValue = System.Math.Truncate(number).ToString();
		}			
		else if (number > 0)
		{
			// Scans from the largest unit down and keeps the first one that leaves a value of at
			// least 1. For example, 123456 × 0.0001 = 12.3456, which truncates to 12.34, giving
			// "12.34A". Values beyond the last unit still use "Z". Formatting uses the current
			// culture's decimal separator.
			for (int i = scalingUnitArray.Length; i > 0; --i)
			{			
				double value = number * System.Math.Pow(0.0001, i);

				if (value >= 1)
				{
					returnValue = string.Format("{0:0.00}{1}", System.Math.Truncate(value * 100) / 100, scalingUnitArray[i - 1]);

					break;
				}			
			}
		}
		else
		{			
			// Scales the absolute value and then restores the sign when formatting, so -123456
			// gives "-12.34A". NaN matches none of the branches and returns an empty string.
			for (int i = scalingUnitArray.Length; i > 0; --i)
			{					
				double value = -number * System.Math.Pow(0.0001, i);

				if (value >= 1)
				{
					returnValue = string.Format("{0:0.00}{1}", System.Math.Truncate(-value * 100) / 100, scalingUnitArray[i - 1]);

					break;
				}			
			}
		}

		return returnValue;
	}

	public static string ConvertScalingNumber(double number, CostType type)
	{
        // Cash and crystal amounts are shown in full, with no unit letter.
        if (type == CostType.kCash || type == CostType.kCrystal)
        {
            return number.ToString();
        }

        return ConvertScalingNumber(number);
	}

    public static void DisableSprite(this UnityEngine.UI.Image image)
    {
        image.color = UnityEngine.Color.clear;
        image.sprite = null;
    }

    /// <summary>
    /// A null sprite clears the image instead. alpha sets only the alpha of the white tint.
    /// </summary>
    public static void EnableSprite(this UnityEngine.UI.Image image, UnityEngine.Sprite sprite, bool useNativeSize = false, float adjustDeltaSize = 1f, float alpha = 1f)
    {        
        if (null == sprite)
        {
            DisableSprite(image);
            return;
        }

        UnityEngine.Color color = UnityEngine.Color.white;
        color.a = alpha;
        image.color = color;
        image.sprite = sprite;

        // SetNativeSize runs first, and adjustDeltaSize then scales that native size, so 0.5
        // halves it.
        if (useNativeSize && null != sprite)
        {
            image.SetNativeSize();

            if (adjustDeltaSize != 1f)
            {
                image.rectTransform.sizeDelta *= adjustDeltaSize;
            }
        }
    }

    /// <summary>
    /// Sets the size directly to (x, y) and the tint to opaque white, whatever the sprite's native
    /// size.
    /// </summary>
    public static void EnableSprite(this UnityEngine.UI.Image image, UnityEngine.Sprite sprite, float x, float y)
    {
        if (null == sprite)
        {
            DisableSprite(image);
            return;
        }

        UnityEngine.Color color = UnityEngine.Color.white;
        image.color = color;
        image.sprite = sprite;

        if (null != sprite)
        {
            UnityEngine.Vector2 vec = image.rectTransform.sizeDelta;
            vec.x = x;
            vec.y = y;

            image.rectTransform.sizeDelta = vec;
        }
    }

    static System.Random rng = new System.Random();

    /// <summary>
    /// Fisher–Yates shuffle: going from the last index down, each slot n is swapped with a random
    /// index in [0, n]. All callers share the static rng.
    /// </summary>
    public static void Shuffle<T>(this IList<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    /// <summary>
    /// Stops any running routine first, so at most one callback loop is tracked in
    /// m_pointCheckTask.
    /// </summary>
    public static void StartPointCheckTask(Action action)
    {
        StopPointcheckTask();

        m_pointCheckTask = new Task(pointCheckRoutine(action), true);
    }

    public static void StopPointcheckTask()
    {
        if (m_pointCheckTask != null && m_pointCheckTask.Running)
        {
            m_pointCheckTask.Stop();
        }
    }

    /// <summary>
    /// Calls action at once and then loops until the task is stopped. With a 0.3 delay and 0.1
    /// next-delay, calls happen at about 0s, 0.3s, 0.4s, 0.5s, and so on. After the first repeat
    /// the counter is reset to 0.2, not 0.
    /// </summary>
    static System.Collections.IEnumerator pointCheckRoutine(Action action)
    {
        action.Invoke();

        float currentCheckTime = 0f;

        while (true)
        {
            yield return null;


            // Unscaled time keeps the interval in real time while the game is sped up, slowed or
            // paused.
            currentCheckTime += UnityEngine.Time.unscaledDeltaTime;

            if (currentCheckTime >= m_pointCheckDelay)
            {
                // Starts the counter 0.1s short of the threshold, so every call after the first
                // comes about m_pointCheckNextDelay apart.
                currentCheckTime = m_pointCheckDelay - m_pointCheckNextDelay;

                action.Invoke();
            }
        }
    }

    /// <summary>
    /// 컨텐츠 활성화 체크
    /// </summary>
    public static bool EnableContent(OpenType openType, int amount, int heroLevel)
    {
        bool isEnable = false;

		// Each case compares a progress value with amount. kCrystal always gives false, and any
		// type not listed gives true.
		switch (openType)
		{
		case OpenType.kNormalDungeonLevel:
			{
				isEnable = TMonoSingleton<UserManager>.Instance.LastClearNormalDungeonLevel >= amount;
			}
			
			break;
		case OpenType.kReincarnationCount:
			{
				isEnable = TMonoSingleton<UserManager>.Instance.reincarnationCount >= amount;
			}
			
			break;
		case OpenType.kCrystal:
			{
                isEnable = false;
			}

			break;
		case OpenType.kCharacterLevel:
			{
				isEnable = heroLevel >= amount;
			}

			break;
		default:
			{
				isEnable = true;
			}
			break;
		}

        return isEnable;
    }

    /// <summary>
    /// Levels of 0 or less use the base value. kRegenRateAdd grows by a factor: option 10,
    /// option_add 110, level 3 gives 10 × 1.1² = 12.1. Other types grow by addition: 10 +
    /// option_add × (level − 1). The result is truncated toward zero to two decimals.
    /// </summary>
    public static double GetCurrentPassiveOptionValue(PassiveData data, int level)
    {
        double result = 0.0;

        if (level > 0)
        {
            if (data.option_type == (int)OptionChangeType.kRegenRateAdd)
            {
                double add = data.option_add * 0.01;
                result = data.option * System.Math.Pow(add, level - 1);
            }
            else
            {
                result = data.option + data.option_add * (level - 1);
            }
        }
        else
        {
            result = data.option;
        }

		return System.Math.Truncate(result * 100) / 100;
    }

    /// <summary>
    /// Linear growth: time + time_add × (level − 1). Levels of 0 or less use time. The result is
    /// truncated to two decimals.
    /// </summary>
    public static double GetCurrentPassiveTimeValue(PassiveData data, int level)
    {
        double result = 0.0;

        if (level > 0)
        {
            result = data.time + data.time_add * (level - 1);
        }
        else
        {
            result = data.time;
        }

		return System.Math.Truncate(result * 100) / 100;
    }

    /// <summary>
    /// Same linear rule as the time value, applied to condition and condition_add.
    /// </summary>
    public static double GetCurrentPassiveConditionValue(PassiveData data, int level)
    {
        double result = 0.0;

        if (level > 0)
        {
            result = data.condition + data.condition_add * (level - 1);
        }
        else
        {
            result = data.condition;
        }

		return System.Math.Truncate(result * 100) / 100;
    }

    public static void ShowContectUsMail()
    {
        var mailAddress = "service@support-mail.example";
        var mailSubject = "[Infinite Dungeon Breach] " + TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("contactmail_subject");
        // The first format argument is the SDK user ID, or empty when that manager's instance is
        // null. The format string from the string table must take four arguments.
        var mailBody = string.Format(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("contactmail_messageformat"), (SPASUnity.Library.TMonoSingleton<SPASUnity.SPASUnityManager>.Instance != null) ? SPASUnity.Library.TMonoSingleton<SPASUnity.SPASUnityManager>.Instance.UserID : string.Empty,
		             "Ver. " + ApplicationMain.ClientVersion + "(Plus)", UnityEngine.SystemInfo.operatingSystem, UnityEngine.SystemInfo.deviceModel);
        UnityEngine.Application.OpenURL(string.Format("mailto:{0}?subject={1}&body={2}", mailAddress, escapeURL(mailSubject), escapeURL(mailBody)));
    }

    static string escapeURL(string url)
    {
        return UnityEngine.WWW.EscapeURL(url).Replace("+", "%20");
    }

    /// <summary>
    /// 랭킹 보상에 대한 데이터 반환. 보상이 없으면 null반환.
    /// </summary>
    public static ContentsRankData GetRankingReward(long myRank, long totalUser, List<ContentsRankData> contentsRankingDataList)
    {
        ContentsRankData resultData = null;
        int baseRank = 0;

        if (myRank > 0)
        {
            // Entries are matched in list order, and the first match wins. A percentage entry
            // subtracts only the fixed ranks listed before it. For example, with fixed entries up
            // to rank 10, myRank 60 and totalUser 1000, the percentage is (60 − 10) / 1000 × 100 =
            // 5, matching the first percentage entry whose rank_max is at least 5.
            for (int i = 0; i < contentsRankingDataList.Count; ++i)
            {
                RankType rankType = (RankType)contentsRankingDataList[i].rank_type;

                if (rankType == RankType.kFixed)
                {
                    // baseRank keeps the largest fixed rank_max seen, so percentage entries
                    // count only the ranks past the fixed ones. A totalUser of 0 gives infinity
                    // or NaN, and no percentage entry matches.
                    if (baseRank < contentsRankingDataList[i].rank_max)
                    {
                        baseRank = contentsRankingDataList[i].rank_max;
                    }

                    if (myRank <= contentsRankingDataList[i].rank_max)
                    {
                        resultData = contentsRankingDataList[i];

                        break;
                    }
                }
                else
                {
                    double rankPercent = ((double)(myRank - baseRank) / (double)totalUser) * 100;
                    if (rankPercent <= contentsRankingDataList[i].rank_max)
                    {
                        resultData = contentsRankingDataList[i];

                        break;
                    }
                }
            }
        }

        return resultData;
    }

    private const string logGoldName = "재화(골드)";
    private const string logCrystalName = "재화(보석)";
    private const string logGoldenKeyName = "재화(황금열쇠)";
    private const string logSoulStoneName = "재화(영혼석)";
    private const string logHammerName = "재화(해머석)";
    private const string logSwordName = "재화(소드석)";
    private const string logBowName = "재화(보우석)";
    private const string logWandName = "재화(완드석)";
    private const string logReviveTicketName = "재화(펫부활권)";
    private const string logSkipADTicketName = "재화(광고스킵권)";

    /// <summary>
    /// Maps each currency type to the fixed label used in server logs. Types not listed return an
    /// empty string.
    /// </summary>
    public static string ConvertServerLogCurrencyName(this CostType type)
    {
        string resultString = string.Empty;

        switch (type)
        {
            case CostType.kGold:
                {
                    resultString = logGoldName;
                }
                break;
            case CostType.kCrystal:
                {
                    resultString = logCrystalName;
                }
                break;
            case CostType.kGoldenKey:
                {
                    resultString = logGoldenKeyName;
                }
                break;
            case CostType.kSoulStone:
                {
                    resultString = logSoulStoneName;
                }
                break;
            case CostType.kHammer:
                {
                    resultString = logHammerName;
                }
                break;
            case CostType.kSword:
                {
                    resultString = logSwordName;
                }
                break;
            case CostType.kBow:
                {
                    resultString = logBowName;
                }
                break;
            case CostType.kWand:
                {
                    resultString = logWandName;
                }
                break;
            case CostType.kReviveTicket:
                {
                    resultString = logReviveTicketName;
                }
                break;
            case CostType.kSkipADTicket:
                {
                    resultString = logSkipADTicketName;
                }
                break;
            case CostType.kCash:
                {
                    resultString = "재화(현금)";
                }
                break;
            case CostType.kPet:
                {
                    resultString = "재화(펫)";
                }
                break;
            case CostType.kTreasure:
                {
                    resultString = "재화(유물)";
                }
                break;
            case CostType.kPassive:
                {
                    resultString = "패시브";
                }
                break;
        }

        return resultString;
    }

	public static DSClientData.UserPetWarMatchData GenerateBotData(int id)
	{
        // Throws KeyNotFoundException if id is not in the bot table.
        PetWarBotData data = TMonoSingleton<LogicDataManager>.Instance.PetWarBotDataStorage.PetWarBotDataDict[id];

		DSClientData.UserPetWarMatchData resultData = new DSClientData.UserPetWarMatchData();
        resultData.userId = id.ToString();
		resultData.rank = 0;
        resultData.score = data.score;
		resultData.time = TMonoSingleton<ClientTimeManager>.Instance.UtcTime;

		DSClientData.PetWarUserData userData = new DSClientData.PetWarUserData();
        userData.nickname = data.nickname;

        // Each of the four pet slots is added only when its id is non-zero, so a bot can have zero
        // to four pets, in slot order. Passive lists are left empty.
        if (data.pet1_id != 0)
        {
            DSClientData.PetWarPetInfo petInfo = new DSClientData.PetWarPetInfo();
            petInfo.dataId = data.pet1_id;
            petInfo.grade = data.pet1_grade;
            petInfo.level = data.pet1_level;
            petInfo.passiveIds = new List<int>();
            petInfo.passiveLevels = new List<int>();

            userData.petInfos.Add(petInfo);
        }

        if (data.pet2_id != 0)
        {
            DSClientData.PetWarPetInfo petInfo = new DSClientData.PetWarPetInfo();
            petInfo.dataId = data.pet2_id;
            petInfo.grade = data.pet2_grade;
            petInfo.level = data.pet2_level;
            petInfo.passiveIds = new List<int>();
            petInfo.passiveLevels = new List<int>();

            userData.petInfos.Add(petInfo);
        }

        if (data.pet3_id != 0)
        {
            DSClientData.PetWarPetInfo petInfo = new DSClientData.PetWarPetInfo();
            petInfo.dataId = data.pet3_id;
            petInfo.grade = data.pet3_grade;
            petInfo.level = data.pet3_level;
            petInfo.passiveIds = new List<int>();
            petInfo.passiveLevels = new List<int>();

            userData.petInfos.Add(petInfo);
        }

        if (data.pet4_id != 0)
        {
            DSClientData.PetWarPetInfo petInfo = new DSClientData.PetWarPetInfo();
            petInfo.dataId = data.pet4_id;
            petInfo.grade = data.pet4_grade;
            petInfo.level = data.pet4_level;
            petInfo.passiveIds = new List<int>();
            petInfo.passiveLevels = new List<int>();

            userData.petInfos.Add(petInfo);
        }

		resultData.decodedData = userData;

		return resultData;
	}

    public static void SetDefaultSymbolStat(CreatureStat stat, int symbol, int adjustValue = 0)
    {
        var symbolDamageData = TMonoSingleton<LogicDataManager>.Instance.SymbolDamageDataStorage.SymbolDamageDataDict;

        // Walks the SymbolType values from kHammer to kWand by integer value, so those enum
        // members must be contiguous. For each target, the stat is set from the table row for the
        // attacking symbol plus adjustValue.
        for (int target = (int)SymbolType.kHammer; target <= (int)SymbolType.kWand; ++target)
        {
			stat.SetInitializeStat(GetSymbolStat(target), new PelbeLor.Library.BigInteger(symbolDamageData[symbol][target] + adjustValue));
        }
    }

    public static CreatureStatType GetSymbolStat(int symbol)
    {
        // Any symbol outside the four known values falls back to the hammer stat.
        CreatureStatType resultType = CreatureStatType.AttackPowerRateForHammer;

        switch ((SymbolType)symbol)
        {
            case SymbolType.kHammer:
                resultType = CreatureStatType.AttackPowerRateForHammer;
                break;
            case SymbolType.kSword:
                resultType = CreatureStatType.AttackPowerRateForSword;
                break;
            case SymbolType.kBow:
                resultType = CreatureStatType.AttackPowerRateForBow;
                break;
            case SymbolType.kWand:
                resultType = CreatureStatType.AttackPowerRateForWand;
                break;
        }

        return resultType;
    }

	/// <summary>
	/// Sums the per-level costs for levels startLevel+1 to targetLevel. It returns 0 when
	/// targetLevel is not above startLevel.
	/// </summary>
	public static double CalculateRequireCost(int startLevel, int targetLevel, double defaultCost, double defaultCostAddValue, double costAddValueDecrease, int costAddValueDecreaseRange)
	{
		double result = 0.0;

		for (int i = startLevel + 1; i <= targetLevel; ++i)
		{
			result += CalculateCost(i, defaultCost, defaultCostAddValue, costAddValueDecrease, costAddValueDecreaseRange);
		}

		return result;
	}

	/// <summary>
	/// Percent inputs become multipliers: 110 means each level costs 1.1× the one before. The
	/// multiplier drops by costAddValueDecrease every costAddValueDecreaseRange levels. For
	/// example, with cost 100, add 110, decrease 5, range 10 and level 15, the cost is 100 × 1.1^10
	/// × 1.05^4. Level 1 returns defaultCost.
	/// </summary>
	public static double CalculateCost(int level, double defaultCost, double defaultCostAddValue, double costAddValueDecrease, int costAddValueDecreaseRange)
	{
		defaultCostAddValue *= 0.01;
		costAddValueDecrease *= 0.01;

		double pow = 1;

		int nextLevel = int.MinValue; // 현재 레벨 구간의 다음 레벨 구간
		int prevLevel = 1; // 이전 레벨 구간

		double currentAddValue = getCurrentLevelAddValue(prevLevel, defaultCostAddValue, costAddValueDecrease, costAddValueDecreaseRange, out nextLevel);

		while (true)
		{
			// Applies the current multiplier for each level in the band up to the band's end, then
			// moves to the next band. Once level falls inside the current band, it applies only
			// the remaining levels.
			if (nextLevel <= level)
			{
				pow *= System.Math.Pow(currentAddValue, nextLevel - prevLevel);
				prevLevel = nextLevel;
				currentAddValue = getCurrentLevelAddValue(nextLevel, defaultCostAddValue, costAddValueDecrease, costAddValueDecreaseRange, out nextLevel);
			}
			else
			{
				pow *= System.Math.Pow(currentAddValue, level - prevLevel);
				break;
			}
		}

		return defaultCost * pow;
	}

	/// <summary>
	/// Bands start at 1, 1+range, 1+2×range, and so on. Each band boundary at or below level
	/// reduces the multiplier once. nextLevel is set to the start of the band after the one that
	/// contains level. With a range of 1 or less there is a single band, and nextLevel is
	/// int.MaxValue.
	/// </summary>
	private static double getCurrentLevelAddValue(int level, double defaultCostAddValue, double costAddValueDecrease, int costAddValueDecreaseRange, out int nextLevel)
	{
		double returnValue = defaultCostAddValue;

		if (costAddValueDecreaseRange > 1)
		{
			nextLevel = 1;

			for (int i = 1 + costAddValueDecreaseRange; i <= level; i += costAddValueDecreaseRange)
			{
				returnValue -= costAddValueDecrease;

				nextLevel = nextLevel + costAddValueDecreaseRange;
			}

			nextLevel = nextLevel + costAddValueDecreaseRange;
		}
		else
		{
			nextLevel = int.MaxValue;
		}

		return returnValue;
	}

	public static bool CheckChance(PelbeLor.Library.BigInteger value)
	{
		// Range(0, 99999) returns 0 to 99998, and value is treated as a percent. For example,
		// value 50 gives 50000 > chance, which is true about half the time. Values of 100 or more
		// always pass, and 0 or less never pass.
		int chance = UnityEngine.Random.Range(0, 99999);

        return value * (PelbeLor.Library.BigInteger)1000 > (PelbeLor.Library.BigInteger)chance;
	}

    public static bool CheckChance(int value)
    {
        int chance = UnityEngine.Random.Range(0, 99999);

        return value * 1000 > chance;
    }

    public static bool CheckChance(double value)
    {
        int chance = UnityEngine.Random.Range(0, 99999);

        return value * 1000 > chance;
    }

    /// <summary>
    /// Splits a query-style string on '&amp;' and takes the first segment containing key anywhere
    /// in its text, then strips "key=" from it. For example, "a=1&amp;b=2" with key "b" gives "2".
    /// No match returns an empty string.
    /// </summary>
    public static string GetDeeplinkDataValue(string data, string key)
    {
        string result = string.Empty;

        string[] totalString = data.Split('&');

        for (int i = 0; i < totalString.Length; ++i)
        {
            if (totalString[i].Contains(key))
            {
                result = totalString[i].Replace(key + "=", string.Empty);

                break;
            }
        }

        return result;
    }
}
