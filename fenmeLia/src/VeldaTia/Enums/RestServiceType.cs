/*
 * Names two REST back ends, numbered 0 and 1 in the order they are declared.
 */
namespace fenmeLia.VeldaTia.Enums
{
    public enum RestServiceType
    {
        LogoObjectsRestService,
        NetOpenXRestService
    }
}
