/*
 * Shows the privacy text on the China platform and the kakao-suffixed privacy text on every other
 * platform, hiding the other.
 */
using UnityEngine;

public class Terms2 : ScriptBase
{
	void Start ()
	{
		Link<Transform> TxtPrivate = new Link<Transform>("TxtPrivate");
		
		Link<Transform> TxtPrivatekakao = new Link<Transform>("TxtPrivatekakao");

		if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
		{
			Show(TxtPrivate,true);
			
			Show(TxtPrivatekakao,false);
		}
		else
		{
			Show(TxtPrivate,false);
			
			Show(TxtPrivatekakao,true);
		}
	}

	void Update ()
	{
	
	}
}
