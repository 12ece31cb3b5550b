/*
 * A modal coupon entry dialog, kept as a singleton created on first access to instance through
 * CouponBoxCreator; Shows opens it. Start caches the text components of the four fields, and the
 * small buttons move focus to a field. OK sends the first field's text to account/coupon. Success
 * updates GameManager's notices, web views and messages, shows a message chosen by retmsg and
 * closes the dialog. Failure shows a message chosen by the server's error text.
 */
using System.IO;
using System.Security;
using System.Xml.Serialization;
using UnityEngine;
using DalleRix;

public class CouponBoxCreator : ICreateDelegator<CouponBox>
{
    /// <summary>
    /// Builds the dialog from the CouponBox prefab. The result is null if the prefab carries no
    /// CouponBox component.
    /// </summary>
    public CouponBox Create()
    {
        GameObject obj = Factory.Create("CouponBox");
        return obj.GetComponent<CouponBox>();
    }
}

public class CouponBox : SingletonWithCreate<CouponBox, CouponBoxCreator>
{
    private string temp = string.Empty;

    public GameObject textfield1;
    public GameObject textfield2;
    public GameObject textfield3;
    public GameObject textfield4;

    private TextField tf1;
    private TextField tf2;
    private TextField tf3;
    private TextField tf4;

    private UITextMesh tm1;
    private UITextMesh tm2;
    private UITextMesh tm3;
    private UITextMesh tm4;

    void Start()
    {
        Vector3 pos = transform.position;
        pos.z = 237;
        transform.position = pos;

        tm1 = textfield1.GetComponent<UITextMesh>();
        tm2 = textfield2.GetComponent<UITextMesh>();
        tm3 = textfield3.GetComponent<UITextMesh>();
        tm4 = textfield4.GetComponent<UITextMesh>();

        tf1 = textfield1.GetComponent<TextField>();
        tf2 = textfield2.GetComponent<TextField>();
        tf3 = textfield3.GetComponent<TextField>();
        tf4 = textfield4.GetComponent<TextField>();
    }

    void Update()
    {
    }

    void BtnClose_Pressed()
    {
        Dialog.Close(gameObject);
    }

    void btn_text_01_Pressed()
    {
        tf1.SetFocused();
    }

    void btn_text_02_Pressed()
    {
        tf2.SetFocused();
    }

    void btn_text_03_Pressed()
    {
        tf3.SetFocused();
    }

    void btn_text_04_Pressed()
    {
        tf4.SetFocused();
    }

    void BtnNo_Pressed()
    {
        Dialog.Close(gameObject);
    }

    void BtnOk_Pressed()
    {
        string tf_01 = tf1.text;

        // Only the first field is checked and sent. Text shorter than 16 characters is rejected
        // here without a request; longer text passes on to the server.
        if (tf_01.Length < 16)
        {
            MsgBox.ShowOk("@couponlength");
            return;
        }

        SingletonWithCreate<Network>.instance.Request<CouponResponse>(null, new Req("account/coupon",
            "userid", SingletonWithCreate<GameManager>.instance.myInfo.userid,
            "coupon1", tf_01), (CouponResponse res) =>
        {
            SingletonWithCreate<GameManager>.instance.Notices = res.notices;
            SingletonWithCreate<GameManager>.instance.WebViews = res.webviews;
            SingletonWithCreate<GameManager>.instance.messages = res.messageList;

            SingletonWithCreate<GameManager>.instance.NotifyMyInfoChanged();

            // A retmsg other than these three shows no message, but the dialog still closes.
            if (res.retmsg == "ok")
                MsgBox.ShowOk("@couponok");
            else if (res.retmsg == "okzzim")
                MsgBox.ShowOk("@couponokzzim");
            else if (res.retmsg == "okgeneral")
                MsgBox.ShowOk("@coupongeneralok");

            Dialog.Close(this.gameObject);

            tm1.text = string.Empty;

        }, (ScriptBase.Err err) =>
        {
            string Message = string.Empty;

            // Any other error text, including values not listed here, shows the length message.
            if (err.res == "ERROR ALREADYCOUPON")
                MsgBox.ShowOk("@duplicatecoupon");
            else if (err.res == "ERROR TYPEAGAIN")
                MsgBox.ShowOk("@typeagain");
            else if (err.res == "ERROR WRONG")
                MsgBox.ShowOk("@wrongcoupon");
            else
                MsgBox.ShowOk("@couponlength");

        });
    }

    /// <summary>
    /// Reading instance creates the dialog if needed, before it opens modally.
    /// </summary>
    public static void Shows()
    {
        CouponBox dlg = CouponBox.instance;
        Dialog.DoModal(CouponBox.instance);
    }
}
