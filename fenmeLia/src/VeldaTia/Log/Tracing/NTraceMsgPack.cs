using System;

namespace fenmeLia.VeldaTia.Log.Tracing
{
    /// <summary>
    /// One trace message with its category and the exception it tells of.
    /// </summary>
    public class NTraceMsgPack
    {
        public string Message { get; set; }

        public string Category { get; set; }

        public Exception Ex { get; set; }

        public string GetCategoryString()
        {
            return Category;
        }

        public override string ToString()
        {
            return Message;
        }
    }
}
