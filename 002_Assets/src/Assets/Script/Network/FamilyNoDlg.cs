/*
 * Dialog shown while the player has no family. It searches families by a filter text and lists
 * each result as a FamilyListItem row, and it can open FamilyMakeBox. Each time it is shown, the
 * filter and list are cleared and a search with an empty filter runs.
 */
using UnityEngine;
using System.Collections;

public class FamilyNoDlg : MonoBehaviour
{
    /// <summary>
    /// Row prefab; it must carry a FamilyListItem component.
    /// </summary>
    public GameObject itemPrefab;

    TextField searchfilter;
    Listbox listbox;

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
        // The filter is reset before the search starts, so showing the dialog always requests with
        // an empty filter.
        searchfilter.text = string.Empty;

        this.Clear();

        StartCoroutine(DoSearch());
    }

    void GetChilds()
    {
        searchfilter = UnityHelperStatic.GetChildComponent<TextField>(this);
        listbox = UnityHelperStatic.GetChildComponent<Listbox>(this);
    }

    void BtnClose_Pressed()
    {
        Dialog.Close(this.gameObject);
    }

    void FamilyMake_Pressed()
    {
        var dlg = UnityHelperStatic.GetDialog<FamilyMakeBox>();
        Dialog.DoModal(dlg);
    }

    void FamilySearch_Pressed()
    {
        StartCoroutine(DoSearch());
    }

    IEnumerator DoSearch()
    {
        if (Network.instance != null)
        {
            var w = Network.instance.Post("mp/family/list",
                "filter", searchfilter.text);
            yield return w;

            // The list is cleared again after the reply arrives, so a search started meanwhile
            // does not leave rows from both replies.
            this.Clear();
            var json = Unibill.Impl.MiniJSON.jsonDecode(w.text) as System.Collections.Hashtable;
            var res = new DalleRix.ListFamilyResponse();
            res.Parse(json);

            foreach (var family in res.families)
            {
                AddFamily(family);
            }
        }

        // Commit runs even without a network instance, so the list cleared on show is still laid
        // out.
        listbox.Commit();
    }

    void Clear()
    {
        listbox.Clear();
    }

    void AddFamily(DalleRix.FamilySimpleInfo info)
    {
        var o = Instantiate(itemPrefab) as GameObject;
        var li = o.GetComponent<FamilyListItem>();
        li.Set(info);

        listbox.AddItem(o);
    }
}
