/*
 * Provides one shared modal message box that shows text from the string table. MsgBoxCreator
 * builds the instance from the "MsgBox" factory entry when it is first needed. The static ShowOk,
 * ShowYesNo and ShowPopUp methods open it modally, set the text, pick which buttons are passed
 * true, store the callbacks and set the icon. The button handlers close the box first and then run
 * the stored callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MsgBoxCreator : ICreateDelegator<MsgBox> {
    public MsgBox Create() {
        var obj = Factory.Create("MsgBox");
        return obj.GetComponent<MsgBox>();
    }
}

public class MsgBox : SingletonWithCreate<MsgBox, MsgBoxCreator>
{
    private Link<Transform> okbtn = new Link<Transform>("BtnOk");
    private Link<Transform> yesbtn = new Link<Transform>("BtnYes");
    private Link<Transform> nobtn = new Link<Transform>("BtnNo");
    private Link<tk2dSprite> icon  = new Link<tk2dSprite>("Icon");

    /// <summary>
    /// Callbacks persist on the shared instance between uses. Each Show method resets the callbacks
    /// it doesn't take, so a new box doesn't fire an old OK action.
    /// </summary>
    private System.Action onOk;
    private System.Action onYes;
    private System.Action onNo;

    public string img1 = "alert_defalt";
    public string img2 = "alert_bad";
    public string img3 = "alert_badhard";
    public string img4 = "alert_nice";
    public string img5 = "alert_nocoin";
    public string img6 = "alert_nogamepoint";
    
    private static Dictionary<string, int> editorFlags;

    // Use this for initialization
    void Start () {
    	// Moves the box to z = -400 once when it starts.
    	Vector3 pos = transform.position;
    	pos.z = -400;
    	transform.position = pos;
	}

	// Update is called once per frame
	void Update () {	
	}

    /// <summary>
    /// Closing through this button runs the OK callback, the same as pressing OK.
    /// </summary>
    private void BtnClose_Pressed() {
        Dialog.Close(gameObject);
        if( null != onOk )
        {
            onOk ();
        }
    }
    
    private void BtnOk_Pressed() {
        Dialog.Close(gameObject);
        if( null != onOk )
        {
            onOk ();
        }
    }

    private void BtnYes_Pressed() {
        Dialog.Close(gameObject);     
        if( null != onYes )
        {
            onYes ();
        }
    }

    private void BtnNo_Pressed() {
        Dialog.Close(gameObject);   
        if( null != onNo )
        {
            onNo ();
        }
    }
    
	/// <summary>
	/// Restarts the attached audio from the beginning, opens the box modally, sets the raw text
	/// without a string table lookup, and clears the OK callback.
	/// </summary>
	public void Show(string text)
	{
        audio.Stop();
        audio.Play();
        Dialog.DoModal(gameObject);
		SetText(text);
		onOk = null;
	}

	public void SetText(string text)
	{
		// Expects a child "Text" with a UITextMesh. Commit applies the new text to the mesh.
		UITextMesh textMesh = transform.FindChild("Text").GetComponent<UITextMesh>();
		textMesh.text = text;
		textMesh.Commit();
	}

    /// <summary>
    /// The key is looked up in STable, and a null key gives null text. Only okbtn is passed true.
    /// The sound plays only when it is non-empty.
    /// </summary>
    public static void ShowOk(string key, System.Action onOk = null, string sound = null, string icontype = null)
    {
        string text = key == null ? null : STable.GetString(key);
        MsgBox dlg = MsgBox.instance;
        Dialog.DoModal(MsgBox.instance, false);
        dlg.SetText(text);
        dlg.Show(dlg.okbtn, true);
        dlg.Show(dlg.yesbtn, false);
        dlg.Show(dlg.nobtn, false);
        dlg.onOk = onOk;
        if (!string.IsNullOrEmpty(sound)) Sounds.instance.Play(sound);
        iconsetting (icontype);
    }
	
	/// <summary>
	/// Clears onOk because this box has no OK button. For example, closing through BtnClose after a
	/// yes/no question runs nothing.
	/// </summary>
	public static void ShowYesNo(string key, System.Action onYes, System.Action onNo = null, string sound = null, string icontype = null)
	{
		string text = key == null ? null : STable.GetString(key);
		MsgBox dlg = MsgBox.instance;
		Dialog.DoModal(MsgBox.instance, false);
		dlg.SetText(text);
		dlg.Show(dlg.okbtn, false);
		dlg.Show(dlg.yesbtn, true);
		dlg.Show(dlg.nobtn, true);
        	dlg.onYes = onYes;
        	dlg.onNo = onNo;
        	dlg.onOk = null;
        	if(!string.IsNullOrEmpty(sound)) Sounds.instance.Play(sound);
        	iconsetting (icontype);
    	}

    /// <summary>
    /// All three buttons are passed false and no callbacks are stored, so this box is meant to be
    /// closed by code through ClosePopUp.
    /// </summary>
    public static void ShowPopUp(string key, string sound = null, string icontype = null)
    {
        string text = key == null ? null : STable.GetString(key);
        MsgBox dlg = MsgBox.instance;
        Dialog.DoModal(MsgBox.instance, false);
        
        dlg.SetText(text);

        dlg.Show(dlg.okbtn, false);
        dlg.Show(dlg.yesbtn, false);
        dlg.Show(dlg.nobtn, false);
        dlg.onOk = null;

        if (!string.IsNullOrEmpty(sound)) Sounds.instance.Play(sound);
        iconsetting (icontype);
    }

    /// <summary>
    /// Returns true only when the box was active and has now been closed, and false when nothing
    /// was showing.
    /// </summary>
    public static bool ClosePopUp()
    {
        MsgBox dlg = MsgBox.instance;
        if(dlg.gameObject.activeSelf)
        {
            Dialog.Close(dlg.gameObject);
            return true;
        }
        return false;
    }


    /// <summary>
    /// A null or empty type resets the icon to img1. An unknown non-empty type leaves the previous
    /// icon in place. The key "badgard" selects img3.
    /// </summary>
    public static void iconsetting(string icontype)
    {
        MsgBox dlg = MsgBox.instance;
        if (!string.IsNullOrEmpty(icontype))
        {
            switch (icontype)
            {
                case "defalt":
                 dlg.Get(dlg.icon).spriteId = dlg.Get(dlg.icon).GetSpriteIdByName(dlg.img1);
                    break;
                case "bad":
                    dlg.Get(dlg.icon).spriteId = dlg.Get(dlg.icon).GetSpriteIdByName(dlg.img2);
                    break;
                case "badgard":
                     dlg.Get(dlg.icon).spriteId = dlg.Get(dlg.icon).GetSpriteIdByName(dlg.img3);
                    break;
                case "nice":
                     dlg.Get(dlg.icon).spriteId = dlg.Get(dlg.icon).GetSpriteIdByName(dlg.img4);
                    break;

                case "nocoin":
                    dlg.Get(dlg.icon).spriteId = dlg.Get(dlg.icon).GetSpriteIdByName(dlg.img5);
                     break;

                case "nogamepoint":
                    dlg.Get(dlg.icon).spriteId = dlg.Get(dlg.icon).GetSpriteIdByName(dlg.img6);
                     break;

            }
            
        }
        else
        {
            dlg.Get(dlg.icon).spriteId = dlg.Get(dlg.icon).GetSpriteIdByName(dlg.img1);
        }

    }
}
