/*
 * Pairs an integer tag with a description and has no behavior.
 */
namespace fenmeLia.VeldaTia.Models
{
    public class AppRight
    {
        public int tag
        {
            get;
            set;
        }
        public string description
        {
            get;
            set;
        }
    }
}
