/*
 * Message kinds numbered implicitly from None at 0 to Equipment at 18, so the order sets each
 * value.
 */
namespace DalleRix
{
	public enum MsgType
	{
		None = 0, 
		Life,
		Cash,
		Coin,
		Pet,
		BoastLevelUp,
		BoastRankingUp,
		BoastHighScore,
		Present,
		Notice,
		Event,
		Test,
		ChallangeAlert,
		Addfriend,
		PetHome,
		Request_Accept,
		Request,
		Send,
		Equipment,
			
	}
}
