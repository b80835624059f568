/*
 * Dropdown choices numbered 1 to 11 with no zero member, so a default value matches no named
 * choice.
 */
namespace welriDor.Common.Models.Enums
{
    public enum CustomerBalanceDropdown
    {
        SpeCode1 = 1,
        SpeCode2 = 2,
        SpeCode3 = 3,
        SpeCode4 = 4,
        SpeCode5 = 5,
        Department = 6,
        Workplace = 7,
        TradingGrp = 8,
        Salesman = 9,
        CustomerAuthCode = 10,
        ProjectCode = 11
    }
}
