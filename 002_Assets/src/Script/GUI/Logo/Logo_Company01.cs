/*
 * Shows or hides parts of the startup logo depending on the current platform, then runs a timed
 * coroutine for the rest of the sequence. After 1.5 s the coroutine hides the lorlevia object and
 * plays the animations on either the Chinese-language pair (miming_ch, hat_ch) or the default pair
 * (miming, hat). It also plays the Txt_Logo clip at that point, and plays the Eff_Hat clip 2.2 s
 * later. Start also resets GameManager.weekranktemp to 0.
 */
using UnityEngine;
using System.Collections;

public class Logo_Company01 : ScriptBase {
	public GameObject lorlevia;
	
	public GameObject Logo;
	
	public GameObject miming;
	public GameObject hat;
	
	public GameObject miming_ch;
	public GameObject hat_ch;

	public AudioClip Txt_Logo;
	public AudioClip Eff_Hat;
	
	private Link<Transform> logoOMG = new Link<Transform>("LorleVia/OMG"); 
	private Link<Transform> logoKAKAO = new Link<Transform>("LorleVia/KAKAO"); 
	private Link<Transform> kakaologoicon = new Link<Transform>("LocalSetting/LogoLetter/Mimig/kakao");
	private Link<Transform> All = new Link<Transform>("Logo/LocalSetting/All");
   	private Link<Transform> logoIfan = new Link<Transform>("LorleVia/OMG/Ifan"); 
	private Link<Transform> All_ch = new Link<Transform>("Logo/LocalSetting/All_ch");
   	private Link<Transform> nineyou = new Link<Transform>("LorleVia/OMG/9you"); 

	// Use this for initialization
	void Start () 
	{
		
		
		// Each branch sets the visibility of the linked parts. A platform matching none of the
		// three leaves every part as authored, and logoIfan is touched only in the China branch.
		if(PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.DALNOTIA)
        {
            Show(logoOMG,true); 
		    Show(logoKAKAO,false); 
		    Show(kakaologoicon,false);
		    Show(All,true); 
          	Show(nineyou,false); 
		}
		else if(PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
		{
			Show(logoOMG,true); 
          Show(logoIfan,false); 
		    Show(logoKAKAO,false); 
			  Show(kakaologoicon,false);
			  Show(All,false); 
          Show(nineyou,true); 
		}
		else if(PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO)
		{
			Show(logoOMG,false); 
		    Show(logoKAKAO,true); 
		    Show(kakaologoicon,true);
		    Show(All,false);	
          	Show(nineyou,false); 
		}


        StartCoroutine( WaitLogoCompany01() ); 
		
		SingletonWithCreate<GameManager>.instance.weekranktemp = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	IEnumerator WaitLogoCompany01()
	{
		// Timeline from Start: parts hide and animations begin at 1.5 s, and the second clip plays
		// at 3.7 s (1.5 + 2.2).
		yield return new WaitForSeconds(1.5f);

		lorlevia.SetActive(false);
		if(LocalSettings.localLanguage == LocalSettings.LOCAL.CH)
		{
			miming_ch.animation.Play();
			hat_ch.animation.Play();	
		}
		else
		{
			miming.animation.Play();
			hat.animation.Play();	
		}

		// PlayOneShot scales the clip by the global listener volume.
		audio.PlayOneShot(Txt_Logo,AudioListener.volume);
		
		yield return new WaitForSeconds(2.2f);

		audio.PlayOneShot(Eff_Hat,AudioListener.volume);
	}
}
