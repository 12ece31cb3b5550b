/*
 * A costume button: SetCostume records the pet and costume numbers and picks the child sprite by
 * name, and pressing the button sends ChangeCostume with the costume number up the hierarchy.
 */
using UnityEngine;

public class PetInventoryBtn : MonoBehaviour {

    tk2dSprite sprite;
    public int petNum;
    public int costume;

    

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    internal void SetCostume(int petNum, int costume)
    {
        this.petNum = petNum;
        this.costume = costume;
        // Costume is shown one lower and padded to two digits; petNum 3 with costume 2 gives
        // "ARD_Pet301_02_01".
        string sprName = string.Format("ARD_Pet{0}{1:00}_02_01", petNum, costume - 1);

        sprite = this.GetChildComponent<tk2dSprite>()
            ;
        sprite.spriteId = sprite.GetSpriteIdByName(sprName);
    }

    private void Btn_Pressed()
    {
        SendMessageUpwards("ChangeCostume", costume);
    }
}
