/*
 * Rebuilds the pet home view. It destroys any previous home instance, picks a prefab from the
 * current home's item id and instantiates it under this transform. It then reapplies the
 * remembered visibility of the home's ChangeAlert marker and hands the color shop dialog down
 * before the items refresh. The marker flag is kept here, so it survives each rebuild.
 */
using UnityEngine;
using DalleRix;
using static DalleRix.ItemDB;

public class PetHome_Ctrl : ScriptBase {

    private GameObject curPetHome = null;
    public PetColorShopDlg curPetColorShopDlg = null;

    private bool viewHomeItemMark = false;
    
    public void updateHome() {
        if (null != curPetHome) {
            Destroy(curPetHome);
            curPetHome = null;
        }
        
        if(GameManager.instance.myPetHomeInfo == null)
            return;
        ItemData curHome = ItemTable.GetItemData(GameManager.instance.myPetHomeInfo.getCurHomeIndex());
        string prefabName = "PetHome/";
        // Only ids 125 to 127 add a prefab name; any other id leaves the bare "PetHome/" path.
        switch(curHome.ItemId) {
            case 125: prefabName += "PetHome_01";   break;
            case 126: prefabName += "PetHome_02";   break;
            case 127: prefabName += "PetHome_03";   break;
        }

        curPetHome = Factory.Create(prefabName, this.transform, Vector3.zero, Quaternion.identity, Vector3.one);

        // This has to come after the instance exists, because setShowHomeItemMark returns early
        // while curPetHome is null.
        setShowHomeItemMark(viewHomeItemMark);
        
        PetHome_Base curPetHomeScript = curPetHome.GetComponent<PetHome_Base>();
        curPetHomeScript.curPetColorShopDlg = curPetColorShopDlg;
        curPetHomeScript.updatePetItems();
    }

    /// <summary>
    /// Flips the flag and returns the new state; when no home is loaded, the state is only stored
    /// and is applied on the next updateHome.
    /// </summary>
    public bool toggleHomeItemMark() {
        viewHomeItemMark = (viewHomeItemMark == true) ? false : true;
        setShowHomeItemMark(viewHomeItemMark);

        return viewHomeItemMark;
    }

    private void setShowHomeItemMark(bool show) {
        if (null == curPetHome)
            return;
        Transform markTransform = curPetHome.transform.Find("ChangeAlert");

        if(null != markTransform) {
            markTransform.gameObject.SetActive(show);   
        }
    }
}
