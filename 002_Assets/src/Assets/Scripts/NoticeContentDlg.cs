/*
 * Shows the full text of one notice. setContent stores the item. When the dialog starts,
 * OnMyInfoChanged clears the listbox and ShowContent sets the title, adds a row with the body
 * text, and adds blank rows after it based on the text's height.
 */
using UnityEngine;

public class NoticeContentDlg : ScriptBase
{
    private DalleRix.BoardListItem item;

    public GameObject listitemPrefab;

    private Link< UITextMesh> contnettitle = new Link< UITextMesh >("ContnetTitle");

    private Listbox listbox;

    public GameObject noticeDlg;
    
    void Awake() {
        listbox = transform.GetComponentInChildren<Listbox>();
    }

    void Start()
    {
        OnDialogShow();
    }

    void enabled()
    {
        OnMyInfoChanged();
    }

    private void OnDialogShow()
    {
        OnMyInfoChanged();
    }
    
    public void OnMyInfoChanged()
    {
        listbox.Clear();
        // Uses the item stored by setContent, so setContent must be called before Start runs.
        ShowContent(item);
        
        listbox.Commit();
    }


    // Update is called once per frame
    void Update () {
	
	}

 	private void BtnClose_Pressed()
 	{
        // Opens the notice list dialog modally. This dialog is not closed here.
        Dialog.DoModal(noticeDlg);
 	}

    public void setContent( DalleRix.BoardListItem msg)
    {
        item = msg;
    }

    public void ShowContent( DalleRix.BoardListItem item)
    {
        this.Get(contnettitle).text = item.title;
        this.Get(contnettitle).Commit();
        GameObject obj = Instantiate(listitemPrefab) as GameObject;
        var listitem = obj.GetComponent<ListItem_Content>();
        listitem.contentSet(item.content);
        listbox.AddItem(obj);
        UITextMesh txtMsg = obj.GetComponentInChildren<UITextMesh>();
        if (null != txtMsg)
        {
            // The measured text height is rounded to the nearest whole number by adding 0.5 and
            // truncating. For example, 3.4 gives 3 blank rows and 3.6 gives 4. No blank rows are
            // added when the prefab has no UITextMesh child.
            Vector2 textDim = txtMsg.GetMeshDimensionsForString(item.content);
            int iCount = (int)(textDim.y + 0.5f);

            for (int i = 0 ; i < iCount; i++)
            {
                GameObject objEmpty = Instantiate(listitemPrefab) as GameObject;
                var listitem02 = objEmpty.GetComponent<ListItem_Content>();
                listitem02.contentSet(string.Empty);
                listbox.AddItem(objEmpty);
            }
        }
    }
}
