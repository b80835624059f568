/*
 * Serves as the entry class that a host application loads as a plugin through COM. The constructor
 * fills a static PluginInfo, and most interface members just hand back its fields. The host must
 * call SetHost before GetConfig or ShowWidget, because config and theme lookups go through the
 * static _Host that SetHost stores; the same host is also passed to AppHelper. Events and actions
 * are deserialized and forwarded to AppHelper, and their replies are fixed strings. ShowWidget
 * sets culture, theme colors and logging, makes sure the WebView2 libraries sit one folder above
 * the plugin, then opens a Dashboard inside the form handle named in the request.
 */
using fenmeLia.VeldaTia;
using fenmeLia.VeldaTia.Common;
using fenmeLia.VeldaTia.Enums;
using fenmeLia.VeldaTia.Log;
using fenmeLia.VeldaTia.Log.Tracing;
using fenmeLia.VeldaTia.Models;
using fenmeLia.Process;
using Microsoft.Web.WebView2.Core;
using NAF.Plugin.LogoPlugins.Helpers;
using NAF.Plugin.LogoPlugins.Models;
using NAF.Plugin.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

namespace fenmeLia
{
    /// <summary>
    /// The fixed GUID lets COM find this class, and _progId below repeats its full name, namespace
    /// included, for AppHelper.Load.
    /// </summary>
    [Guid("e0c6019d-3850-4f4a-aad9-d74540da5f09"), ComVisible(true)]
    public class AppInit : LPlugin.ILogoPlugin
    {
        /// <summary>
        /// This is static and is replaced each time an instance is built, so every member reads
        /// whatever the latest constructor set up.
        /// </summary>
        public static PluginInfo PluginInfo;

        public AppInit()
        {
            // This is the constructor's first statement, so the resolver is registered before the
            // rest of the constructor runs.
            PluginHelper.InitializeLogoPluginAssemblyResolver("fenmeLia");

            PluginInfo = new PluginInfo()
            {
                PluginName = "Online Hesap Özeti Uygulaması",
                PluginApiKey = "{\"key\":\"<PLUGIN_API_KEY>\"}",
                PluginDescription = "Online Hesap Özeti Uygulaması",
                PluginVersion = 2,
                OnEvent = "{}",
                ExecuteAction = "{}",
                GetConfig = "{\"type\":\"user\"}",
                PluginIconBase64String = "iVBORw0KGgoAAAANSUhEUgAAADAAAAAwCAYAAABXAvmHAAAAAXNSR0IArs4c6QAAAERlWElmTU0AKgAAAAgAAYdpAAQAAAABAAAAGgAAAAAAA6ABAAMAAAABAAEAAKACAAQAAAABAAAAMKADAAQAAAABAAAAMAAAAADbN2wMAAADyElEQVRoBe1afUgUQRR/u/dRlx/Zd6ciGlkWRJRaEFFKZWqRUmFEEv4R9Fd/9I8RkUkfBkZQUFQWJBJUBFlQaFp0RWJgZSZiGImEphlaEd7pfXjNrN3enXc7zOwsdQsO3O3se29mfr97783szY4AuMy+lQgedyUIkAVer1WSReqXIPSDF2xgMJbCcHGvMAHe1YZpRCpmBVzDYDCtNIB5x1VksEbBKJLFFhwtohQ2kQyThA2FvBjxMU8iIHmAZKADnagDjESIuidgJNILozx6eAUcOrgMrAtnhNHSib4NOqC07A3U3PlM14BgxUSgqDAZKk6kE7qjUy2Yb4HqK+vBbBbhRs0nukYKVkwE8rYkyN2MjLjgqa0fnK5xWUZTSU6KhszVc0EQBKi6uE5qwkOCiUBUlEnGmL29Hlpah+R7lsqB/akSeC1IMBEIBKkWPO7D94tjD/CSUE0gkIyaulYkuAkYDYKUjLQkRkc9MO6dsA5HorfPDvXP+mi7A24C7c0FkLYkjnrAF68GIAvlj69gErPipkHlyQwpnIr3LGIiwL2QJVijfFiorvHWifVj6eJY2f7y9U65bjYb5DpNhZtAuEFOn2sDPEtdqvIDC7QzGQVoasiXRXaHR66zVrhDaPKADx9/geNnWiWxDYULnvPXZswLMsMzjygKQTK1N5p7YGh4LAjL5HusRPg1K5oT2Ls7BXKy4wHPTvjRY+um+BCw3r+zUIhChUDzELJYjPCkNgfG0VypVZiQeHF7YMwZPgGVwDscbhIeZh23Bzbk1UFSIv1U2t3zmxkkqQETgXC519n1C74O2KGiLB2MaHqkKSajCHjF1aIwEVDKPbvdDS+bBsBkootInMTHTr3TAj//owRG4XJ74W5tjyaAWDuh+8lYe/2H9kwhFA5X9/tdkJIcE6TK3dkg3dffzwmSB9640D+5jfl10NzyPVDMXOf2wGTwGEFsrFn6kNDgfElMoJ+9lPri9kDlhfYQD3R0/pDGu/egR2lccKL143XLoKKeVsFN4Ej5W8WxikpsijqtFNwEpnKA0xXcHpjKAU4PqJ5GM1fN4Rza35ynL6YQwtuJvvL8Ua6qrUVfe9/VjNaDzVn+94qBY/hsSFcmAnWNfVCyL1XqD28zFmxLIvWtSofHYCkGmF5YTtug4+NPcI55YHlaHMRE+/dJaduT7PrRI/nZ8x/gWnUXySxEJ8DMm0pPySHGkShQncSRQmaKwP/2BHrRjc4e6LUg7OhFNzo4odeCsOv+sIeIj6zgUx9ox/K2LsJJCnmEFWNG2P8AJvQgJjcNs+IAAAAASUVORK5CYII=",
                GetExtension = GetMenuExtension()
            };

            // The log level setting starts at Off, which turns file logging off until a user
            // raises it.
            PluginInfo.Widgets = new System.Collections.Generic.List<PluginWidgetInfo>
            {
                new PluginWidgetInfo{ tag = AppHelper.WidgetSettingTagId,
                name = "Online Hesap Özeti Uygulaması",
                header = "Online Hesap Özeti Uygulaması",
                description = PluginInfo.PluginDescription,
                image = PluginInfo.PluginIconBase64String,
               
                    settings = new System.Collections.Generic.List<PluginWidgetSettings>
                    { 
                    new PluginWidgetSettings { name = "Firma", type = "string", value = "xx201511LOGO1325yy" },
                    new PluginWidgetExtendedSettings { name = AppHelper.LogLevelWidgetSettingName, type = "integer", value = ((int)LogLevel.Off).ToString(), description = AppHelper.LogLevelWidgetSettingDescription }
                    }
                }
            };

            // The call comes after PluginInfo and its widgets are assigned, so it sees a complete
            // PluginInfo.
            SetAppRights();
        }

        private void SetAppRights()
        {
        }

        private string GetMenuExtension()
        {
            return string.Empty;
        }

        /// <summary>
        /// If the request can't be deserialized, or AppHelper throws, the catch sends back the same
        /// reply as the success path, so the host gets a normal answer either way.
        /// </summary>
        public string OnEvent(string request)
        {
            try
            {
                AppHelper.Instance().ProcessEvent(JsonSerializer<EventRequest>.DeSerialize(request));
                return PluginOnEvent(request);
            }
            catch (Exception)
            {
                return PluginOnEvent(request);
            }
        }

        /// <summary>
        /// The reply is the constructor's "{}", whatever the request held.
        /// </summary>
        private string PluginOnEvent(string request)
        {
            try
            { }
            catch (Exception)
            { }
            return PluginInfo.OnEvent;
        }

        /// <summary>
        /// Any failure in deserializing or in AppHelper is swallowed, and the caller gets
        /// PluginInfo.ExecuteAction ("{}") in every case.
        /// </summary>
        public string PluginExecuteAction(string request)
        {
            try
            {
                AppHelper.Instance().ProcessExecuteAction(JsonSerializer<JObject>.DeSerialize(request));
            }
            catch (Exception)
            { }
            return PluginInfo.ExecuteAction;
        }

        /// <summary>
        /// The method refreshes ConfigurationInfo as a side effect on every call, then answers with
        /// serialized rights or with an empty string.
        /// </summary>
        public string PluginGetConfig(string request)
        {
            try
            {
                string config = string.Empty;

                if (PluginInfo != null && !string.IsNullOrEmpty(PluginInfo.GetConfig))
                {
                    // This asks the host using PluginInfo.GetConfig ({"type":"user"}), not the
                    // caller's request; before SetHost, _Host is null, the call throws, and the
                    // catch makes the method return "".
                    config = _Host.GetConfig(PluginInfo.GetConfig);

                    if (!string.IsNullOrEmpty(config))
                    {
                        ConfigurationInfo = JsonConvert.DeserializeObject<JObject>(config);
                    }
                }

                // The match is exact string equality, so a request with extra spaces or a
                // different key order falls through to the empty reply.
                if (request == "{\"type\":\"apprights\"}" && PluginAppRights != null)
                {
                    return PluginAppRights.Serialize();
                }
            }
            catch (Exception)
            {
            }
            return "";
        }

        public string PluginGetExtension(string request)
        {
            return PluginInfo.GetExtension;
        }

        /// <summary>
        /// The method is static, so it sets the process-wide trace settings shared through the
        /// NTrace singleton.
        /// </summary>
        public static void ConfigureLogger(LogLevel logLevel)
        {
            try
            {
                // Logs are rooted at the folder holding the plugin assembly, not the host's
                // working directory.
                NTraceBase<NTraceMsgPack, NTrace>.RootPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                // With Off, file logging is disabled and the level is parked at Fatal; any other
                // level both turns on file logging and becomes the trace level.
                NTraceBase<NTraceMsgPack, NTrace>.TraceSettings = new NTraceSettings()
                {
                    AutoFlush = true,
                    EnableFileLog = logLevel != LogLevel.Off,
                    FileLogPath = "PluginTestAppLogs\\log.txt",
                    FileMaxCount = 10,
                    FileMaxSize = 10,
                    TraceLevel = logLevel == LogLevel.Off ? LogLevel.Fatal : logLevel,
                };

                Singleton<NTrace>.Instance().Configure(true);
            }
            catch
            {
            }
        }

        public string ExecuteAction(string request)
        {
            return PluginExecuteAction(request);
        }

        public string GetApiKey(string request)
        {
            return PluginInfo.PluginApiKey;
        }

        public string GetConfig(string request)
        {
            return PluginGetConfig(request);
        }

        public string GetDescription()
        {
            return PluginInfo.PluginDescription;
        }

        public string GetExtension(string request)
        {
            return PluginGetExtension(request);
        }

        public int GetVersion()
        {
            return PluginInfo.PluginVersion;
        }

        public string GetWidgets()
        {
            return JsonConvert.SerializeObject(PluginInfo.Widgets);
        }

        /// <summary>
        /// This stays null unless assigned elsewhere, and in that case PluginGetConfig never
        /// returns rights.
        /// </summary>
        public static AppRights PluginAppRights = null;

        /// <summary>
        /// The host is static and shared by all instances; SetHost fills it, and PluginGetConfig
        /// and SetThemeInfo depend on it.
        /// </summary>
        private static LPlugin.ILogoPluginHost _Host;

        /// <summary>
        /// Any exception here is swallowed, so a failed AppHelper.Load gives the host no signal;
        /// _Host is still set, because it is assigned first.
        /// </summary>
        public void SetHost(LPlugin.LogoPluginHost host)
        {
            try
            {
                _Host = host;
                AppHelper.Instance().Load(host, _progId, _pluginServiceType);
            }
            catch
            {
            }
        }

        private readonly string _progId = "fenmeLia.AppInit";
        private readonly RestServiceType _pluginServiceType = RestServiceType.LogoObjectsRestService;

        [DllImport("user32.dll", EntryPoint = "SetParent", SetLastError = true)]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong", SetLastError = true)]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        [DllImport("user32.dll", EntryPoint = "GetWindowLong", SetLastError = true)]
        public static extern uint GetWindowLong(IntPtr hWnd, int nIndex);

        /// <summary>
        /// These are standard Win32 window-long indexes: -8 sets the owner window and -20 selects
        /// the extended style.
        /// </summary>
        public const int GWL_HWNDPARENT = -8;
        public const int GWL_EXSTYLE = -20;
        public const int WS_OVERLAPPED = 0;
        /// <summary>
        /// The value 128 is the tool-window extended style, and WS_OVERLAPPED is 0, so OR-ing it
        /// adds no bits.
        /// </summary>
        public const int WS_EX_TOOLWINDOW = 128;

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, UInt32 dwNewLong);

        /// <summary>
        /// The window is re-parented, then its owner is cleared and set to the new parent, and
        /// finally the tool-window bit is added to its existing extended style.
        /// </summary>
        public static void AttachToHost(IntPtr hWndChild, IntPtr hWndNewParent)
        {
            SetParent(hWndChild, hWndNewParent);
            SetWindowLong(hWndChild, GWL_HWNDPARENT, 0);
            // ToInt32 and the checked cast both throw if the handle doesn't fit: a value above int
            // range fails in ToInt32, and a negative int fails the cast to uint with an
            // OverflowException.
            SetWindowLong(hWndChild, GWL_HWNDPARENT, checked((uint)hWndNewParent.ToInt32()));
            // GetWindowLong returns uint, so the OR result is uint and this call binds to the
            // UInt32 overload of SetWindowLong.
            SetWindowLong(hWndChild, GWL_EXSTYLE, GetWindowLong(hWndChild, GWL_EXSTYLE) | WS_OVERLAPPED | WS_EX_TOOLWINDOW);
        }
        
        /// <summary>
        /// Only a missing WebView2 runtime is caught here; errors from theme, logger, request
        /// parsing or the Dashboard reach the caller.
        /// </summary>
        public string ShowWidget(string request)
        {   
            try
            {
                                        
            // Both cultures are set on the calling thread, so the Dashboard created later on this
            // thread formats text in Turkish.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("tr");
            Thread.CurrentThread.CurrentCulture = new CultureInfo("tr-TR");

            SetThemeInfo();
            // The log level comes from the widget settings that AppHelper reads, so logging
            // follows the user's choice each time the widget opens.
            ConfigureLogger(AppHelper.Instance().GetSettingsLogLevel());
          
            // Webview2 dll leri Logoya kopyaliyorum
            try
            {
                string pluginPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // Combining with ..\ and normalizing gives the folder above the plugin directory;
                // for example, C:\App\Plugins\fenmeLia becomes C:\App\.
                string logoPath = Path.GetFullPath(Path.Combine(pluginPath, @"..\"));

                // Each file is copied only when it is missing, so existing copies in the target
                // folder are never overwritten.
                if (!File.Exists(logoPath + "\\Microsoft.Web.WebView2.Core.dll"))
                {
                    File.Copy(pluginPath + "\\Microsoft.Web.WebView2.Core.dll", logoPath + "\\Microsoft.Web.WebView2.Core.dll");
                }
                if (!File.Exists(logoPath + "\\Microsoft.Web.WebView2.WinForms.dll"))
                {
                    File.Copy(pluginPath + "\\Microsoft.Web.WebView2.WinForms.dll", logoPath + "\\Microsoft.Web.WebView2.WinForms.dll");
                }
                if (!File.Exists(logoPath + "\\Microsoft.Web.WebView2.Wpf.dll"))
                {
                    File.Copy(pluginPath + "\\Microsoft.Web.WebView2.Wpf.dll", logoPath + "\\Microsoft.Web.WebView2.Wpf.dll");
                }
                if (!File.Exists(logoPath + "\\WebView2Loader.dll"))
                {
                    // The loader comes from the x86 native runtime folder, unlike the managed
                    // libraries, which sit directly in the plugin folder.
                    File.Copy(pluginPath + "\\runtimes\\win-x86\\native\\WebView2Loader.dll", logoPath + "\\WebView2Loader.dll");
                }
            }
            catch (Exception ex)
            {
                // A copy failure is only logged, and widget startup continues.
                ProcessHelper.Log.Write("WebView2 dll leri kopyalanamadi. Hata:" + ex.Message + "\n Exception:" + ex.StackTrace, welriDor.Common.Models.Enums.LogStatus.Error, nameof(ShowWidget));
            }

            // The returned version string is discarded; the call is kept for the
            // WebView2RuntimeNotFoundException it throws when no runtime is installed, which the
            // catch below handles.
            CoreWebView2Environment.GetAvailableBrowserVersionString();
            ProcessHelper.Dashboard = new Dashboard();

            // The request's parent handle is read and stored on AppHelper before the dashboard is
            // re-parented, and the assignment below then reads that stored value.
            SetParent(ProcessHelper.Dashboard.Handle, ParseFormHandle(request));

            ProcessHelper.Dashboard.MainERPFormHandleId = AppHelper.MainERPFormHandleId;
            ProcessHelper.Dashboard.Show();

            // The reply wraps the Dashboard's window handle, turned into a string, in the format
            // PluginHelper builds.
            return PluginHelper.GetPluginHandle(ProcessHelper.Dashboard.Handle.ToString());
            }
            catch (Microsoft.Web.WebView2.Core.WebView2RuntimeNotFoundException)
            {
                string url = "https://go.microsoft.com/fwlink/p/?LinkId=2124703";
                // The user gets a download button, and the host receives an empty handle string in
                // place of a widget.
                InfoMessage.ShowMessageWithHyperlinkButton("WebView2 Runtime bulunamadı. Dosyayı indirip kurulum yapmanız gerekmektedir: " + url, url, "İndir");
                return string.Empty;
            }
        }

        /// <summary>
        /// Fixed defaults are set first; the host's theme config then overrides each color only
        /// when that key is present and non-empty.
        /// </summary>
        private void SetThemeInfo()
        {
            try
            {
                if (_pluginServiceType == RestServiceType.LogoObjectsRestService)
                {
                    LogoBaseForm.DefaultThemeColor = "#9EC0CC";
                    LogoBaseForm.DefaultPassiveThemeColor = "#B1D7E6";
                }
                else
                {
                    LogoBaseForm.DefaultThemeColor = "#793635";
                    LogoBaseForm.DefaultPassiveThemeColor = "#BB9797";
                }
                // An error here, or anywhere below, is swallowed, so the colors already assigned
                // are kept.
                string config = _Host.GetConfig("{\"type\":\"theme\"}");

                if (!string.IsNullOrEmpty(config))
                {
                    ThemeInfo = JsonConvert.DeserializeObject<JObject>(config);

                    if (ThemeInfo != null && ThemeInfo.GetValue("ActiveBorderColor") != null)
                    {
                        string activeBorderColor = ThemeInfo["ActiveBorderColor"].ToString();

                        if (!string.IsNullOrEmpty(activeBorderColor) && activeBorderColor.Length > 0)
                        {
                            // The first two characters are dropped before adding #; for example,
                            // FF9EC0CC becomes #9EC0CC. A one-character value makes Substring
                            // throw, and the active color then keeps its default.
                            LogoBaseForm.DefaultThemeColor = $"#{activeBorderColor.Substring(2)}";
                        }
                    }
                    if (ThemeInfo != null && ThemeInfo.GetValue("PassiveBorderColor") != null)
                    {
                        string passiveBorderColor = ThemeInfo["PassiveBorderColor"].ToString();

                        if (!string.IsNullOrEmpty(passiveBorderColor) && passiveBorderColor.Length > 0)
                        {
                            // Same trimming as the active color: the first two characters are
                            // removed, and a one-character value throws, which leaves the passive
                            // default in place.
                            LogoBaseForm.DefaultPassiveThemeColor = $"#{passiveBorderColor.Substring(2)}";
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// This holds the last user config that PluginGetConfig received from the host, or stays
        /// null if none was returned.
        /// </summary>
        public static JObject ConfigurationInfo;
        /// <summary>
        /// This holds the last theme object that SetThemeInfo received from the host.
        /// </summary>
        public static JObject ThemeInfo;

        /// <summary>
        /// The request must be JSON carrying a numeric value under the parent tag key;
        /// JObject.Parse throws on malformed input.
        /// </summary>
        private static IntPtr ParseFormHandle(string request)
        {
            JObject eventInfo = JObject.Parse(request);
            // The value is read as long, so handle values wider than 32 bits are kept before they
            // become an IntPtr.
            AppHelper.MainERPFormHandleId = new IntPtr(eventInfo[PluginHelper.GetRequestParentTag()].Value<long>());
            return AppHelper.MainERPFormHandleId;
        }
    }
}
