/*
 * Two sources for user currency data: ERP is 0 and the default, and MB is 1.
 */
namespace welriDor.Common.Models
{
    public enum UserCurrencyResourceType
    {
        ERP,
        MB
    }
}
