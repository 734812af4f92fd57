/*
 * Holds one filter text entry in ftext.
 */
using System;

namespace ServerCommon.DataTables
{
    public class AbuseTextFilter
    {
        public String ftext;
    }
}
