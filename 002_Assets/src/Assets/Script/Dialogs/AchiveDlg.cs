/*
 * Builds an achievement dialog. On Start it loads a CSV text asset, picked by the local language,
 * and reads it only once. It then sets eight badge sprites from player stats held in GameManager.
 * Last, it rebuilds the listbox with one instantiated prefab item for each data row after the
 * header. Each badge compares its stat against three falling thresholds: the first one met picks
 * the sprite name, and a stat below all three shows "Blank".
 */
using UnityEngine;
using DalleRix;

public class AchiveDlg : ScriptBase {
    public GameObject achivePrefab;
    public Listbox listbox;

    /// <summary>
    /// Raw lines of the achievement text, filled by LoadAchiveTxt; once it is non-null it is never
    /// reloaded, so later InitList calls reuse it.
    /// </summary>
    string[] lines;

    /// <summary>
    /// Each Link resolves a tk2dSprite at the given child path; slot 01 to 08 each show the tier of
    /// one stat in myachivesetting.
    /// </summary>
    Link<tk2dSprite> slot_01_ach = new Link<tk2dSprite>("MyAchive/01");
    Link<tk2dSprite> slot_02_ach = new Link<tk2dSprite>("MyAchive/02");
    Link<tk2dSprite> slot_03_ach = new Link<tk2dSprite>("MyAchive/03");
    Link<tk2dSprite> slot_04_ach = new Link<tk2dSprite>("MyAchive/04");
    Link<tk2dSprite> slot_05_ach = new Link<tk2dSprite>("MyAchive/05");
    Link<tk2dSprite> slot_06_ach = new Link<tk2dSprite>("MyAchive/06");
    Link<tk2dSprite> slot_07_ach = new Link<tk2dSprite>("MyAchive/07");
    Link<tk2dSprite> slot_08_ach = new Link<tk2dSprite>("MyAchive/08");

    // Use this for initialization
    void Start () {
        InitList();
    }
    
    // Update is called once per frame
    void Update () {
    
    }
    
    void enabled() {

    }
    
    /// <summary>
    /// The order matters: the text must be loaded before the loop reads lines, and the list is
    /// cleared first so a repeated call does not add duplicate items; Commit runs once after all
    /// items are added.
    /// </summary>
    public void InitList() {
        LoadAchiveTxt();
        myachivesetting ();
        listbox.Clear();
        // Starts at 1 so the first line, the header row, never becomes an item.
        for (int i=1; i<lines.GetLength(0); ++i) {
            string[] row = CSVReader.SplitCsvLine(lines[i]);
            AddArchiveItem (row);
        }
        
        listbox.Commit();
    }

    /// <summary>
    /// The eight checks are independent and each sets its slot on every call, so badges are
    /// refreshed even when a stat drops. fpop is the count of the ranking_friends collection, not a
    /// stored stat.
    /// </summary>
    void myachivesetting() {
        int st = GameManager.instance.myInfo.stage;
        int hst = GameManager.instance.myInfo.highstage;
        int cmb = GameManager.instance.myInfo.highcombo;
        int scr = GameManager.instance.myInfo.totalscore;
        int ch = GameManager.instance.myInfo.totalChallenge;
        int fpop = GameManager.instance.ranking_friends.Count;
        int frd = GameManager.instance.myInfo.friendswithme;
        int cash = GameManager.instance.myInfo.buycashamount;

        //도전
        if (st>=5000)
        {
            // Example: st = 1600 fails >= 5000, meets >= 1500 and shows sprite "2"; st = 499 meets
            // none and shows "Blank".
            Get(slot_01_ach).spriteId = Get(slot_01_ach).GetSpriteIdByName("3");
        }
        else if (st>=1500)
        {
            Get(slot_01_ach).spriteId = Get(slot_01_ach).GetSpriteIdByName("2");
        }
        else if (st>=500)
        {
            Get(slot_01_ach).spriteId = Get(slot_01_ach).GetSpriteIdByName("1");
        }
        else
        {
            Get(slot_01_ach).spriteId = Get(slot_01_ach).GetSpriteIdByName("Blank");
        }

        //링분전
        if (hst>=30)
        {
            Get(slot_02_ach).spriteId = Get(slot_02_ach).GetSpriteIdByName("13");
        }
        else if (hst>=25)
        {
            Get(slot_02_ach).spriteId = Get(slot_02_ach).GetSpriteIdByName("12");
        }
        else if (hst>=15)
        {
            Get(slot_02_ach).spriteId = Get(slot_02_ach).GetSpriteIdByName("11");
        }
        else
        {
            Get(slot_02_ach).spriteId = Get(slot_02_ach).GetSpriteIdByName("Blank");
        }

        //연결
        if (cmb>=25)
        {
            Get(slot_03_ach).spriteId = Get(slot_03_ach).GetSpriteIdByName("23");
        }
        else if (cmb>=15)
        {
            Get(slot_03_ach).spriteId = Get(slot_03_ach).GetSpriteIdByName("22");
        }
        else if (cmb>=10)
        {
            Get(slot_03_ach).spriteId = Get(slot_03_ach).GetSpriteIdByName("21");
        }
        else
        {
            Get(slot_03_ach).spriteId = Get(slot_03_ach).GetSpriteIdByName("Blank");
        }

        //점수
        if (scr>=3000000)
        {
            // Example: scr = 2500000 fails >= 3000000 and meets >= 2000000, so the sprite is "32".
            Get(slot_04_ach).spriteId = Get(slot_04_ach).GetSpriteIdByName("33");
        }
        else if (scr>=2000000)
        {
            Get(slot_04_ach).spriteId = Get(slot_04_ach).GetSpriteIdByName("32");
        }
        else if (scr>=1000000)
        {
            Get(slot_04_ach).spriteId = Get(slot_04_ach).GetSpriteIdByName("31");
        }
        else
        {
            Get(slot_04_ach).spriteId = Get(slot_04_ach).GetSpriteIdByName("Blank");
        }

        //지진전
        if (ch>=2000)
        {
            Get(slot_05_ach).spriteId = Get(slot_05_ach).GetSpriteIdByName("43");
        }
        else if (ch>=1000)
        {
            Get(slot_05_ach).spriteId = Get(slot_05_ach).GetSpriteIdByName("42");
        }
        else if (ch>=100)
        {
            Get(slot_05_ach).spriteId = Get(slot_05_ach).GetSpriteIdByName("41");
        }
        else
        {
            Get(slot_05_ach).spriteId = Get(slot_05_ach).GetSpriteIdByName("Blank");
        }

        //인기
        if (fpop>=300)
        {
            Get(slot_06_ach).spriteId = Get(slot_06_ach).GetSpriteIdByName("53");
        }
        else if (fpop>=150)
        {
            Get(slot_06_ach).spriteId = Get(slot_06_ach).GetSpriteIdByName("52");
        }
        else if (fpop>=100)
        {
            Get(slot_06_ach).spriteId = Get(slot_06_ach).GetSpriteIdByName("51");
        }
        else
        {
            Get(slot_06_ach).spriteId = Get(slot_06_ach).GetSpriteIdByName("Blank");
        }

        //친구
        if (frd>=5000)
        {
            Get(slot_07_ach).spriteId = Get(slot_07_ach).GetSpriteIdByName("63");
        }
        else if (frd>=1000)
        {
            Get(slot_07_ach).spriteId = Get(slot_07_ach).GetSpriteIdByName("62");
        }
        else if (frd>=500)
        {
            Get(slot_07_ach).spriteId = Get(slot_07_ach).GetSpriteIdByName("61");
        }
        else
        {
            Get(slot_07_ach).spriteId = Get(slot_07_ach).GetSpriteIdByName("Blank");
        }

        //스폰서
        if (cash>=100000)
        {
            // A threshold is inclusive: cash = 30000 exactly gives "72".
            Get(slot_08_ach).spriteId = Get(slot_08_ach).GetSpriteIdByName("73");
        }
        else if (cash>=30000)
        {
            Get(slot_08_ach).spriteId = Get(slot_08_ach).GetSpriteIdByName("72");
        }
        else if (cash>=10000)
        {
            Get(slot_08_ach).spriteId = Get(slot_08_ach).GetSpriteIdByName("71");
        }
        else
        {
            Get(slot_08_ach).spriteId = Get(slot_08_ach).GetSpriteIdByName("Blank");
        } 
        
    }

    /// <summary>
    /// Language selection: CH loads txt/achive_ch, while EN and every other language load
    /// txt/achive.
    /// </summary>
    void LoadAchiveTxt() {
        if (lines != null)
            return;
        TextAsset txtAsset = null;
        if(LocalSettings.localLanguage == LocalSettings.LOCAL.CH)
        {
            txtAsset = Resources.Load("txt/achive_ch") as TextAsset;
        }
        else if(LocalSettings.localLanguage == LocalSettings.LOCAL.EN)
        {
            txtAsset = Resources.Load("txt/achive") as TextAsset;
        }
        else
        {
            
            txtAsset = Resources.Load("txt/achive") as TextAsset;
        }

        // "\n"[0] is the char '\n'; splitting on it alone leaves any '\r' from CRLF text at the
        // end of each line.
        lines = txtAsset.text.Split ("\n"[0]);
    }

    /// <summary>
    /// Columns 0, 1 and 4 are parsed as ints and columns 2 and 3 are copied as strings. resetItem
    /// runs after the fields are set so the item can draw from them. Convert.ToInt32 throws on
    /// non-numeric text, and a row with fewer than five fields throws on indexing. Always returns
    /// true.
    /// </summary>
    bool AddArchiveItem(string[] row)
    {
        GameObject obj = Instantiate(achivePrefab) as GameObject;
        ListItem_Achive AAchive = obj.GetComponent<ListItem_Achive>();
        
        AAchive.idnum = System.Convert.ToInt32(row[0]);
        AAchive.type = System.Convert.ToInt32(row[1]);
        AAchive.nameSt = row[2];
        AAchive.descSt = row[3];
        AAchive.scorebgSt = System.Convert.ToInt32(row[4]);
        
        AAchive.resetItem();
        listbox.AddItem(obj);
    
        return true;
    }

    /// <summary>
    /// Closes this dialog's own object through Dialog.
    /// </summary>
    void BtnClose_Pressed() {
        Dialog.Close(gameObject);
    }
}
