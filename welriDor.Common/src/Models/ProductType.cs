namespace welriDor.Common.Models
{
    /// <summary>
    /// Tiger and Dorlevel share their numbers with Product, so casts between the two keep meaning.
    /// </summary>
    public enum ProductType
    {
        JalnoNia = 1,
        Tiger = 2,
        Dorlevel = 3,
        JPlatform = 4,
        SaasERP = 5,
    }
}
