/*
 * Shows a user's photo in one of two ways. On the China platform, pictureurl holds a number that
 * picks a sprite on the child Photo_ch. Otherwise a URL is used, built from kakaoid on Kakao: an
 * empty URL goes to SetTexture(Texture2D) with null, which disables the renderer, and any other
 * URL goes to PhotoManager.
 */
using UnityEngine;
using DalleRix;

public class Photo : ScriptBase
{
	Link<tk2dSprite> photo_ch = new Link<tk2dSprite>("Photo_ch");

	public void SetUser(UserInfo_Simple user)
	{
		if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
		{
			SetTexture_china(user.pictureurl);
		}
		else if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.KAKAO)
		{
			SetTexture(GameManager.instance.GetImageUrlByKakaoid(user.kakaoid));
		}
		else
		{
			SetTexture(user.pictureurl);
		}
	}

	public void SetTexture(string url)
	{
		if (string.IsNullOrEmpty(url))
		{
			SetTexture((Texture2D)null);
			return;
		}
		DoSetTexture(url);
	}

	public void DoSetTexture(string url)
	{
		PhotoManager.instance.Set(this, url);
	}

	public void SetTexture(Texture2D tex)
	{
		Renderer photoRenderer = GetComponent<Renderer>();
		photoRenderer.material.mainTexture = tex;
		photoRenderer.enabled = tex != null;
	}

	public void SetTexture_china(string pictureurl)
	{
		int num;
		int.TryParse(pictureurl, out num);
		// Numbers 1 to 15 map to a 5 by 3 grid: 7 gives (6/3)+1 = 3 and (6%3)+1 = 1, so
		// Photo_China_03_01; unparsable text leaves num at 0, which gives Blank.
		string spriteName = (num >= 1 && num <= 15)
			? string.Format("Photo_China_{0:00}_{1:00}", (num - 1) / 3 + 1, (num - 1) % 3 + 1)
			: "Blank";

		tk2dSprite sprite = Get(photo_ch);
		sprite.spriteId = sprite.GetSpriteIdByName(spriteName);
		Show(photo_ch, true);
		GetComponent<Renderer>().enabled = false;
	}
}
