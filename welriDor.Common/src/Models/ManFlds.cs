/*
 * Describes one ModuleNr and Nr with a Caption and its doc types, which are held as key/value
 * pairs in a list that starts empty.
 */
using welriDor.Common.Models.DBS;
using welriDor.Common.Models.Visa;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace welriDor.Common.Models
{
    public class ManFlds
    {
        public int ModuleNr { get; set; }
        public string Nr { get; set; }
        public string Caption { get; set; }

        public List<GenericKeyValue> DocTypes { get; set; } = new List<GenericKeyValue>();
    }
}
