/*
 * Names five list kinds, oh through recommend, valued 0 to 4.
 */
namespace DalleRix
{
	public enum ListType
	{
		oh,
		coupon,
		friend,
		total,
		recommend
	}
}
