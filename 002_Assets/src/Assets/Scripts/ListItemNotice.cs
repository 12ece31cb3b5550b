/*
 * Shows one board notice's title in a list row, and on press passes the stored item to the shared
 * notice content dialog and opens it modally.
 */
using UnityEngine;
using DalleRix;

public class ListItemNotice : ScriptBase
{
    BoardListItem item;
    UITextMesh title;

    void Awake()
    {
        title = transform.FindChild("Title").GetComponent<UITextMesh>();
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void SetMessage(BoardListItem item)
    {
        this.item = item;
        title.text = item.title;
        title.Commit();
    }

    void Notice_Pressed()
    {
        NoticeDlg noticedlg = Singleton<MainMenuGUI>.instance.noticedlg.GetComponent<NoticeDlg>();
        NoticeContentDlg noticecontentdlg_ = Singleton<MainMenuGUI>.instance.noticecontentdlg.GetComponent<NoticeContentDlg>();
        noticecontentdlg_.setContent(item);
        Dialog.DoModal(noticecontentdlg_);
    }
}
