/*
 * Builds the FriendAddBox dialog by creating the "FriendAddBox" object through Factory and
 * returning its FriendAddBox component.
 */
using UnityEngine;

public class FriendAddBoxCreator : ICreateDelegator<FriendAddBox>
{
	#region implement ICreateDelegator interface
	public FriendAddBox Create ()
	{
		GameObject dlg = Factory.Create("FriendAddBox");
		return dlg.GetComponent<FriendAddBox>();
	}
	#endregion
}
