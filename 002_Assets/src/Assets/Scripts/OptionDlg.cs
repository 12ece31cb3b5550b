using UnityEngine;

public class OptionDlg : ScriptBase {
   
    public GameObject listitemPrefab;

    private Listbox listbox;

    void Awake() {
        // The listbox must be found before the single option row is added to it.
        listbox = transform.GetComponentInChildren<Listbox>();

        GameObject obj = Instantiate(listitemPrefab) as GameObject;
        listbox.AddItem(obj);
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {	
	}
	
	private void BtnClose_Pressed() {
		Dialog.Close(gameObject);	
	}
}
