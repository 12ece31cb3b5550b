/*
 * Defines a costume cap of 32 and a nested CostumeData type with a static lookup by pet number and
 * costume.
 */
namespace DalleRix
{
	public class CostumeDB
	{
		public static readonly int MaxCostume = 32;

		private CostumeData[] costumes0 = new CostumeData[]
		{
			new CostumeData
			{
			}
		};

		public class CostumeData
		{
		}
		
		public static CostumeData GetCostumeData(int petnum, int costume)
		{
			return null;
		}
	}
}
