/*
 * Fills a pet detail dialog each time it is shown: it finds its child text meshes, clears the
 * costume buttons and writes the name, description and price from the pet data for petNum.
 * AddCostumeBtn lays new buttons out in a row under btnPos, and SetDisplay picks the large sprite
 * for a costume.
 */
using UnityEngine;

public class PetInventoryDlg : MonoBehaviour {

	public int petNum;
    public tk2dSprite display;
    public GameObject btnPrefab;
    public Transform btnPos;

    UITextMesh petname;
    UITextMesh desc;
    UITextMesh point;

    int btnNum = 0;
    int btnGap = 120;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void GetChilds()
    {
        petname = this.GetChildComponent<UITextMesh>("PetName");
        desc = this.GetChildComponent<UITextMesh>("Desc");
        point = this.GetChildComponent<UITextMesh>("Point");
    }

    void OnDialogShow()
    {
        GetChilds();

        btnNum = 0;
        // Unity's Destroy takes effect at the end of the frame, so childCount and the indexes stay
        // stable while this loop runs.
        for (int i = 0; i < btnPos.childCount; i++)
        {
            Destroy(btnPos.GetChild(i).gameObject);
        }

        DalleRix.UserInfo info = GameManager.instance.myInfo;

        DalleRix.PetDB.PetData data = DalleRix.PetDB.GetPetData(petNum);
        petname.text = data.Name;
        petname.Commit();
        // Turns literal backslash-n pairs in the stored text into real line breaks.
        desc.text = data.Desc.Replace("\\n", "\n");
        desc.Commit();

        point.text = data.UsePrice.ToString();
        point.Commit();
    }

    void BtnClose_Pressed()
    {
        Dialog.Close(this.gameObject);
    }

    void AddCostumeBtn(int costume)
    {
        var obj = Instantiate(btnPrefab) as GameObject;
        obj.transform.parent = btnPos;
        // Buttons step right by btnGap; the third one (btnNum 2) sits at x 240.
        obj.transform.localPosition = new Vector3(btnNum * btnGap, 0, 0);
        var btn = obj.GetComponent<PetInventoryBtn>();
        btn.SetCostume(petNum, costume);
        btnNum++;
        
    }

    void ChangeCostume(int costume)
    {
    }

    void SetDisplay(int costume)
    {
        // Uses the same offset as the button sprite; petNum 3 with costume 1 gives
        // "ARD_Pet300_01_02".
        string sprName = string.Format("ARD_Pet{0}{1:00}_01_02", petNum, costume - 1);

        display.spriteId = display.GetSpriteIdByName(sprName);
    }
}
