namespace fenmeLia.VeldaTia.Enums
{
    /// <summary>
    /// The ERP module that AppHelper.OpenDorlevelForm opens (its formId).
    /// </summary>
    public enum ModuleType
    {
        CariHesap = 1
    }

    /// <summary>
    /// The program of that module (its refId).
    /// </summary>
    public enum FormType
    {
        CariHesapHareketleri = 2
    }
}
