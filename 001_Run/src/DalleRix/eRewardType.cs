/*
 * Reward kinds: None at 0, then cash, coin and coupon at 1 to 3.
 */
namespace DalleRix
{
	public enum eRewardType
	{
		None = 0,
		eCash,
		eCoin,
		eCoupon
	}	
}
