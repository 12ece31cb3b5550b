/*
 * Shows the general game-service terms text on the China platform and the kakao-suffixed text on
 * all others, hiding the other one.
 */
using UnityEngine;

public class Terms1 : ScriptBase
{
	void Start ()
	{
		Link<Transform> TxtGameService = new Link<Transform>("TxtGameService");

		Link<Transform> TxtGameServicekakao = new Link<Transform>("TxtGameServicekakao");

		if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
		{
			Show(TxtGameService,true);
			
			Show(TxtGameServicekakao,false);
		}
		else
		{
			Show(TxtGameService,false);
			
			Show(TxtGameServicekakao,true);
		}
	}

	void Update ()
	{
	
	}
}
