/*
 * Payload for AppHelper.OpenLookUp, which serializes it and places the text in
 * HostExecutionReq.NetLookUp. It names the view, filter, caption, return control and return index,
 * plus the columns to show.
 */
using fenmeLia.VeldaTia.Common;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace fenmeLia.VeldaTia.Models
{
    [ClassInterface(ClassInterfaceType.None)]
    public class DorlevelNetLookUp : BaseSerializer<DorlevelNetLookUp>
    {
        /// <summary>
        /// Starts with an empty list, so callers can add columns without creating the list first.
        /// </summary>
        public DorlevelNetLookUp()
        {
            LookUpFields = new List<DorlevelLookUpFields>();
        }
        public string ReturnControlName
        {
            get;
            set;
        }

        public string WhereClause
        {
            get;
            set;
        }

        public string ViewName
        {
            get;
            set;
        }

        public string LookUpCation
        {
            get;
            set;
        }

        public int ReturnIndex
        {
            get;
            set;
        }

        public List<DorlevelLookUpFields> LookUpFields
        {
            get;
            set;
        }
    }
}
