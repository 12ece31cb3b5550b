/**
 * 메시지 버튼
 * 
 * 새 메시지가 도착하면 알림 아이콘이 나타난다.
 */
using UnityEngine;
using DalleRix;

public class MessageBtn : MonoBehaviour , IMyInfoChangeSubscriber
{
	GameObject newIcon;
	
	// Use this for initialization
	void Start()
	{
		newIcon = transform.FindChild("NewIcon").gameObject;
				
		GameManager.instance.SubscribeMyInfoChanged(this);
		
		// The subscription only reports later changes, so the icon is synced once with the current
		// state here.
		OnMyInfoChanged();
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	public void OnMyInfoChanged()
	{
		newIcon.SetActive( GameManager.instance.HasUnreadMessage() );
	}
}
