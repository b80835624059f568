using System.Collections.Generic;
using NAF.Plugin.LogoPlugins.Models;

namespace fenmeLia.VeldaTia.Models
{
    /// <summary>
    /// A widget's settings as the host keeps them.
    /// </summary>
    public class Widget
    {
        public List<PluginWidgetSettings> settings { get; set; }
    }
}
