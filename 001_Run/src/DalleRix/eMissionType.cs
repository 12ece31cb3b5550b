/*
 * Mission kinds; the trailing comments give each implicit value, with none at 0.
 */
namespace DalleRix
{
	public enum eMissionType
	{
		none = 0,
		gameScore,
		friendsCount,
		hasPet,
		hasAllPet,//4
		playCount,
		playCountWithPet,//6
		
		stageCount,//7
		coinCount,//8
		
		itemUse_Pet,//9
	}	
}
