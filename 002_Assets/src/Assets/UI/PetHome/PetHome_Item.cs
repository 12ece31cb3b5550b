/*
 * Drives one numbered slot inside a pet home. On refresh it scans every equipped home item, keeps
 * the one whose item type belongs to this home and slot, and sets the child sprite to that item's
 * sprite name or to Blank. Pressing the slot opens the color shop in home-item mode with the
 * stored home and slot numbers. That means updatePetItem must run first, or the home number sent
 * is still 0.
 */
using UnityEngine;
using System.Collections.Generic;
using static DalleRix.ItemDB;

public class PetHome_Item : ScriptBase {
    public PetColorShopDlg petcolorshopdlg = null;
    private int homeNumber = 0;
    /// <summary>
    /// Matched against 1 to 4 in isThisSlotItem; any other value never matches, so the slot stays
    /// Blank.
    /// </summary>
    public int slotNumber = 0;

    public void updatePetItem(int homeNumber) {
        if(GameManager.instance.myPetHomeInfo == null)
            return;
        
        this.homeNumber = homeNumber;
        // Find ITemType.
        List<int> petitems = GameManager.instance.myPetHomeInfo.getEquipHomeItemsTotal();
        ItemData showItem = null;
        // Every equipped item is checked; if several match this slot, the last one in the list
        // wins.
        foreach (var petitemid in petitems) {
            ItemData itemdata = ItemTable.GetItemData(petitemid);
            if (isThisSlotItem(itemdata.ItemType, homeNumber, slotNumber)) {
                showItem = itemdata;
            }
        }
        // GetComponentInChildren also searches this object itself, so the first tk2dSprite found
        // there or below is the one changed.
        tk2dSprite sprite = transform.GetComponentInChildren<tk2dSprite>();
        if (showItem == null) {
            sprite.spriteId = sprite.GetSpriteIdByName("Blank");
        } else {
            sprite.spriteId = sprite.GetSpriteIdByName(getSpriteName(showItem.ItemId));    
        }
    }

    /// <summary>
    /// Returns true only when homeNumber is 1 to 3, slotNumber is 1 to 4, and eType is the enum for
    /// exactly that home and slot; for example, home 2 slot 3 needs pethome02_slot03. Any other
    /// homeNumber falls through to false.
    /// </summary>
    private bool isThisSlotItem(eItemType eType, int homeNumber, int slotNumber) {
        if (homeNumber == 1) {
            if( (eType == eItemType.pethome01_slot01       && slotNumber == 1) ||
                (eType == eItemType.pethome01_slot02       && slotNumber == 2) ||
                (eType == eItemType.pethome01_slot03      && slotNumber == 3) ||
                (eType == eItemType.pethome01_slot04     && slotNumber == 4) ) {
                return true;
            }
        } else if (homeNumber == 2) {
            if( (eType == eItemType.pethome02_slot01     && slotNumber == 1) ||
                (eType == eItemType.pethome02_slot02  && slotNumber == 2) ||
                (eType == eItemType.pethome02_slot03    && slotNumber == 3) ||
                (eType == eItemType.pethome02_slot04     && slotNumber == 4) ) {
                return true;
            }
        } else if (homeNumber == 3) {
            if( (eType == eItemType.pethome03_slot01       && slotNumber == 1) ||
                (eType == eItemType.pethome03_slot02      && slotNumber == 2) ||
                (eType == eItemType.pethome03_slot03    && slotNumber == 3) ||
                (eType == eItemType.pethome03_slot04     && slotNumber == 4) ) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Each run of ten ids is one slot of one home: 140 to 172 belong to home 01, 180 to 212 to
    /// home 02 and 220 to 252 to home 03. The last digit, 0 to 2, picks variant 01 to 03, so 151
    /// gives "PetHome_01_ItemS_02_02". Ids that are not listed keep "Blank".
    /// </summary>
    private string getSpriteName(int itemID) {
        string retStr = "Blank";
        switch (itemID) {
            case 140: retStr = "PetHome_01_ItemS_01_01"; break;
            case 141: retStr = "PetHome_01_ItemS_01_02"; break;
            case 142: retStr = "PetHome_01_ItemS_01_03"; break;
            case 150: retStr = "PetHome_01_ItemS_02_01"; break;
            case 151: retStr = "PetHome_01_ItemS_02_02"; break;
            case 152: retStr = "PetHome_01_ItemS_02_03"; break;
            case 160: retStr = "PetHome_01_ItemS_03_01"; break;
            case 161: retStr = "PetHome_01_ItemS_03_02"; break;
            case 162: retStr = "PetHome_01_ItemS_03_03"; break;
            case 170: retStr = "PetHome_01_ItemS_04_01"; break;
            case 171: retStr = "PetHome_01_ItemS_04_02"; break;
            case 172: retStr = "PetHome_01_ItemS_04_03"; break;

            case 180: retStr = "PetHome_02_ItemS_01_01"; break;
            case 181: retStr = "PetHome_02_ItemS_01_02"; break;
            case 182: retStr = "PetHome_02_ItemS_01_03"; break;

            case 190: retStr = "PetHome_02_ItemS_02_01"; break;
            case 191: retStr = "PetHome_02_ItemS_02_02"; break;
            case 192: retStr = "PetHome_02_ItemS_02_03"; break;

            case 200: retStr = "PetHome_02_ItemS_03_01"; break;
            case 201: retStr = "PetHome_02_ItemS_03_02"; break;
            case 202: retStr = "PetHome_02_ItemS_03_03"; break;

            case 210: retStr = "PetHome_02_ItemS_04_01"; break;
            case 211: retStr = "PetHome_02_ItemS_04_02"; break;
            case 212: retStr = "PetHome_02_ItemS_04_03"; break;

            case 220: retStr = "PetHome_03_ItemS_01_01"; break;
            case 221: retStr = "PetHome_03_ItemS_01_02"; break;
            case 222: retStr = "PetHome_03_ItemS_01_03"; break;

            case 230: retStr = "PetHome_03_ItemS_02_01"; break;
            case 231: retStr = "PetHome_03_ItemS_02_02"; break;
            case 232: retStr = "PetHome_03_ItemS_02_03"; break;

            case 240: retStr = "PetHome_03_ItemS_03_01"; break;
            case 241: retStr = "PetHome_03_ItemS_03_02"; break;
            case 242: retStr = "PetHome_03_ItemS_03_03"; break;

            case 250: retStr = "PetHome_03_ItemS_04_01"; break;
            case 251: retStr = "PetHome_03_ItemS_04_02"; break;
            case 252: retStr = "PetHome_03_ItemS_04_03"; break;
        }

        return retStr;
    }

    /// <summary>
    /// Does nothing when no dialog has been passed down by PetHome_Base.
    /// </summary>
    private void PetHomeItemSlot_Pressed() {
        if (null != petcolorshopdlg) {
            petcolorshopdlg.openShopDlg_PetHomeItemMode(homeNumber, slotNumber);
        }
    }
}
