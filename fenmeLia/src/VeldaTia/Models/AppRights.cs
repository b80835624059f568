/*
 * Holds a plugin type number and a list of AppRight. The constructor starts with type 0 and an
 * empty list, so HasRights is false until rights are added.
 */
using fenmeLia.VeldaTia.Common;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace fenmeLia.VeldaTia.Models
{
    [ClassInterface(ClassInterfaceType.None)]
    public class AppRights : BaseSerializer<AppRights>
    {
        public AppRights()
        {
            plugintype = 0;

            rights = new List<AppRight>();
        }
        public int plugintype
        {
            get;
            set;
        }

        public List<AppRight> rights
        {
            get;
            set;
        }

        /// <summary>
        /// False when the list is empty or when the setter has replaced it with null.
        /// </summary>
        public bool HasRights()
        {
            if (rights != null && rights.Any())
            {
                return true;
            }
            return false;
        }
    }
}
