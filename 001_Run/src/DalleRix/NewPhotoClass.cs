/*
 * Packs owned photos into one int as bit flags. Each Photo_g_n property is a distinct power of two
 * from 1 to 16384, and the helpers test and set those bits.
 */
namespace DalleRix
{
	public static class NewPhotoClass
	{
		
		
		
		static public int startValue
		{
			get
			{
				// 1 + 8 + 64 + 512 + 4096 = 4681, which is the first photo of each of the five
				// groups set at once.
				return		 Photo_1_1
											+ Photo_2_1
											+ Photo_3_1
											+	Photo_4_1
											+	Photo_5_1;
			}
		}
		
		static public int Photo_1_1
		{
			get
			{
				return  1;
			}
		}
		
		static public int Photo_1_2
		{
			get
			{
				return  2;
			}
		}
		
		static public int Photo_1_3
		{
			get
			{
				return  4;
			}
		}
		
		
		static public int Photo_2_1
		{
			get
			{
				return  8;
			}
		}
		
		static public int Photo_2_2
		{
			get
			{
				return  16;
			}
		}
		
		static public int Photo_2_3
		{
			get
			{
				return  32;
			}
		}
		
		static public int Photo_3_1
		{
			get
			{
				return  64;
			}
		}
		
		static public int Photo_3_2
		{
			get
			{
				return  128;
			}
		}
		
		static public int Photo_3_3
		{
			get
			{
				return  256;
			}
		}
		
		static public int Photo_4_1
		{
			get
			{
				return  512;
			}
		}
		
		static public int Photo_4_2
		{
			get
			{
				return  1024;
			}
		}
		
		static public int Photo_4_3
		{
			get
			{
				return  2048;
			}
		}
		
		static public int Photo_5_1
		{
			get
			{
				return  4096;
			}
		}
		
		static public int Photo_5_2
		{
			get
			{
				return  8192;
			}
		}
		
		static public int Photo_5_3
		{
			get
			{
				return  16384;
			}
		}

		
		static public bool isHasPhoto(int orgValue, int photoIndex)
		{

			// True only when every bit of photoIndex is set in orgValue, so isHasPhoto(16, 16) is
			// true and isHasPhoto(16, 8) is false. A photoIndex of 0 always passes.
			if (photoIndex == (orgValue & photoIndex))
				return true;

			
			return false;
		}


		static public int addPhoto(int orgValue, int addPhotoIndex)
		{
			// Bitwise OR, so adding a photo that is already present leaves the value unchanged.
			return orgValue | addPhotoIndex;
		}

		
		
	}
}
