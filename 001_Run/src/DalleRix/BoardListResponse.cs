/*
 * Holds a board reply: a list of events plus single notice and qt items, all filled by DoParse
 * from the parsed table through JsonHelper.
 */
using System.Collections;
using System.Collections.Generic;

namespace DalleRix
{
	public class BoardListResponse : Response 
	{
		private List<BoardListItem> _events;
		public List<BoardListItem> events	
		{
			get { return _events;	}
			set { _events = value; }
		}
		
		private BoardListItem _notice;
		public BoardListItem notice	
		{
			get { return _notice;	}
			set { _notice = value; }
		}
		
		private BoardListItem _qt;
		public BoardListItem qt	
		{
			get { return _qt;	}
			set { _qt = value; }
		}
		
		/// <summary>
		/// Each property is read from the key that matches its name, so the table must use those
		/// exact keys.
		/// </summary>
		public override void DoParse(Hashtable table)
		{
			events = JsonHelper.ReadList<BoardListItem>(table, "events");
			notice = JsonHelper.ReadObject<BoardListItem>(table, "notice");
			qt = JsonHelper.ReadObject<BoardListItem>(table, "qt");
		}
	}
}
