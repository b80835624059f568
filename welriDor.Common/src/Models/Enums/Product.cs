/*
 * Tiger and Dorlevel carry the same numbers as in ProductType; 0 matches no member.
 */
namespace welriDor.Common.Models.Enums
{
    public enum Product
    {
        Tiger = 2,
        Dorlevel = 3,
    }
}
