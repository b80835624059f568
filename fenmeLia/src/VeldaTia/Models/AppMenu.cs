/*
 * Holds six settable values for a menu entry and has no behavior. Unlike most models here, it does
 * not derive from BaseSerializer.
 */
namespace fenmeLia.VeldaTia.Models
{
    public class AppMenu
    {
        public int type
        {
            get;
            set;
        }
       
        public int tag
        {
            get;
            set;
        }

        public string parentprogid
        {
            get;
            set;
        }

        public int parentid
        {
            get;
            set;
        }

        public string name
        {
            get;
            set;
        }

        public string image
        {
            get;
            set;
        }
    }
}
