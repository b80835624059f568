using fenmeLia.VeldaTia.Common;

namespace fenmeLia.VeldaTia.Models
{
    /// <summary>
    /// A GetConfig request: the config type, and for plug-in scoped answers the progid and widget tag.
    /// </summary>
    public class WidgetConfigReq : BaseSerializer<WidgetConfigReq>
    {
        public string type { get; set; }

        public string progid { get; set; }

        public int tag { get; set; }
    }
}
