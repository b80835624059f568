// Stand-in for the ERP host SDK's plug-in helper (NAF.Plugin.LogoPlugins.Helpers.PluginHelper):
// resolves a plug-in's dependencies from its own folder and names the handles the host and the
// plug-in exchange when a widget is shown.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace NAF.Plugin.LogoPlugins.Helpers
{
    public static class PluginHelper
    {
        /// <summary>
        /// Lets assemblies that lie beside the named plug-in, not beside the host, be loaded.
        /// </summary>
        public static void InitializeLogoPluginAssemblyResolver(string pluginName)
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                var plugin = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == pluginName);
                if (plugin == null || string.IsNullOrEmpty(plugin.Location)) return null;
                var file = Path.Combine(Path.GetDirectoryName(plugin.Location), new AssemblyName(args.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
        }

        /// <summary>The name under which ShowWidget's request carries the host window's handle.</summary>
        public static string GetRequestParentTag()
        {
            return "parentHandle";
        }

        /// <summary>The answer to ShowWidget: the plug-in window's handle.</summary>
        public static string GetPluginHandle(string handle)
        {
            return new JObject { ["pluginHandle"] = handle }.ToString();
        }
    }
}
