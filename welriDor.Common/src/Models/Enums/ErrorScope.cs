/*
 * Groups errors by area; None is 0 and so is the default.
 */
namespace welriDor.Common.Models.Enums
{
    public enum ErrorScope
    {
        None,
        Idm,
        Validation,
        License,
        Tenant,
        Other
    }
}
