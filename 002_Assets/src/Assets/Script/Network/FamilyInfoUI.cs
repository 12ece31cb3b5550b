/*
 * Fills one family's display widgets (name, master, member count, score, rank and mark) from a
 * FamilySimpleInfo. Init must run first: it looks up the child components by name under the owner
 * object and keeps them in fields. Set then writes every widget, so one instance can be refilled
 * for different families. FamilyListItem and FamilyYesDlg both use it.
 */
using UnityEngine;
using DalleRix;

public class FamilyInfoUI
{
    Numbers ranking;
    tk2dSprite mark;
    Photo custommark;
    UITextMesh txtname;
    UITextMesh txtmaker;
    UITextMesh txtnum;
    Numbers score;

    /// <summary>
    /// One icon per top rank, indexed by the zero-based rank: index 0 is first place.
    /// </summary>
    tk2dSprite[] rankingIcon = new tk2dSprite[3];

    public void Init(GameObject owner)
    {
        var ot = owner.transform;

        txtname = ot.GetChildComponent<UITextMesh> ("FamilyName");
        txtmaker = ot.GetChildComponent<UITextMesh> ("FamilyMaker");
        txtnum = ot.GetChildComponent<UITextMesh> ("FamilyNumber");
        mark = ot.GetChildComponent<tk2dSprite> ("FamilyMark");
        custommark = ot.GetChildComponent<Photo> ("Photo");
        score = ot.GetChildComponent<Numbers> ("Score");
        ranking = ot.GetChildComponent<Numbers> ("Ranking");
        rankingIcon[0] = ot.GetChildComponent<tk2dSprite> ("Ranking1");
        rankingIcon[1] = ot.GetChildComponent<tk2dSprite> ("Ranking2");
        rankingIcon[2] = ot.GetChildComponent<tk2dSprite> ("Ranking3");
    }

    /// <summary>
    /// Needs Init first; each text widget gets Commit after its text changes so the new text is
    /// shown.
    /// </summary>
    public void Set(FamilySimpleInfo info)
    {
        txtname.text = info.familyname;
        txtname.Commit();

        txtmaker.text = info.mastername;
        txtmaker.Commit();

        txtnum.text = info.membernum.ToString();
        txtnum.Commit();

        score.SetNumberImmediately(info.score);

        // All rank displays are hidden first, so a refill never leaves the previous family's icon
        // or number visible.
        foreach (var r in rankingIcon)
        {
            r.gameObject.SetActive(false);
        }
        ranking.gameObject.SetActive(false);

        // Ranks are zero-based: rank 1 shows the Ranking2 icon, while rank 5 hides the icons and
        // shows the number 6.
        if (info.rank < rankingIcon.Length)
        {
            rankingIcon[info.rank].gameObject.SetActive(true);
        }
        else
        {
            ranking.gameObject.SetActive(true);
            ranking.SetNumberImmediately(info.rank + 1);
        }
        
        // A non-empty custom mark URL wins and is loaded into the Photo. Otherwise a built-in
        // sprite is picked by name, with markid padded to two digits: markid 3 gives
        // "ARD_Image_FamilyMark_03".
        if (!string.IsNullOrEmpty(info.custommarkurl))
        {
            mark.gameObject.SetActive(false);
            custommark.gameObject.SetActive(true);
            Network.instance.LoadCustomMark(info.custommarkurl, custommark);
        }
        else
        {
            mark.gameObject.SetActive(true);
            custommark.gameObject.SetActive(false);
            mark.spriteId = mark.GetSpriteIdByName(
                string.Format("ARD_Image_FamilyMark_{0:00}", info.markid));
        }
    }

}
