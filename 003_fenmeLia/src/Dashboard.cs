using NAF.Plugin.UI;

namespace fenmeLia
{
    /// <summary>
    /// The plug-in's main form, which the host opens as its widget.
    /// </summary>
    public partial class Dashboard : LogoBaseForm
    {
    }
}
