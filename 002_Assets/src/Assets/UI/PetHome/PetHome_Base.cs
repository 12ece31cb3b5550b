/*
 * Passes the current color shop dialog and this home's number to every PetHome_Item child, so each
 * slot can refresh its sprite and open the shop later; it does nothing while the player's pet home
 * info is null.
 */
using UnityEngine;
using static DalleRix.ItemDB;

public class PetHome_Base : ScriptBase {

    public int homeNumber = 0;
    public PetColorShopDlg curPetColorShopDlg = null;

    public void updatePetItems() {
        if(GameManager.instance.myPetHomeInfo == null)
            return;
        PetHome_Item[] items = transform.GetComponentsInChildren<PetHome_Item>();
        foreach (var item in items ) {
            item.petcolorshopdlg = curPetColorShopDlg;
            item.updatePetItem(homeNumber);
        }
    }
}
