/*
 * One row in a family's member list. It shows the member's nickname, friend-list score, picture
 * and rank, using the same child layout as a family row but with the member-count text hidden. Set
 * looks up the children itself, so it works right after Instantiate, before Start runs. The caller
 * supplies a zero-based rank.
 */
using UnityEngine;
using System.Collections;

public class FamilyMemberListItem : MonoBehaviour
{
    Numbers ranking;
    tk2dSprite mark;
    Photo custommark;
    UITextMesh txtname;
    UITextMesh txtmaker;
    UITextMesh txtnum;
    Numbers score;

    tk2dSprite[] rankingIcon = new tk2dSprite[3];


    // Use this for initialization
    void Start()
    {
        GetChilds();
    }

    void GetChilds()
    {
        txtname = UnityHelperStatic.GetChildComponent<UITextMesh>(this, "FamilyName");
        txtmaker = UnityHelperStatic.GetChildComponent<UITextMesh>(this, "FamilyMaker");
        txtnum = UnityHelperStatic.GetChildComponent<UITextMesh>(this, "FamilyNumber");
        // Member rows have no member count, so that text is hidden every time the children are
        // looked up.
        txtnum.gameObject.SetActive(false);
        mark = UnityHelperStatic.GetChildComponent<tk2dSprite>(this, "FamilyMark");
        custommark = UnityHelperStatic.GetChildComponent<Photo>(this, "Photo");
        score = UnityHelperStatic.GetChildComponent<Numbers>(this, "Score");
        ranking = UnityHelperStatic.GetChildComponent<Numbers>(this, "Ranking");
        rankingIcon[0] = UnityHelperStatic.GetChildComponent<tk2dSprite>(this, "Ranking1");
        rankingIcon[1] = UnityHelperStatic.GetChildComponent<tk2dSprite>(this, "Ranking2");
        rankingIcon[2] = UnityHelperStatic.GetChildComponent<tk2dSprite>(this, "Ranking3");
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Rank is zero-based: 0 to 2 light one icon; rank 7 shows the number 8.
    /// </summary>
    public void Set(DalleRix.UserInfo info, int rank)
    {
        GetChilds();
        txtname.text = info.nickname;
        txtname.Commit();

        // The friend-list score is the same value FamilyYesDlg sorts members by, so the displayed
        // scores match the rank order.
        score.SetNumberImmediately(info.GetScore (DalleRix.ListType.friend));

        foreach (var r in rankingIcon)
        {
            r.gameObject.SetActive(false);
        }
        ranking.gameObject.SetActive(false);

        // The member's picture URL goes through the same loader used for family custom marks.
        Network.instance.LoadCustomMark(info.pictureurl, custommark);

        if (rank < rankingIcon.Length)
        {
            rankingIcon[rank].gameObject.SetActive(true);
        }
        else
        {
            ranking.gameObject.SetActive(true);
            ranking.SetNumberImmediately(rank + 1);
        }
    }

    /// <summary>
    /// Downloads the URL with WWW and puts the received texture on the photo once the request
    /// finishes.
    /// </summary>
    IEnumerator DoLoadCustomMark(string url)
    {
        var w = new WWW(url);
        yield return w;
        custommark.SetTexture(w.texture);
    }

    void Present_Pressed()
    {
    }

}
