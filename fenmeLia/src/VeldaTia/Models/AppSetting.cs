/*
 * GetAppSettingConfig deserializes the host's appInfo reply into this type. Note that
 * MainFormHandle is stored as an int, not an IntPtr.
 */
using fenmeLia.VeldaTia.Common;
using System.Runtime.InteropServices;

namespace fenmeLia.VeldaTia.Models
{
    [ClassInterface(ClassInterfaceType.None)]
    public class AppSetting : BaseSerializer<AppSetting>
    {
        public string name
        {
            get;
            set;
        }

        public string group
        {
            get;
            set;
        }

        public int MainFormHandle
        {
            get;
            set;
        }
    }
}
