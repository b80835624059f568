namespace fenmeLia.VeldaTia.Models
{
    /// <summary>
    /// A right of this plug-in that the user holds.
    /// </summary>
    public class UserRight : AppRight
    {
    }
}
