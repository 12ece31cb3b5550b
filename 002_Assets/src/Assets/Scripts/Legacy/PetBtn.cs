/*
 * Shows one pet slot. It displays the size sprite, a NoHave overlay when the pet is not owned, or
 * a NoUse overlay with the reason the pet cannot be used. Init sets all of this from the pet's
 * data and status. SetSelected only toggles the highlight.
 */
using UnityEngine;


using DalleRix;

public class PetBtn : ScriptBase {
    /// <summary>
    /// Indexed by petInfo.modelSize: 0 is S, 1 is M and 2 is L. Init shows only the matching
    /// sprite.
    /// </summary>
    private Link<tk2dSprite>[] images = {
        new Link<tk2dSprite>("PetImages/S"),
        new Link<tk2dSprite>("PetImages/M"),
        new Link<tk2dSprite>("PetImages/L")
    };

    private Link<Transform> selected = new Link<Transform>("Selected");

    private Link<Transform> noHave = new Link<Transform>("NoHave");
    private Link<Transform> noUse = new Link<Transform>("NoUse");

    private Link<Transform> petimage = new Link<Transform>("PetImages");

    public GameObject selectedActive;
    public PetDB.PetData petData;
    public PetInfo petInfo;
    bool usable;
	// Use this for initialization
	void Start () {
	    
	}

    void OnDialogShow() {

    }

    public void Init(int petnum, PetDB.PetData petData, PetInfo petInfo) {
        this.petInfo = petInfo;
        this.petData = petData;
        var szStrings =new string[]{"S", "M", "L"};

        // A null petInfo means the pet is not owned: NoHave is shown and all size sprites are
        // hidden.
        if (petInfo == null) {
            Show<Transform>(noHave, true);
            Show<Transform>(noUse, false);
            for (int i = 0; i < 3; ++i) {
                Show<tk2dSprite>(images[i],false);
            }
        } else {
            Show<Transform>(noHave, false);
            for (int i = 0; i < 3; ++i) {
                Show<tk2dSprite>(images[i], i == petInfo.modelSize);
            }

            // Checks in order: coin against the use price, then joy, setiety, health, and awake or
            // sleeping. Only the first reason that holds is shown. A pet that is both unhappy and
            // hungry shows only NoUse_Feeling.
            var selectedPetData = PetDB.GetPetData(petnum);
            if (GameManager.instance.myInfo.coin < selectedPetData.UsePrice)
            {
                Show<Transform>(noUse, true);
                var spr = Get<Transform>(noUse).GetComponentInChildren<tk2dSprite>();
                var sprPet = Get<Transform>(petimage).GetComponentInChildren<tk2dSprite>();
                spr.spriteId = spr.GetSpriteIdByName("NoUse_Money");
                // Every blocked state greys the pet image to 168; the usable branch below sets it
                // back to full white.
                sprPet.color = new Color32(168, 168, 168, 255);
            }
            else
            {
                if (petInfo.joy <= PetManager.LowStandard)
                {
                    Show<Transform>(noUse, true);
                    var spr = Get<Transform>(noUse).GetComponentInChildren<tk2dSprite>();
                    var sprPet = Get<Transform>(petimage).GetComponentInChildren<tk2dSprite>();
                    spr.spriteId = spr.GetSpriteIdByName("NoUse_Feeling");
                    sprPet.color = new Color32(168, 168, 168, 255);
                }
                else if (petInfo.setiety <= PetManager.LowStandard)
                {
                    Show<Transform>(noUse, true);
                    var spr = Get<Transform>(noUse).GetComponentInChildren<tk2dSprite>();
                    var sprPet = Get<Transform>(petimage).GetComponentInChildren<tk2dSprite>();
                    spr.spriteId = spr.GetSpriteIdByName("NoUse_Hungry");
                    sprPet.color = new Color32(168, 168, 168, 255);
                }
                else if (petInfo.health <= PetManager.LowStandard)
                {
                    Show<Transform>(noUse, true);
                    var spr = Get<Transform>(noUse).GetComponentInChildren<tk2dSprite>();
                    var sprPet = Get<Transform>(petimage).GetComponentInChildren<tk2dSprite>();
                    spr.spriteId = spr.GetSpriteIdByName("NoUse_Health");
                    sprPet.color = new Color32(168, 168, 168, 255);
                }
                else if (petInfo.awake <= PetManager.LowStandard || petInfo.sleeping)
                {
                    Show<Transform>(noUse, true);
                    var spr = Get<Transform>(noUse).GetComponentInChildren<tk2dSprite>();
                    var sprPet = Get<Transform>(petimage).GetComponentInChildren<tk2dSprite>();
                    spr.spriteId = spr.GetSpriteIdByName("NoUse_Sleeping");
                    sprPet.color = new Color32(168, 168, 168, 255);
                }
                else
                {
                    // Every check passed, so the overlay is hidden and the pet is drawn at normal
                    // color.
                    Show<Transform>(noUse, false);
                    var sprPet = Get<Transform>(petimage).GetComponentInChildren<tk2dSprite>();
                    sprPet.color = new Color32(255, 255, 255, 255);
                }
            }
        }

        // Init always leaves the slot unhighlighted; SetSelected turns the highlight on
        // afterwards.
        Show<Transform>(selected, false);


        
    }

	// Update is called once per frame
	void Update () {
        
	}

    public void SetSelected(bool val) {
        Show<Transform>(selected, val);
    }
}
