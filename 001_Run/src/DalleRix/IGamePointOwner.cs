/*
 * Gives implementing types settable integer cash, coin and life counts.
 */
namespace DalleRix
{
	public interface IGamePointOwner
	{
		int cash {get; set;}
		int coin {get; set;}
		int life {get; set;}
	}
}
