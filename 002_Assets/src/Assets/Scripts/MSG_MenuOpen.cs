using UnityEngine;

/*
 * 이것은 메시지 다이얼로그 <메뉴버튼클릭했을경우> 스크립트
 */
public class MSG_MenuOpen : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{	
	}

	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// OK only closes this dialog; nothing else changes.
	/// </summary>
	void Btn_Ok_Pressed()
	{
		Dialog.Close( gameObject );
	}
}
