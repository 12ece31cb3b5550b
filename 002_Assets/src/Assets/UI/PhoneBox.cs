/*
 * A modal phone-number dialog, built through the singleton factory from the PhoneBox prefab. OK
 * sends the field's text to the account/PhoneInsert request. On success it shows a confirmation
 * only for the okinsert reply, then clears the field and closes. On error it clears the field and
 * leaves the dialog open.
 */
using UnityEngine;
using DalleRix;

public class PhoneBoxCreator : ICreateDelegator<PhoneBox> 
{
    public PhoneBox Create()
    {
        var go = Factory.Create("PhoneBox") ;
        
        return go.GetComponent<PhoneBox>() ;
    }
} ;

public class PhoneBox : SingletonWithCreate<PhoneBox,PhoneBoxCreator> {

    public GameObject textfield1 ;
    
    TextField tf1 ;
    
    UITextMesh tm1 ;
    
    
    string temp = string.Empty;
    // Use this for initialization
    void Start () {
        Vector3 pos = this.transform.position;
        
        // Forces a fixed z depth of 237 whatever the prefab's position was.
        pos.z = 237 ;
        this.transform.position = pos ;
        tm1 = textfield1.GetComponent<UITextMesh>() ;
        
        
        tf1 = textfield1.GetComponent<TextField>() ;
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
    void BtnNo_Pressed() {
        Dialog.Close(this.gameObject) ;
    }
    void BtnOk_Pressed()
    {
        string phonenum = tf1.text ;
                
       // Both callbacks clear the text field and its text mesh; only the success path closes the
       // dialog.
       Network.instance.Request<DalleRix.PhoneInsertResponse>( null, new ScriptBase.Req( "account/PhoneInsert", "phonenum", phonenum ) , delegate( PhoneInsertResponse res ) {
           
        
           if( res.retmsg == "okinsert" )
           {
            // Any other reply text closes the dialog with no message.
            MsgBox.ShowOk("@okinsert") ;
           }
            tf1.text = string.Empty ;
           tm1.text = string.Empty ;
            Dialog.Close(this.gameObject) ;

       }, err => {
            
            tf1.text = string.Empty ;
           tm1.text = string.Empty ;
        } ) ;
    }
    
    /// <summary>
    /// Opens the shared instance as a modal dialog.
    /// </summary>
    public static void Shows() {
       PhoneBox dlg = PhoneBox.instance ;
       Dialog.DoModal( PhoneBox.instance, false ) ;
    }
}
