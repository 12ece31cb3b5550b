/*
 * Shows either a full-life label or a countdown to the next life recharge, redrawn each frame from
 * the user's last recharge time.
 */
using System;
using UnityEngine;
using DalleRix;

public class TimePanel : ScriptBase
{
	Link<Transform> full = new Link<Transform>("FullText");
	Link<Transform> charging = new Link<Transform>("ChargingText");
	Link<Transform> time = new Link<Transform>("Time");
	Link<Numbers> min = new Link<Numbers>("Time/Min");
	Link<Numbers> sec = new Link<Numbers>("Time/Sec");
	Link<Transform> colon = new Link<Transform>("Time/Colon");

	void Start ()
	{
	
	}
	
	void Update ()
	{
		UserInfo user = GameManager.instance.myInfo;
		// lifetime holds a DateTime in binary form, and the next life arrives LifeRespawnDelay
		// minutes after it.
		DateTime time_next = DateTime.FromBinary(user.lifetime).AddMinutes(UserInfo.LifeRespawnDelay);
		if (DateTime.Compare(time_next, DateTime.UtcNow) >= 0 && user.GetLife() < user.maxlife)
		{
			Show(full,false);
			
			Show(charging,true);
			
			Show(time,true);
			
			TimeSpan span = time_next - DateTime.UtcNow;
			
			// Minutes and Seconds are span components, so 4 min 37 s shows 4 and 37; the colon
			// blinks by showing only on even seconds.
			this.Get(min).SetNumberImmediately(span.Minutes);
			
			this.Get(sec).SetNumberImmediately(span.Seconds);

			this.Show(colon,span.Seconds % 2 == 0);
		}
		else
		{
			Show(full,true);
			
			Show(charging,false);
			
			Show(time,false);
		}
	}
}
