/*
 * Integration kinds with None as 0, the default for unset fields.
 */
namespace welriDor.Common.Models
{
    public enum IntegrationType
    {
        None = 0,
        WebService = 1,
        Bkm = 2
    }
}
