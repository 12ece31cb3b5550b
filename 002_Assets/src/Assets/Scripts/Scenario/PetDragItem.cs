/*
 * Lets the player drag an item from a pet dialog onto the pet model to feed it. A mouse press
 * moves the state machine from idle to dragging; while the button is held the item follows the
 * cursor and the pet looks at it, and reaching the mouth applies the item through the dialog. A
 * short tap instead tweens the item into the mouth and applies it, except when the language is CH.
 */
using UnityEngine;
using System.Collections;

public class PetDragItem : ScriptBase {
	public PetDlg2 petDlg;
	public DalleRix.ItemDB.ItemData itemData;

	State idle = new State("idle");
	State dragging = new State("dragging");

	void Start(){
		StartState(idle, OnIdle);
	}
	void Update () {
	
	}
	
	public void StartDrag(){
		StartState(dragging, OnDragging);
	}
	void OnMouseDown(){
		StartDrag();
	}
	IEnumerator OnIdle(State state){
		yield return null;
	}
	IEnumerator OnDragging(State state){
		Vector3 startpos = Input.mousePosition;
		startpos.z = -1000.0f;

		PetBase petModel = petDlg.petModel;
		petModel.lookIK = true;

		// Eat decides each frame whether the item has reached the mouth; on success ApplyItem then
		// OnEndDrag are sent and the coroutine ends early, skipping the code after the loop.
		while(Input.GetMouseButton(0)){
			Vector3 mousePos = Camera.main.ScreenPointToRay(Input.mousePosition).origin;
			mousePos.z = -1000.0f;
			petModel.lookTarget = transform.position;

			if(petModel!=null && petModel.Eat(transform)){
				petModel.lookIK = false;
				petDlg.SendMessage("ApplyItem",itemData);
				petDlg.SendMessage("OnEndDrag",itemData);
				Destroy(gameObject);
				yield break;
			}else{
				transform.position = mousePos;
			}
			yield return null;
		}

		if (LocalSettings.localLanguage == LocalSettings.LOCAL.CH)
		{

		}
		else
		{
			Vector3 endpos = Input.mousePosition;
			endpos.z = -1000.0f;
			float limitNoMoveDist = 20.0f;
			// Both points are screen pixels, so a release within 20 pixels of the press counts as
			// a tap.
			if (Vector3.Distance(endpos, startpos) < limitNoMoveDist)
			{
				Vector3 moveStartPos = Camera.main.ScreenPointToRay(Input.mousePosition).origin;
				moveStartPos.z = -1000.0f;
				float elapsedTime = 0.0f;
				float duration = 0.5f;

				while (elapsedTime <= duration)
				{
					// Squaring the clamped rate eases in: at 0.25 s of 0.5 s the item is a quarter
					// of the way to the mouth.
					float rate = Mathf.Clamp01(elapsedTime / duration);
					rate *= rate;
					Vector3 pos = Vector3.Lerp(moveStartPos, petModel.mouth.position, rate);
					pos.z = -1000.0f;
					transform.position = pos;

					elapsedTime += Time.deltaTime;
					yield return null;
				}
				petDlg.SendMessage("ApplyItem", itemData);
				Destroy(gameObject);
			}
		}
		// Reached after a tap or a plain release; OnEndDrag follows ApplyItem as on the eat path,
		// then look IK is cleared and petitemuseok is reset.
		petDlg.SendMessage("OnEndDrag",itemData);
		petModel.lookIK = false;
		Destroy(gameObject);

		SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.petitemuseok = 0;
	}
}
