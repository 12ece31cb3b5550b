/*
 * Plays a sound and shows the "Box" child with its "show" animation while "Pet" stays hidden
 * (OnDialogShow), then reveals "Pet" with a numbered clip while the box opens (ShowPet), or hides
 * both (Hide). Every method looks up both children by name on each call.
 */
using UnityEngine;

public class RandomBox : MonoBehaviour {
	
	public AudioClip randomBox;
	public AudioClip txtNicetoMeetU;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void OnDialogShow()
	{
		
		audio.PlayOneShot (randomBox, AudioListener.volume);
		
		tk2dAnimatedSprite box = this.transform.FindChild("Box").GetComponent<tk2dAnimatedSprite>();
		tk2dAnimatedSprite pet = this.transform.FindChild("Pet").GetComponent<tk2dAnimatedSprite>();
		
		box.gameObject.SetActive(true);
		pet.gameObject.SetActive(false);
		
		box.Play("show");
	}
	
	public void Hide()
	{
		tk2dAnimatedSprite box = this.transform.FindChild("Box").GetComponent<tk2dAnimatedSprite>();
		tk2dAnimatedSprite pet = this.transform.FindChild("Pet").GetComponent<tk2dAnimatedSprite>();
		
		box.gameObject.SetActive(false);
		pet.gameObject.SetActive(false);
	}
	
	public void ShowPet(int pet)
	{	
		
		audio.PlayOneShot (txtNicetoMeetU, AudioListener.volume);
		
		tk2dAnimatedSprite box = this.transform.FindChild("Box").GetComponent<tk2dAnimatedSprite>();
		tk2dAnimatedSprite petSprite = this.transform.FindChild("Pet").GetComponent<tk2dAnimatedSprite>();
		
		// Box is left active so its "open" animation plays alongside the pet.
		petSprite.gameObject.SetActive(true);
		
		box.Play("open");
		// Pet index is zero-based: 0 plays "pet1", 2 plays "pet3".
		petSprite.Play("pet"+(pet+1));
	}
}
