/*
 * Contract for types that load their fields from a parsed Hashtable.
 */
using System.Collections;

namespace DalleRix
{
	public interface IJsonObject
	{
		void Parse(Hashtable table);
	}	
}
