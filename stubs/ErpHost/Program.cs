// Stand-in for the ERP desktop host program that loads the plug-in (the ERP itself is not to be had
// here): a main window, the host's side of the plug-in calls (LPlugin.LogoPluginHost over
// host-settings.json) and the plug-in's start as the host makes it. It loads fenmeLia.dll (beside it,
// or the file the first argument names), creates fenmeLia.AppInit, hands it the host, reads its
// widgets and shows the first one with the main window as parent, then runs the message loop.
// A second argument names another host settings file.
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using LPlugin;
using NAF.Plugin.LogoPlugins.Helpers;
using Newtonsoft.Json.Linq;

namespace ErpHost
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            var pluginFile = args.Length > 0 ? Path.GetFullPath(args[0]) : Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "fenmeLia.dll");
            var plugin = (ILogoPlugin)Assembly.LoadFrom(pluginFile).CreateInstance("fenmeLia.AppInit");
            plugin.SetHost(new LogoPluginHost(args.Length > 1 ? args[1] : null));
            var widget = JArray.Parse(plugin.GetWidgets())[0];

            var mainWindow = new Form { Text = "ERP", WindowState = FormWindowState.Maximized };
            mainWindow.Shown += (sender, e) => plugin.ShowWidget(new JObject
            {
                [PluginHelper.GetRequestParentTag()] = mainWindow.Handle.ToInt64(),
                ["tag"] = widget["tag"]
            }.ToString());
            Application.Run(mainWindow);
        }
    }
}
