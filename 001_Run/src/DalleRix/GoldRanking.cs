/*
 * A plain field holder for one ranking entry's useridx, nickname, point and profileimg.
 */
namespace DalleRix
{
	public class GoldRanking
	{
		public long useridx;
		public string nickname;
		public int point;
		public string profileimg;
	}
}
