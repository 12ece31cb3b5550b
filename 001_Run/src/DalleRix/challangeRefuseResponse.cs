/*
 * Also reads only challangeList as a ChallangeInfo list, matching the two other challenge replies
 * line for line.
 */
using System.Collections;
using System.Collections.Generic;

namespace DalleRix
{
    public class challangeRefuseResponse : Response
    {
        List<ChallangeInfo> _challangeList;
        public List<ChallangeInfo> challangeList
        {
            set { _challangeList = value; }
            get { return _challangeList; }
        }
        /// <summary>
        /// No other key in the table is read, so any extra keys are ignored.
        /// </summary>
        public override void DoParse(Hashtable table)
        {
            challangeList = JsonHelper.ReadList<ChallangeInfo>(table, "challangeList");
        }
    }
}
