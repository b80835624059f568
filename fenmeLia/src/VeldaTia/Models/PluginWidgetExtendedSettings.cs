/*
 * Extends PluginWidgetSettings from the plugin library with one description string.
 */
using NAF.Plugin.LogoPlugins.Models;

namespace fenmeLia.VeldaTia.Models
{
    public class PluginWidgetExtendedSettings : PluginWidgetSettings
    {
        /// <summary>
        /// Bu özellik doldurulmak zorundadır.
        /// </summary>
        public string description
        {
            get;
            set;
        }
    }
}
