/*
 * Family records filled from a decoded JSON Hashtable through the IJsonObject Parse method.
 * FamilySimpleInfo reads each scalar field by its own key with JsonHelper, FamilyInfo adds the
 * member list on top of that, and ListFamilyResponse reads a list of FamilySimpleInfo entries.
 */
using System.Collections.Generic;
using System.Collections;

namespace DalleRix
{
public class FamilySimpleInfo : IJsonObject {
	public long familyId { get; set; }
	public string familyname{ get; set;}
	public long masterid{ get; set; }
	public string mastername{ get; set;}
	public int membernum{ get; set; }
	public int rank{ get; set; }
	public int score{ get; set; }
	public int markid{ get; set; }
	public string custommarkurl{ get;set;}
	/// <summary>
	/// Virtual so that FamilyInfo can extend the same table read with its members list.
	/// </summary>
	public virtual void Parse (Hashtable table) {
		familyId = JsonHelper.ReadLong (table, "familyId");
		familyname = JsonHelper.ReadString (table, "familyname");
		masterid = JsonHelper.ReadLong (table, "masterid");
		mastername = JsonHelper.ReadString (table, "mastername");
		membernum = JsonHelper.ReadInt (table, "membernum");
		rank = JsonHelper.ReadInt (table, "rank");
		score = JsonHelper.ReadInt (table, "score");
		markid = JsonHelper.ReadInt (table, "markid");
		custommarkurl = JsonHelper.ReadString (table, "custommarkurl");
	}
}

public class FamilyInfo : FamilySimpleInfo {
	public List<UserInfo> members { get; set; }
	/// <summary>
	/// Calls base.Parse first so the shared family fields are filled from the same table before the
	/// members key is read.
	/// </summary>
	public override void Parse (Hashtable table) {
		base.Parse (table);
		members = JsonHelper.ReadList<UserInfo> (table, "members");
	}
}

public class ListFamilyResponse : IJsonObject {

	public List<FamilySimpleInfo> families { get; set; }

	public virtual void Parse (Hashtable table) {
		families = JsonHelper.ReadList<FamilySimpleInfo> (table, "families");
	}
}
}
