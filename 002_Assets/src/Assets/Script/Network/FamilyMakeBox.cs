/*
 * Dialog for creating a family. The player types a name, picks one of three marks and pays a fixed
 * coin price. The coins are deducted locally before the request and added back if the server
 * answers "FAILED". On success the new family becomes the player's current family, is appended to
 * GameManager's familyList, and FamilyYesDlg opens. Each time the dialog is shown, mark 1 is
 * selected again.
 */
using UnityEngine;
using System.Collections;

public class FamilyMakeBox : MonoBehaviour
{
    /// <summary>
    /// Coin cost of creating a family, taken from myInfo.coin.
    /// </summary>
    const int price = 50000;

    TextField textField;
    UITextMesh txt_familyname;
    /// <summary>
    /// One-based mark number (1 to 3), sent as "markid" in the create request.
    /// </summary>
    int markid = 1;

    /// <summary>
    /// Highlight objects for the three marks; index is markid minus 1.
    /// </summary>
    GameObject[] selected = new GameObject[3];

    // Use this for initialization
    void Start()
    {
        GetChilds();
    }

    void OnDialogShow()
    {
        GetChilds();
        SelectMark(1);
    }

    void GetChilds()
    {
        textField = UnityHelperStatic.GetChildComponent<TextField>(this);
        selected[0] = UnityHelperStatic.GetChild(this, "Mark1/Selected");
        selected[1] = UnityHelperStatic.GetChild(this, "Mark2/Selected");
        selected[2] = UnityHelperStatic.GetChild(this, "Mark3/Selected");
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Closing leads back to the family search dialog rather than simply dismissing this box.
    /// </summary>
    void BtnClose_Pressed()
    {
        var dlg = UnityHelperStatic.GetDialog<FamilyNoDlg>();
        Dialog.DoModal(dlg);
    }

    void Mark1_Pressed()
    {
        SelectMark(1);
    }

    void Mark2_Pressed()
    {
        SelectMark(2);
    }

    void Mark3_Pressed()
    {
        SelectMark(3);
    }

    void BtnMake_Pressed()
    {
        var userInfo = GameManager.instance.myInfo;

        // The name is trimmed, so a name of only spaces is rejected; DoMake trims the field again
        // when it builds the request.
        var familyname = textField.text.Trim();
        if (string.IsNullOrEmpty(familyname))
        {
            var msgbox = MsgBox.instance;
            msgbox.Show("잘못된 패밀리 이름입니다.");
            return;
        }

        // With too few coins this box is closed before the message, so the player is not left in
        // the form.
        if (userInfo.coin < price)
        {
            Dialog.Close(this.gameObject);
            var msgbox = MsgBox.instance;
            msgbox.Show("동전 포인트가 모자랍니다.\n충전해 주세요.");
            return;
        }

        // The deduction happens before the request; DoMake restores the price if the server
        // replies "FAILED".
        userInfo.coin -= price;
        
        StartCoroutine(DoMake());
    }

    IEnumerator DoMake()
    {
        if (Network.instance != null)
        {
            var w = Network.instance.Post("mp/family/create",
                "name", textField.text.Trim(),
                "markid", markid);
            yield return w;

            if (w.text == "FAILED")
            {
                GameManager.instance.myInfo.coin += price;
                Dialog.Close(this.gameObject);
                var msgbox = MsgBox.instance;
                msgbox.Show("패밀리 생성에 실패했습니다.");
                yield break;
            }

            var json = Unibill.Impl.MiniJSON.jsonDecode(w.text) as System.Collections.Hashtable;
            var familyInfo = new DalleRix.FamilyInfo();
            familyInfo.Parse(json);
            GameManager.instance.familyInfo = familyInfo;
            GameManager.instance.familyList.Add(familyInfo);
            GameManager.instance.NotifyMyInfoChanged();

            var dlg = UnityHelperStatic.GetDialog<FamilyYesDlg>();
            Dialog.DoModal(dlg);
        }

    }

    /// <summary>
    /// Only the matching highlight stays on: SelectMark(2) activates selected[1] and hides the
    /// other two.
    /// </summary>
    void SelectMark(int val)
    {
        markid = val;
        for (int i = 0; i < selected.Length; ++i)
        {
            selected[i].SetActive(i == val - 1);
        }
    }
}
