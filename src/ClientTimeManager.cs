using SPASProtocol;
using SPASUnity;
using PelbeLor.Library;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton that keeps a server-clock offset and the game's time scale. Game-speed passives move
/// two parts, a fixed part clamped to 1..3 and an added part clamped to 0..3. Time.timeScale is
/// their sum unless ForceTimeScaleSetting overrides it. CheckServerTime fetches the server time and
/// stores the difference, and UtcTime and the reset-time properties build on that offset. Each
/// time-scale update also retunes the target frame rate and raises TimeScaleChanged with the fixed
/// part only.
/// </summary>
public class ClientTimeManager : TMonoSingleton<ClientTimeManager>, IPassiveTarget
{
	List<Passive> m_appliedPassives = new List<Passive>();

	public DateTime beforeUtcTime;

	public enum ServerCheckResultType
	{
		Clean,
		Network,
		TimeDifference,
	}

	bool m_serverChecked;
	TimeSpan m_serverTimeDifference;

	float m_timeScale_Fix;
	float m_timeScale_Add;

	float m_forceTimeScale;
	bool m_isForceTimeScaleSetting;

	public static event Action<float> TimeScaleChanged;

	#region IPassiveTarget implements

	public bool ToTarget(Passive passive)
	{
		m_appliedPassives.Add(passive);

		if (passive.targetType == PassiveTargetType.kGameSpeed_Fix)
		{
			// The option is a percentage; for example, 50 adds 0.5 before the 1..3 clamp.
			m_timeScale_Fix = Mathf.Clamp(m_timeScale_Fix + ((float)passive.option * 0.01f), 1f, 3f);
		}
		else if (passive.targetType == PassiveTargetType.kGameSpeed_Add)
		{
			m_timeScale_Add = Mathf.Clamp(m_timeScale_Add + ((float)passive.option * 0.01f), 0f, 3f);
		}

        updateTimeScale();

        return true;
	}

	public bool EndPassive(Passive passive)
	{
		// Removes one matching entry; the clamped subtraction below is applied whether or not it
		// was in the list.
		m_appliedPassives.Remove(passive);

		if (passive.targetType == PassiveTargetType.kGameSpeed_Fix)
		{
			m_timeScale_Fix = Mathf.Clamp(m_timeScale_Fix - ((float)passive.option * 0.01f), 1f, 3f);
		}
		else if (passive.targetType == PassiveTargetType.kGameSpeed_Add)
		{
			m_timeScale_Add = Mathf.Clamp(m_timeScale_Add - ((float)passive.option * 0.01f), 0f, 3f);
		}

		updateTimeScale();

		return true;
	}

	public bool IsPassiveApplied()
	{
		return m_appliedPassives.Count > 0;
	}

	public bool IsApplied(Passive passive)
	{
		return m_appliedPassives.Contains(passive);
	}

	#endregion

	public override void Initialize()
	{
		// Only the checked flag is cleared; the stored offset stays, so UtcTime keeps using the
		// last known difference.
		m_serverChecked = false;

		SetDefaultTimeScale();
	}

	public void SetDefaultTimeScale()
	{
		m_timeScale_Fix = 1f;
		m_timeScale_Add = 0f;
		updateTimeScale();
	}

	public override void Destroy()
	{
	}

	//! 유틸 프로퍼티
	//! 서버 동기화된 로컬 타임산출.
	public DateTime UtcTime
	{
		get
		{
			// Shifts the device's UTC by the server offset, which is zero until a check succeeds.
			return DateTime.UtcNow.AddSeconds(m_serverTimeDifference.TotalSeconds);
		}
	}

	public DateTime TodayResetTime
	{
		get
		{
			return TimeUtility.CalculateLastHourResetTime(UtcTime, 0, 0);
		}
	}

	public DateTime CurrentMonthResetTime
	{
		get
		{
			// Read once so both adjustments use the same instant.
			var utcTime = UtcTime;
			// Midnight of the first of the month.
			return utcTime.AddSeconds(-utcTime.TimeOfDay.TotalSeconds).AddDays(-(utcTime.Day - 1));
		}
	}

	public DateTime BeforeWeeklyRankingResetTime
	{
		get
		{
			// The weekday for the weekly reset comes from global game data.
			int resetDay = (int)TMonoSingleton<LogicDataManager>.Instance.GlobalValueDataStorage.GlobalValueData.reset_day_rank_stage;
			DateTime utcTime = UtcTime;
			return TimeUtility.CalculateLastWeeklyResetTime(utcTime, resetDay, 0, 0);
		}
	}

	//! 일일퀘스트 초기화 시간차이.
	public int ResetTimeUTCParallaxHours
	{
		get
		{
			var todayResetTime = this.TodayResetTime;
			// Shifts today's reset time by the local UTC offset in hours plus 10 and returns only
			// the hour component.
			return todayResetTime.AddHours((DateTime.Now - DateTime.UtcNow).TotalHours + 10).Hour;
		}
	}

	//! 로컬 시간이 UTC와 몇초 차이나는지에 대한 정보를 반환.
	public double UTCParallaxSeconds
	{
		get
		{
			return (DateTime.Now - DateTime.UtcNow).TotalSeconds;
		}
	}

    public DayOfWeek GetCurrentDayOfWeek()
    {
		return TodayResetTime.DayOfWeek;
    }

	public DateTime GetBeforeRankingResetTime(ContentsType type)
    {
		// These two content types rank daily, and every other type uses the weekly reset.
		if (type == ContentsType.kMonsterAttack || type == ContentsType.kPetWar)
			return TodayResetTime;

		return BeforeWeeklyRankingResetTime;
    }

	public float TimeScale
	{
		get
		{
			if (m_isForceTimeScaleSetting)
				return m_forceTimeScale;
			// A forced value wins over the passive-driven sum while forcing is on.
			return m_timeScale_Fix + m_timeScale_Add;			
		}
	}

	void updateTimeScale()
	{
		Time.timeScale = TimeScale;
        UpdateFrameTarget();

        // Listeners receive the fixed part, not the sum or any forced value.
        if (null != TimeScaleChanged)
			TimeScaleChanged(m_timeScale_Fix);
	}

	//방치시간 보상시 속도를 올려주기 위해 사용
	public void ForceTimeScaleSetting(bool enable, float timescale)
	{
		if (enable)
		{
			// Forced scales are clamped to 1..6, wider than the passive range.
			Time.timeScale = Mathf.Clamp(timescale, 1, 6);
            UpdateFrameTarget();
            m_forceTimeScale = Mathf.Clamp(timescale, 1, 6);
		}
		else
		{
			// Turning forcing off restores the passive sum directly, without raising
			// TimeScaleChanged.
			Time.timeScale = m_timeScale_Fix + m_timeScale_Add;
            UpdateFrameTarget();
            m_forceTimeScale = 0;
		}
		m_isForceTimeScaleSetting = enable;
	}

	public void UpdateBeforeUtcTime()
	{
		beforeUtcTime = UtcTime;		
	}

	public IEnumerator CheckServerTime(Action<ServerCheckResultType> result)
	{
		// The indicator stays up until a response or error arrives.
		UIIndicator.Display(true, true);

		if (SPASUnityManager.Instance.IsEnableService())
		{
			var receiveServerResponse = false;
			var serverCheckResultType = ServerCheckResultType.Clean;

			SPASUnityManager.Instance.ServerTime(
			serverTime =>
			{
				// Offset = server time − device UTC, added to DateTime.UtcNow by UtcTime.
				var serverTimeDifference = serverTime - DateTime.UtcNow;

				// 이미 체크 된 서버타임과 차이가 큰경우.
				if (m_serverChecked && Math.Abs(m_serverTimeDifference.TotalSeconds - serverTimeDifference.TotalSeconds) > 50)
				{
					// Differs by more than 50 seconds from an earlier check; the new offset is
					// still stored below.
					serverCheckResultType = ServerCheckResultType.TimeDifference;
				}

				m_serverTimeDifference = serverTimeDifference;
				m_serverChecked = true;

				result(serverCheckResultType);
				receiveServerResponse = true;
			},
			error =>
			{
				// On error the previous offset and checked flag stay as they were.
				result(ServerCheckResultType.Network);
				receiveServerResponse = true;
			});

			// 응답이 올때까지 기다리기.
			while (!receiveServerResponse)
			{
				yield return null;
			}

			UIIndicator.Display(false, true);
		}
		else
		{
			//! 서버 서비스가 시작되지 않았으면 시작 후 다시 확인
			SPASUnityManager.Instance.StartService();

			yield return new WaitForSeconds(1f);

			UIIndicator.Display(false, true);

			// The result comes from the new coroutine; this one ends right after starting it, and
			// the cycle repeats until the service is enabled.
			StartCoroutine(CheckServerTime(result));
		}
	}

    public void UpdateFrameTarget()
    {
        // At a time scale of 3 or more the target drops to 30 fps; otherwise ApplicationMain's
        // rate is used.
        Application.targetFrameRate = (Time.timeScale >= 3) ? 30 : ApplicationMain.TargetFrameRate;
    }
}
