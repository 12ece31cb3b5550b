/*
 * A two-state toggle button for one named game option. Start reads the option from GameManager and
 * shows either the on object or the off object. Each press flips the state, swaps the shown
 * object, and writes the new value back, with a special case for the help option.
 */
using UnityEngine;

public class OptionBtn : ScriptBase {
    public string optionName;
 
    public GameObject bntOn;
    public GameObject bntOff;

    public bool _on;

    private Link<tk2dSprite> Img = new Link<tk2dSprite>("Img");
    private Link<tk2dSprite> L = new Link<tk2dSprite>("L");
    private Link<tk2dSprite> R = new Link<tk2dSprite>("R");

    public string btnOn = "ARD_Btn_Option_OffL_Release";
    public string btnOff = "ARD_Btn_Option_OffR_Release";
    public string btnBlank = "Blank";

    public string imgOn = "ARD_Btn_Option_OffL_Release";
    public string imgOff = "ARD_Btn_Option_OnR_Release";

    /// <summary>
    /// Setting this also updates the sprites. When on, it changes L and Img; when off, it changes R
    /// and Img. The other side sprite keeps whatever it had before.
    /// </summary>
    public bool On
    {
        get
        {
            return _on;
        }
        set {
            _on = value;
            if (_on)
            {
                this.Get(L).spriteId = this.Get(L).GetSpriteIdByName(btnOn);
                this.Get(Img).spriteId = this.Get(Img).GetSpriteIdByName(imgOn);
            }
            else
            {
                this.Get(R).spriteId = this.Get(R).GetSpriteIdByName(btnOff);
                this.Get(Img).spriteId = this.Get(Img).GetSpriteIdByName(imgOff);
            }
        }
    }


	void Awake () {
	
	}
	
	void Start () {
        // Setting On here applies the stored value's sprites before the on and off objects are
        // shown.
        On = SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.GetOption(optionName);        
        bntOn.SetActive (On);
		bntOff.SetActive (!_on);
    }
	
	void Update () {
	
	}

	void BtnPressed()
	{
		On = !_on;
		bntOn.SetActive(On);
		bntOff.SetActive (!_on);
        
        // For "HelpAllOff" the new value goes to the three help flags instead of SetOption, so it
        // isn't stored under its own option name.
        if ( optionName.CompareTo( "HelpAllOff") == 0)
        {
            SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.Help = On;
            SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.HelpLobby = On;
            SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.HelpPetHome = On;
        }
        else
            SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.SetOption(optionName, On);
		
	}
}
