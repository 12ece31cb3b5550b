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
		DateTime now = UserInfo_Simple.weekBasis;
		while (DateTime.Compare(now, DateTime.UtcNow) < 0)
		{
			now = now.AddDays(7.0);
		}
		TimeSpan timeSpan = now - DateTime.UtcNow;
		Get<Numbers>(day).SetNumberImmediately(timeSpan.Days);
		Get<Numbers>(hour).SetNumberImmediately(timeSpan.Hours);
		Get<Numbers>(min).SetNumberImmediately(timeSpan.Minutes);
		if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
		{
			Show(colon, false);
		}
		else
		{
			Show(colon, timeSpan.Seconds % 2 == 0);
		}
	}
}
