namespace fenmeLia.VeldaTia.Models
{
    /// <summary>
    /// A user count the host keeps for this plug-in.
    /// </summary>
    public class UserCount
    {
        public int count { get; set; }
    }
}
