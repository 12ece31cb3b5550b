/*
 * A modal dialog with four text fields, built through the singleton factory from the PhotoUrlBox
 * prefab. Each btn_text_0N handler focuses its matching field, but OK sends only the first field's
 * text as photourl to account/photosettingsmark. On success it stores that text as the player's
 * picture url and refreshes the main menu list when the local language is Chinese. It then
 * confirms on okinsert, closes and clears the first field. On error it clears the first field and
 * stays open.
 */
using UnityEngine;
using DalleRix;

public class PhotoUrlBoxCreator : ICreateDelegator<PhotoUrlBox> 
{
    public PhotoUrlBox Create()
    {
        var go = Factory.Create("PhotoUrlBox") ;
        
        return go.GetComponent<PhotoUrlBox>() ;
    }
} ;

public class PhotoUrlBox : SingletonWithCreate<PhotoUrlBox,PhotoUrlBoxCreator> {

    public GameObject textfield1 ;
    public GameObject textfield2 ;
    public GameObject textfield3 ;
    public GameObject textfield4 ;
    TextField tf1 ;
    TextField tf2 ;
    TextField tf3 ;
    TextField tf4 ;
    
    UITextMesh tm1 ;
    UITextMesh tm2 ;
    UITextMesh tm3 ;
    UITextMesh tm4 ;
    
    string temp = string.Empty;
    // Use this for initialization
    void Start () {
        Vector3 pos = this.transform.position;
        
        // Forces a fixed z depth of 237, as PhoneBox does.
        pos.z = 237 ;
        this.transform.position = pos ;
        // Each text field object carries both a UITextMesh and a TextField, and both are cached in
        // matching pairs.
        tm1 = textfield1.GetComponent<UITextMesh>() ;
        tm2 = textfield2.GetComponent<UITextMesh>() ;
        tm3 = textfield3.GetComponent<UITextMesh>() ;
        tm4 = textfield4.GetComponent<UITextMesh>() ;
        
        tf1 = textfield1.GetComponent<TextField>() ;
        tf2 = textfield2.GetComponent<TextField>() ;
        tf3 = textfield3.GetComponent<TextField>() ;
        tf4 = textfield4.GetComponent<TextField>() ;
    }
    
    // Update is called once per frame
    void Update () {
    }
    
    void BtnClose_Pressed() {
        Dialog.Close(this.gameObject) ;
    }
    
    
    
    void btn_text_01_Pressed(){
        tf1.SetFocused() ;
    }
    
    void btn_text_02_Pressed(){
        tf2.SetFocused() ;
    }
    void btn_text_03_Pressed(){
        tf3.SetFocused() ;
    }
    
    void btn_text_04_Pressed(){
        tf4.SetFocused() ;
    }
    
    
    
    void BtnNo_Pressed() {
        Dialog.Close(this.gameObject) ;
    }
    
    
    void BtnOk_Pressed()
    {
        // Only the first field is read; the other three are never sent.
        string photourl = tf1.text ;
      
       Network.instance.Request<DalleRix.PhotoUrlResponse>( null, new ScriptBase.Req("account/photosettingsmark", "photourl", photourl) , delegate( PhotoUrlResponse res ) {
           
            // Stores the text the player typed, not a value from the reply.
            GameManager.instance.myInfo.pictureurl = photourl ;
            
            // This check uses the local language setting, whereas PhotoSettingDlg checks the
            // platform.
            if (LocalSettings.localLanguage == LocalSettings.LOCAL.CH) {
                GameObject mainMenuObject = GameObject.Find("MainMenu") ;
                MainMenuGUI mainMenuScript = mainMenuObject.GetComponent<MainMenuGUI>() ;
                mainMenuScript.listDlg_ch.OnMyInfoChanged() ;
               
           }
       
           // The dialog closes after any successful reply; only okinsert adds a confirmation.
           if( res.retmsg == "okinsert" )
           {
            MsgBox.ShowOk("@okinsert") ;
           }
           
           Dialog.Close(this.gameObject) ;
           // Clearing runs after Close has been called, on this same object's cached components.
           tf1.text = string.Empty ;
           tm1.text = string.Empty ;
           

       }, err => {
           
            // On error only the first field is cleared, and the dialog stays open.
            tf1.text = string.Empty ;
           tm1.text = string.Empty ;
            

        } ) ;
    }
    
    /// <summary>
    /// Opens the shared instance as a modal dialog.
    /// </summary>
    public static void Shows() {
       PhotoUrlBox dlg = PhotoUrlBox.instance ;
       Dialog.DoModal( PhotoUrlBox.instance, false ) ;
    }
}
