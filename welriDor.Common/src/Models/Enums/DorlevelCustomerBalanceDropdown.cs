/*
 * Choices numbered 1 to 8; since no member is 0, the default value has no name.
 */
namespace welriDor.Common.Models.Enums
{
    public enum DorlevelCustomerBalanceDropdown
    {
        CustomerCode1 = 1,
        CustomerCode2 = 2,
        CustomerCode3 = 3,
        CustomerCode4 = 4,
        CustomerCode5 = 5,
        GroupCode = 6,
        ProjectCode = 7,
        PlasiyerCode = 8
    }
}
