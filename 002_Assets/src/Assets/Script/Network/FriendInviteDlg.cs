/*
 * Invite dialog offering an SMS invite, a Kakao link, a WeChat share and adding a friend by
 * nickname. Start sets the layout once from the local language. Chinese shows phone, WeChat and
 * friend add, hides the Kakao button and the first two icons and texts, and restacks the remaining
 * buttons at fixed positions. Korean shows only phone and Kakao. Any other language keeps the
 * prefab layout as it is.
 */
using UnityEngine;

public class FriendInviteDlg : ScriptBase
{
    /// <summary>
    /// Links hold child paths relative to this dialog and are resolved through Show and Get.
    /// </summary>
    Link<Transform> btnphone = new Link<Transform>("Btns/Phone");
    Link<Transform> btnkakao = new Link<Transform>("Btns/Kakao");
    Link<Transform> wechate = new Link<Transform>("Btns/WeChate");

	Link<Transform> friendadd = new Link<Transform>("Btns/FriendAdd");

    Link<Transform> icon_01 = new Link<Transform>("Img/Icon_01");
    Link<Transform> icon_02 = new Link<Transform>("Img/Icon_02");
    Link<Transform> icon_03 = new Link<Transform>("Img/Icon_03");

    Link<Transform> text_02 = new Link<Transform>("Img/Text_02");
    Link<Transform> text_03 = new Link<Transform>("Img/Text_03");

    // Use this for initialization
    void Start()
    {
        if (LocalSettings.localLanguage == LocalSettings.LOCAL.CH)
        {
            Show<Transform>(btnphone, true);
            Show<Transform>(btnkakao, false);
            Show<Transform>(wechate, true);
			Show<Transform>(friendadd, true);
            
             

            Show<Transform>(icon_01, false);
            Show<Transform>(icon_02, false);
            Show<Transform>(text_02, false); 

            // These are world positions; the three buttons are stacked 150 units apart, top to
            // bottom.
            Get<Transform>(btnphone).transform.position = new Vector3(488.3822f, 550f, -50f);
            Get<Transform>(wechate).transform.position = new Vector3(488.3822f, 400f, -50f);
			Get<Transform>(friendadd).transform.position = new Vector3(488.3822f, 250f, -50f);
            
            Get<Transform>(icon_03).transform.position = new Vector3(280f, 670f, -50f);
            Get<Transform>(text_03).transform.position = new Vector3(350f, 670f, -50f); 
        }
        else if (LocalSettings.localLanguage == LocalSettings.LOCAL.KR)
        {
            Show<Transform>(btnphone, true);
            Show<Transform>(btnkakao, true);
            Show<Transform>(wechate, false);
			Show<Transform>(friendadd, false);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    void Facebook_Pressed()
    {
    }
    void Phone_Pressed()
    {
        // The SMS body comes from the string table, so it follows the current language.
        SingletonWithCreate<Device, SingletonCreatorDontDestroy<Device>>.instance.SendSMS(STable.GetString("@smsmsg"));
    }

    void Kakao_Pressed()
    {
        SingletonWithCreate<Device, SingletonCreatorDontDestroy<Device>>.instance.SendKakaoLink(STable.GetString("@kakaomsg"), STable.GetString("@appname"));
    }

    void WeChate_Pressed()
    {
        // WeChat sharing runs only while GameManager's WeChat setting is on; otherwise a notice is
        // shown instead.
        if (GameManager.instance.WeChatOpenSetting == true)
        {
            SingletonWithCreate<Device, SingletonCreatorDontDestroy<Device>>.instance.SendWeChatLinkWithImg();
        }
        else
        {
            MsgBox.ShowOk("@notyetwechat", null, "badgard");
        }
    }

    void FriendAdd_Pressed()
    {
        // Opens the add-friend box as a modal dialog over this one.
        FriendAddBox.Show();
    }

    void BtnClose_Pressed()
    {
        Dialog.Close(gameObject);
    }

}
