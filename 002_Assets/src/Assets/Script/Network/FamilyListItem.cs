/*
 * One row in the family search list. It shows a family through FamilyInfoUI and offers a Join
 * button while the player has no family. Join posts the family id; a JSON reply becomes the
 * player's FamilyInfo, listeners are notified, and FamilyYesDlg opens.
 */
using UnityEngine;
using System.Collections;

public class FamilyListItem : MonoBehaviour
{
    DalleRix.FamilySimpleInfo info;
    FamilyInfoUI ui = new FamilyInfoUI();

    // Use this for initialization
    void Start()
    {
        GetChilds();
    }

    void GetChilds()
    {
        ui.Init(this.gameObject);
    }

	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// GetChilds runs here as well as in Start because FamilyNoDlg calls Set right after
    /// Instantiate, before Start has run.
    /// </summary>
    public void Set(DalleRix.FamilySimpleInfo info)
    {
        this.info = info;

        GetChilds();
        ui.Set(info);

        // The join button appears only while GameManager holds no family for the player.
        var doJoinShow = GameManager.instance.familyInfo == null;
        this.GetChild("Btn/Join").SetActive(doJoinShow);
    }

    void Join_Pressed()
    {
        StartCoroutine(DoJoinFamily(info));
    }

    IEnumerator DoJoinFamily(DalleRix.FamilySimpleInfo info)
    {
        if (Network.instance != null)
        {
            var w = Network.instance.Post("mp/family/join",
                "familyId", info.familyId);
            yield return w;

            // The server signals failure with the literal text "FAILED"; any other reply is parsed
            // as JSON family data.
            if (w.text == "FAILED")
            {
                var msgbox = MsgBox.instance;
                msgbox.Show("패밀리 가입에 실패했습니다.");
                yield break;
            }

            var json = Unibill.Impl.MiniJSON.jsonDecode(w.text) as System.Collections.Hashtable;
            var familyInfo = new DalleRix.FamilyInfo();
            familyInfo.Parse(json);
            GameManager.instance.familyInfo = familyInfo;
            GameManager.instance.NotifyMyInfoChanged();

            var dlg = UnityHelperStatic.GetDialog<FamilyYesDlg>();
            Dialog.DoModal(dlg);
        }

    }
}
