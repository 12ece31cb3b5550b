/*
 * Holds an invite reply: an invite count plus message, notice and webview lists, all filled by
 * DoParse from keys named like the properties.
 */
using System.Collections;
using System.Collections.Generic;

namespace DalleRix
{
	public class kakaoInviteResponse : Response 
	{
		private int _invitecount;
		public int invitecount	
		{
			get { return _invitecount;	}
			set { _invitecount = value; }
		}

		private List<MessageInfo> _messageList;
		public List<MessageInfo> messageList
		{
			get { return _messageList;	}
			set { _messageList = value; }
		}
		
		private List<BoardListItem> _notices;
		public List<BoardListItem> notices
		{
			get { return _notices;	}
			set { _notices = value; }
		}
		
		private List<string> _webviews;
		public List<string> webviews	
		{
			get { return _webviews;	}
			set { _webviews = value; }
		}
		
		/// <summary>
		/// webviews holds plain strings, so it uses ReadStringList instead of the typed ReadList
		/// used for messages and notices.
		/// </summary>
		public override void DoParse(Hashtable table)
		{
			invitecount = JsonHelper.ReadInt(table, "invitecount");
			messageList = JsonHelper.ReadList<MessageInfo>(table, "messageList");
			notices = JsonHelper.ReadList<BoardListItem>(table, "notices");
			webviews = JsonHelper.ReadStringList(table, "webviews");
		}
	}
}
