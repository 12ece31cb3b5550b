/*
 * Dialog for the player's current family. It fills the header through FamilyInfoUI and lists the
 * members sorted by friend score from highest to lowest, ranked from 0. Withdrawing posts a leave
 * request; on success it clears GameManager.familyInfo, notifies listeners and switches to
 * FamilyNoDlg. GameManager.familyInfo must be set whenever this dialog is shown.
 */
using UnityEngine;
using System.Collections;

public class FamilyYesDlg : ScriptBase
{
    public GameObject itemPrefab;
    Listbox listbox;

    FamilyInfoUI ui = new FamilyInfoUI();

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDialogShow()
    {
        GetChilds();

        ui.Set(GameManager.instance.familyInfo);
        this.Clear();
        // Comparing rhs to lhs sorts in descending order: scores 10, 30, 20 become ranks 0, 1 and
        // 2 for 30, 20 and 10. The shared members list is reordered in place.
        GameManager.instance.familyInfo.members.Sort((lhs, rhs) =>
            rhs.GetScore (DalleRix.ListType.friend).CompareTo(
            lhs.GetScore (DalleRix.ListType.friend)));
        int rank = 0;
        foreach (var userInfo in GameManager.instance.familyInfo.members)
        {
            AddMember(userInfo, rank++);
        }
    }

    void GetChilds()
    {
        listbox = UnityHelperStatic.GetChildComponent<Listbox>(this);
        // The header widgets live under the "FamilyInfo" child and are bound through the shared
        // helper.
        ui.Init(this.Get("FamilyInfo"));
    }

    void BtnClose_Pressed()
    {
        Dialog.Close(this.gameObject);
    }

    void Clear()
    {
        listbox.Clear();
    }

    void AddMember(DalleRix.UserInfo info, int rank)
    {
        var o = Instantiate(itemPrefab) as GameObject;
        var li = o.GetComponent<FamilyMemberListItem>();
        li.Set(info, rank);

        listbox.AddItem(o);
    }

    void FamilyWithdraw_Pressed()
    {
        StartCoroutine(DoLeave());
    }

    IEnumerator DoLeave()
    {
        if (Network.instance != null)
        {
            var w = Network.instance.Post("mp/family/leave",
                "familyId", GameManager.instance.familyInfo.familyId);
            yield return w;

            // A transport error or a "FAILED" reply leaves the family data unchanged and this
            // dialog open.
            if (!string.IsNullOrEmpty(w.error) || w.text == "FAILED")
                yield break;

            GameManager.instance.familyInfo = null;
            GameManager.instance.NotifyMyInfoChanged();

            var dlg = UnityHelperStatic.GetDialog<FamilyNoDlg>();
            Dialog.DoModal(dlg);
        }

    }
}
