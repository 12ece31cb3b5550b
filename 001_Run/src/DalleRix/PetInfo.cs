/*
 * Models a pet's state and loads it from a parsed table. PetInfo stores the five stats joy,
 * setiety, health, clean and awake in one float array indexed by constants. Id, number, sleep
 * flag, experience, update time, color and highscore1fail are kept in plain fields. Level and
 * experience rate are not stored but computed by PetManager from the instance. A static Init fills
 * shared item entries from ItemDB once, and it must run before those static fields are read.
 */
using System.Collections;

namespace DalleRix
{
	public interface IPet
	{
		float exp { get; set; }
		float joy { get; set; }
		float setiety { get; set; }
		float health { get; set; }
		float clean { get; set; }
		float awake { get; set; }
		bool sleeping { get; set; }
		long lastupdatetime { get; set; }
	}
	
	public interface IPetOwner
	{
		int ownedpets { get; set; }
	}
	
	public interface IPetHomeInfo
	{
		string curhomeindex { get; set; }
		string havehomeindexs { get; set; }
		string equiphomeitems { get; set; }
		string havehomeitems { get; set; }
	}

	public class PetInfo : IJsonObject, IPet
	{
		public const int LowStandard = 30;
		public const int HighStandard = 80;

		public const int eJoy = 0;
		public const int eSetiety = 1;
		public const int eHealth = 2;
		public const int eClean = 3;
		public const int eAwake = 4;
		
		public const int eMax = 5;
		
		/// <summary>
		/// Sized by eMax, so a new stat needs its own index below eMax and eMax raised by one; for
		/// example, eAwake is 4, the last of five slots.
		/// </summary>
		private float[] val = new float[eMax];
		
		/// <summary>
		/// Shared by all instances; Init sets it to true so that later calls return at once.
		/// </summary>
		public static bool inited = false;
		/// <summary>
		/// These static items stay null until Init assigns them.
		/// </summary>
		public static ItemDB.ItemData Pet_Sleep;
		public static ItemDB.ItemData Pet_Awake;
		public static ItemDB.ItemData Pet_PlayGame;
		public static ItemDB.ItemData Pet_Init;
		
		public static ItemDB.ItemData Pet_CleanHigh;
		public static ItemDB.ItemData Pet_CleanLow;

		public static ItemDB.ItemData Pet_AwakeHigh;
		public static ItemDB.ItemData Pet_AwakeLow;
		
		public static ItemDB.ItemData Pet_SetietyHigh;
		public static ItemDB.ItemData Pet_SetietyLow;

		public static ItemDB.ItemData Pet_JoyHigh;
		public static ItemDB.ItemData Pet_JoyLow;	
			
		public static ItemDB.ItemData Pet_HealthHigh;
		public static ItemDB.ItemData Pet_HealthLow;

		public static void Init()
		{
			if(inited)
			{
				return;
			}
			
			// The flag is set before the lookups, so if a lookup throws, later calls still return
			// without retrying.
			inited = true;	
			
			// Each entry is fetched by a name equal to its field name.
			Pet_Sleep =  ItemDB.GetItemData("Pet_Sleep");	
			Pet_Awake =  ItemDB.GetItemData("Pet_Awake");	
			Pet_PlayGame =  ItemDB.GetItemData("Pet_PlayGame");	
			Pet_Init =  ItemDB.GetItemData("Pet_Init");

			Pet_CleanHigh =  ItemDB.GetItemData("Pet_CleanHigh");
			Pet_CleanLow =  ItemDB.GetItemData("Pet_CleanLow");

			Pet_AwakeHigh =  ItemDB.GetItemData("Pet_AwakeHigh");
			Pet_AwakeLow =  ItemDB.GetItemData("Pet_AwakeLow");

			Pet_SetietyHigh =  ItemDB.GetItemData("Pet_SetietyHigh");	
			Pet_SetietyLow =  ItemDB.GetItemData("Pet_SetietyLow");	

			Pet_JoyHigh =  ItemDB.GetItemData("Pet_JoyHigh");	
			Pet_JoyLow =  ItemDB.GetItemData("Pet_JoyLow");	

			Pet_HealthHigh =  ItemDB.GetItemData("Pet_HealthHigh");	
			Pet_HealthLow =  ItemDB.GetItemData("Pet_HealthLow");	
		}
		
		private long _petid;
		public  long petid { get	{ return _petid;	}	set	{ _petid  = value; }}
		
		private int _petnum;
		public  int petnum { get	{ return _petnum;	}	set	{  _petnum  = value; }}
		
		/// <summary>
		/// The five stat properties read and write val slots instead of separate fields.
		/// </summary>
		public  float joy	{ get	{ return val[eJoy];		}	set	{  val[eJoy]  = value; }} 
		public  float setiety	{ get	{ return val[eSetiety]  ;	}	set	{  val[eSetiety]   = value; }}
		public  float health	{ get	{ return val[eHealth];		}	set	{  val[eHealth]  = value; }}
		public  float clean	{ get	{ return val[eClean];		}	set	{  val[eClean]  = value; }}
		public  float awake	{ get	{ return val[eAwake];		}	set	{  val[eAwake]  = value; }}
		
		private bool _sleeping;
		public  bool sleeping { get	{ return _sleeping;	}		set	{  _sleeping = value; }}
		
		private float _exp;
		public  float exp { get	{ return _exp;	}		set	{  _exp = value; }}

		private long _lastupdatetime;
		public  long lastupdatetime { get	{ return _lastupdatetime;	}		set	{  _lastupdatetime = value; }}
		
		private int _nowpetcolor;
		public  int nowpetcolor { get	{ return _nowpetcolor;	}		set	{  _nowpetcolor = value; }}
		
		private int _highscore1fail;
		public  int highscore1fail { get	{ return _highscore1fail;	}		set	{  _highscore1fail = value; }}
		
		/// <summary>
		/// Computed by PetManager from this pet on each read, never stored or parsed.
		/// </summary>
		public int level { get { return PetManager.GetLevel(this); } }
		
		/// <summary>
		/// One below level, so level 1 gives 0 and level 3 gives 2.
		/// </summary>
		public int modelSize
		{
			get { return level-1; }
		}

		public float expRate
		{
			get{ return PetManager.GetExpRate(this); }
		}

		/// <summary>
		/// Virtual so subtypes can read more keys; each property comes from the key with its own
		/// name, including setiety.
		/// </summary>
		public virtual void Parse(Hashtable table)
		{
			petid = JsonHelper.ReadLong(table, "petid");
			petnum = JsonHelper.ReadInt(table, "petnum");
			joy = JsonHelper.ReadFloat(table, "joy");
			setiety = JsonHelper.ReadFloat(table, "setiety");
			health = JsonHelper.ReadFloat(table, "health");
			clean = JsonHelper.ReadFloat(table, "clean");
			awake = JsonHelper.ReadFloat(table, "awake");
			sleeping = JsonHelper.ReadBool(table, "sleeping");
			exp = JsonHelper.ReadFloat(table, "exp");
			lastupdatetime = JsonHelper.ReadLong(table, "lastupdatetime");
			nowpetcolor = JsonHelper.ReadInt(table, "nowpetcolor");
			highscore1fail = JsonHelper.ReadInt(table, "highscore1fail");
		}
		
		/// <summary>
		/// A petid of 0 counts as no pet, so any nonzero id passes.
		/// </summary>
		public bool IsValid()
		{
			return petid != 0;
		}	
	}
}
