// Stand-in for the ERP host SDK's plug-in description types (NAF.Plugin.LogoPlugins.Models): what a
// plug-in tells the host about itself and its widgets.
using System.Collections.Generic;

namespace NAF.Plugin.LogoPlugins.Models
{
    public class PluginInfo
    {
        public string PluginName { get; set; }
        public string PluginApiKey { get; set; }
        public string PluginDescription { get; set; }
        public int PluginVersion { get; set; }
        public string OnEvent { get; set; }
        public string ExecuteAction { get; set; }
        public string GetConfig { get; set; }
        public string GetExtension { get; set; }
        public string PluginIconBase64String { get; set; }
        public List<PluginWidgetInfo> Widgets { get; set; }
    }

    public class PluginWidgetInfo
    {
        public int tag { get; set; }
        public string name { get; set; }
        public string header { get; set; }
        public string description { get; set; }
        public string image { get; set; }
        public List<PluginWidgetSettings> settings { get; set; }
    }

    public class PluginWidgetSettings
    {
        public string name { get; set; }
        public string type { get; set; }
        public string value { get; set; }
    }
}
