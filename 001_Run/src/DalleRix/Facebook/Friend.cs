/*
 * Plain mutable data holders for a social profile. FacebookInfo carries an id, name, Picture and
 * Friends; Friends holds a list of Friend entries plus Paging; Picture wraps PictureData with an
 * image url and a silhouette flag. Each property only reads and writes its backing field, and
 * every reference starts null until assigned.
 */
using System.Collections.Generic;
using System.Collections;

namespace DalleRix {
	/// <summary>
	/// Holds the next and previous page cursors of a friend list as raw strings; either may be
	/// null.
	/// </summary>
	public class Paging {
		string _next;
		string _prev;
		public Paging()	{}
		
		public string next {
				get { return _next; }
				set { _next = value; }
		}

		public string prev {
				get { return _prev; }
				set { _prev = value; }
		}
	}
	
	public class Friend {
		string		_id;
		string		_name;
		Picture		_picture;
		
	public Friend()
	{}
	public string id
	{
			get { return _id; }
			set { _id = value; }
	}

	public string name
	{
			get { return _name; }
			set { _name = value; }
	}

	public Picture picture
	{
			get { return _picture; }
			set { _picture = value; }
	}
	}
	
	
	
	/// <summary>
	/// data and paging stay null until set, because the constructor does not create an empty list.
	/// </summary>
	public class Friends {
		IList<Friend>	_data;
		Paging				_paging;
		
		public Friends()
		{}
		
		public IList<Friend> data
		{
				get { return _data; }
				set { _data = value; }
		}

		public Paging paging
		{
				get { return _paging; }
				set { _paging = value; }
		}
	}
	
	public class PictureData {
		string		_url;
		bool		_is_silhouette;
		
		public PictureData()
		{}
		public string url
		{
			get { return _url; }
			set { _url = value; }
		}

		public bool is_silhouette
		{
			get { return _is_silhouette; }
			set { _is_silhouette = value; }
		}
	}
	
	public class Picture {
		PictureData		_data;
		
		public Picture()
		{}
		
		public PictureData data
		{
			get { return _data; }
			set { _data = value; }
		}
	}

	public class FacebookInfo {
		string		_id;
		string		_name;
		Picture		_picture;
		Friends		_friends;
		
		public FacebookInfo() 
		{}
		
		public string id
		{
			get { return _id; }
			set { _id = value; }
		}

		public string name
		{
			get { return _name; }
			set { _name = value; }
		}

		public Picture picture
		{
			get { return _picture; }
			set { _picture = value; }
		}

		public Friends friends
		{
			get { return _friends; }
			set { _friends = value; }
		}
	}
}
