/*
 * Response whose DoParse ignores the table, so it carries no fields.
 */
using System.Collections;

namespace DalleRix
{
	public class NullResponse : Response 
	{
		public override void DoParse(Hashtable table) { }
	}
}
