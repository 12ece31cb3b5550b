/*
 * Shows the days, hours and minutes until the next weekly clear, and blinks the colon on even
 * seconds except on the CHINA platform.
 */
using System;
using DalleRix;
using UnityEngine;

public class ClearRankingTimer : ScriptBase
{
	private Link<Transform> colon = new Link<Transform>("Colon");

	private Link<Numbers> day = new Link<Numbers>("Day");

	private Link<Numbers> hour = new Link<Numbers>("Hour");

	private Link<Numbers> min = new Link<Numbers>("Min");

	private void Start()
	{
	}

	private void Update()
	{
		DateTime nextClear = UserInfo_Simple.weekBasis;
		// Steps the basis forward a week at a time until it is not before now. For example, a
		// basis 10 days in the past becomes 4 days ahead after two steps.
		while (DateTime.Compare(nextClear, DateTime.UtcNow) < 0)
		{
			nextClear = nextClear.AddDays(7.0);
		}
		TimeSpan remaining = nextClear - DateTime.UtcNow;
		Get<Numbers>(day).SetNumberImmediately(remaining.Days);
		Get<Numbers>(hour).SetNumberImmediately(remaining.Hours);
		Get<Numbers>(min).SetNumberImmediately(remaining.Minutes);
		if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
		{
			Show(colon, false);
		}
		else
		{
			Show(colon, remaining.Seconds % 2 == 0);
		}
	}
}
