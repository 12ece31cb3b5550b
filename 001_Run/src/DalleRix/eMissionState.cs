/*
 * Mission states from none at 0 through rewardWait at 3.
 */
namespace DalleRix
{
	public enum eMissionState
	{
		none = 0,
		complete,
		proceed,
		rewardWait
	}	
}
