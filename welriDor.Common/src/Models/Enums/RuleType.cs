/*
 * Numbered from 1, so 0 matches no member.
 */
namespace welriDor.Common.Models.Enums
{
    public enum RuleType
    {
        Detay = 1,
        Genel = 2
    }
}
