/*
 * Wraps a plugin host object behind one shared instance, so that plugin code can read
 * configuration from the host and ask it to perform actions. Load stores the host, program id and
 * REST version, and it must run first. Config getters build a WidgetConfigReq, pass its serialized
 * text to _host.GetConfig and usually deserialize the reply into a model. Action methods build a
 * HostExecutionReq whose actType is an enum name and pass it to _host.ExecuteAction. Nearly every
 * call catches exceptions and returns an empty string, null or a default value, so callers must
 * check what comes back. Two events relay incoming host notifications, and two static helpers
 * re-own windows so that plugin forms sit over the main ERP window.
 */
using fenmeLia.VeldaTia.Common;
using fenmeLia.VeldaTia.Enums;
using fenmeLia.VeldaTia.Models;
using LPlugin;
using NAF.Plugin.UI;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using welriDor.Common.Utility;

namespace fenmeLia.VeldaTia
{

    /// <summary>
    /// ClassInterfaceType.None makes COM interop generate no class interface for this type.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AppHelper
    {

        /// <summary>
        /// The shared instance, created lazily by Instance() and cleared by Reset().
        /// </summary>
        private static AppHelper _instance;
        /// <summary>
        /// Lock object that serializes the first creation in Instance().
        /// </summary>
        private static object _lockMe = new object();


        /// <summary>
        /// Set by Load from GetRestServiceVersion. Both RestCall overloads fall back to it when the
        /// caller passes no version, and its public setter lets callers replace it.
        /// </summary>
        public string _restServiceVersion { get; set; }
        /// <summary>
        /// Stays null until Load runs. It is sent as progid on the settings, rights, counter and
        /// trusted-key requests, and as progId on REST and URL actions.
        /// </summary>
        private string _progId { get; set; } = null;
        /// <summary>
        /// GetSettingsLogLevel compares widget setting names to this text with an exact,
        /// case-sensitive match, so the text must equal the host's setting name character for
        /// character.
        /// </summary>
        public static string LogLevelWidgetSettingName = "Log Seviyesi (verbose-5/info-4/warn-3/error-2/fatal-1/kapalı-0)";
        public static string LogLevelWidgetSettingDescription = "Log Seviyesi (verbose-5/info-4/warn-3/error-2/fatal-1/kapalı-0)";
        /// <summary>
        /// Tag that GetSettingsLogLevel passes to GetSettingsConfig when it looks up the log level
        /// setting.
        /// </summary>
        public static int WidgetSettingTagId = 1;
        /// <summary>
        /// Owner window that ShowNewForm and ShowNewFormAsDialog give to every form they show. It
        /// is IntPtr.Zero until something assigns it.
        /// </summary>
        public static IntPtr MainERPFormHandleId;
        /// <summary>
        /// Host object that receives every config request and action. It is assigned only by Load,
        /// so calls made before Load fail inside their try blocks and return their fallback value.
        /// </summary>
        public ILogoPluginHost _host;

        /// <summary>
        /// Double-checked locking: the outer check skips the lock once the instance exists, and the
        /// inner check stops two threads that both saw null from each creating an instance.
        /// </summary>
        public static AppHelper Instance()
        {
            if (_instance == null)
            {
                lock (_lockMe)
                {
                    if (_instance == null) _instance = new AppHelper();
                }
            }
            return _instance;
        }

        /// <summary>
        /// Clears only the static reference. The next Instance() call builds a fresh object with no
        /// host, program id or event subscribers, while callers that kept the old reference keep
        /// using the old object.
        /// </summary>
        public void Reset()
        {
            _instance = null;
        }

        public enum ModeTypes
        {
            /// <summary>
            /// Yeni Kayıt Modu
            /// </summary>
            @new,
            /// <summary>
            /// Düzenleme Modu
            /// </summary>
            edit,
            /// <summary>
            /// Görüntüleme Modu
            /// </summary>
            view,
            /// <summary>
            /// Bul Modu
            /// </summary>
            locate,
            /// <summary>
            /// Kontrol Modu
            /// </summary>
            check
        }

        /// <summary>
        /// The action methods send these names as text, not their numbers, so renaming a member
        /// changes the actType the host receives.
        /// </summary>
        public enum HostActionType
        {
            restApi = 0,
            openForm = 1,
            loadDynamicReport = 2,
            uploadFile = 3,
            downloadFile = 4,
            showPDFFile = 5,
            /// <summary>
            /// targetUrl içeren bir object json değeri olarak dönmelidir
            /// </summary>
            showURL = 6
        }


        public enum PluginCategory
        {
            /// <summary>
            /// original dorlevel erp eklenti dizininde çalışan pluginler
            /// </summary>
            prtERP = 0,
            /// <summary>
            /// ElroVo uygulama diznininde çalışan pluginler
            /// </summary>
            prtVeldaTia = 1,
            /// <summary>
            /// Internet uzerinde çalışan pluginler
            /// </summary>
            prtWEB = 2
        }

        /// <summary>
        /// RestCall sends the member name as restMethod, for example "PATCH".
        /// </summary>
        public enum RestMethod
        {
            POST = 0,
            GET = 1,
            PUT = 2,
            DELETE = 3,
            PATCH = 4
        }

        /// <summary>
        /// The numbers matter here: Self_OnExecuteActionRaised compares the incoming "type" value
        /// as an int against MaximizeRect (7).
        /// </summary>
        public enum ExecuteActionTypes
        {
            module = 1,
            leaf = 2,
            proc = 3,
            popupBrw = 4,
            popUp = 5,
            initApp = 6,
            MaximizeRect = 7
        }

        /// <summary>
        /// NetOpenXRestService maps to the NetOpenX final-version constant, and every other service
        /// type maps to the Tiger constant.
        /// </summary>
        public string GetRestServiceVersion(RestServiceType restServiceType)
        {
            return restServiceType == RestServiceType.NetOpenXRestService ? welriDor.Common.Utility.Constant.NetOpenXRestServiceFinalVersion : welriDor.Common.Utility.Constant.TigerRestServiceFinalVersion;
        }

        /// <summary>
        /// The config getters send these names as the request type, for example "userRights" or
        /// "appActiveUserCount".
        /// </summary>
        public enum ConfigTypes
        {
            restapiversion = 0,
            settings = 1,
            user = 2,
            connection = 3,
            appInfo = 4,
            userRights = 5,
            appCounter = 6,
            appActiveUserCount = 7
        }

        /// <summary>
        /// Signature for OnEventRaised, which ProcessEvent raises with each EventRequest passed in
        /// from outside.
        /// </summary>
        public delegate void EventRaised(EventRequest data);
        public event EventRaised OnEventRaised;


        /// <summary>
        /// Signature for OnExecuteActionRaised. ProcessExecuteAction raises it, and Load subscribes
        /// Self_OnExecuteActionRaised to it.
        /// </summary>
        public delegate void ExecuteActionRaised(JObject data);
        public event ExecuteActionRaised OnExecuteActionRaised;


        /// <summary>
        /// Kullanıcının yetkisi varmı
        /// </summary>
        public string GetUserRightConfigResponse()
        {
            // Returns the host's raw reply text. Any exception, including a null _host before
            // Load, gives an empty string instead.
            try
            {
                WidgetConfigReq reqData = new WidgetConfigReq { type = ConfigTypes.userRights.ToString(), progid = _progId };
                return _host.GetConfig(reqData.Serialize());
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Same request as the rights and concurrent-count variants, differing only in the type
        /// sent; each includes the stored progid.
        /// </summary>
        private string GetUserCountConfigResponse()
        {
            try
            {
                WidgetConfigReq reqData = new WidgetConfigReq { type = ConfigTypes.appCounter.ToString(), progid = _progId };

                return _host.GetConfig(reqData.Serialize());
            }
            catch
            {
                return string.Empty;
            }
        }

        private string GetConcurrentUserCountConfigResponse()
        {
            try
            {
                WidgetConfigReq reqData = new WidgetConfigReq { type = ConfigTypes.appActiveUserCount.ToString(), progid = _progId };

                return _host.GetConfig(reqData.Serialize());
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Shared by the connection, user and appInfo getters. Unlike the other config requests it
        /// sends only the type and no progid.
        /// </summary>
        private string GetConfigResponse(ConfigTypes configType)
        {
            try
            {
                WidgetConfigReq reqData = new WidgetConfigReq { type = configType.ToString() };

                return _host.GetConfig(reqData.Serialize());
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Netsisin içindeki DB bilgilerini veritabanı bağlantısı des/encrypt edilmiş hali
        /// </summary>
        public ConnectionConfig GetConnectionConfig()
        {
            try
            {
                var connectionConfigResponse = GetConfigResponse(ConfigTypes.connection);

                // If the fetch failed, an empty string reaches DeSerialize. Any exception raised
                // while deserializing is caught and turned into null.
                return JsonSerializer<ConnectionConfig>.DeSerialize(connectionConfigResponse);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Netsisdeki bağlı kullanıcı bilgilerini getirir
        /// </summary>
        public UserConfig GetUserConfig()
        {
            try
            {
                var userConfigResponse = GetConfigResponse(ConfigTypes.user);

                return JsonSerializer<UserConfig>.DeSerialize(userConfigResponse);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// sadece ilgili pluginId ye ait widget ayarlarını verir
        /// </summary>
        public Widget GetSettingsConfig(int tag)
        {
            try
            {
                // Carries both progid and tag, so the host can return the widget settings for this
                // program and this tag only.
                WidgetConfigReq reqData = new WidgetConfigReq { type = ConfigTypes.settings.ToString(), progid = _progId, tag = tag };
                var settingResponse = _host.GetConfig(reqData.Serialize());

                return JsonSerializer<Widget>.DeSerialize(settingResponse);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// herbir pluginin kendi içindeki rights ayarı groupcode ile applicationid li usergroupdataa bağlı ayarlar pluginler için ok
        /// </summary>
        public AppSetting GetAppSettingConfig()
        {
            try
            {
                var appSettingResponse = GetConfigResponse(ConfigTypes.appInfo);

                return JsonSerializer<AppSetting>.DeSerialize(appSettingResponse);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// kullanıcının yetki bilgilerini döndürür
        /// </summary>
        public List<UserRight> GetUserRights()
        {
            try
            {
                var hostResult = GetUserRightConfigResponse();

                // Rights are read as a JSON array. A failed fetch or a failed parse both end as
                // null, so null does not tell the two apart.
                return JsonSerializer<List<UserRight>>.DeSerialize(hostResult);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// sunucu tarafındaki uygulama sayısı
        /// </summary>
        public UserCount GetUserCount()
        {
            try
            {
                var userCountResponse = GetUserCountConfigResponse();

                return JsonSerializer<UserCount>.DeSerialize(userCountResponse);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// kullanıcının kullandığı uygulama sayısı aktif sayısı
        /// </summary>
        public UserCount GetConcurrentUserCount()
        {
            try
            {
                var userCountResponse = GetConcurrentUserCountConfigResponse();

                return JsonSerializer<UserCount>.DeSerialize(userCountResponse);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns Off unless a setting named exactly LogLevelWidgetSettingName parses.
        /// Enum.TryParse accepts member names (case-sensitive) and numeric strings, so "3" becomes
        /// the LogLevel whose value is 3, while an unrecognized word falls back to Off.
        /// </summary>
        public LogLevel GetSettingsLogLevel()
        {
            var result = LogLevel.Off;

            try
            {
                var widget = GetSettingsConfig(WidgetSettingTagId);

                // No widget, a null settings list or an empty list all leave the result at Off.
                if (widget != null && widget.settings != null && widget.settings.Any())
                {
                    var logLevelSetting = widget.settings.FirstOrDefault(f => !string.IsNullOrEmpty(f.name) && f.name == LogLevelWidgetSettingName);

                    if (logLevelSetting != null)
                    {
                        // A failed TryParse sets result to default(LogLevel), which need not be
                        // Off, so Off is assigned again explicitly.
                        if (!Enum.TryParse(logLevelSetting.value, out result))
                        {
                            result = LogLevel.Off;
                        }
                    }
                }
            }
            catch (Exception)
            {
                result = LogLevel.Off;
            }

            return result;

        }

        /// <summary>
        /// Must run before the other instance members that reach the host. Any exception here is
        /// swallowed, so a failed Load only shows up later as empty or null results.
        /// </summary>
        public void Load(ILogoPluginHost host, string progId, RestServiceType restServiceType)
        {
            try
            {
                _host = host;

                _progId = progId;

                _restServiceVersion = GetRestServiceVersion(restServiceType);

                // Each Load call adds the handler once more, so it runs once for every time Load
                // was called on this instance.
                OnExecuteActionRaised += Self_OnExecuteActionRaised;

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Reads "type" as an int. If the value is 7 (MaximizeRect), the whole object is passed on
        /// as the maximize rectangle. A missing or non-numeric "type" throws, and the exception is
        /// caught here.
        /// </summary>
        private void Self_OnExecuteActionRaised(JObject data)
        {
            try
            {
                if (data != null)
                {
                    if (data != null && data["type"].Value<int>() == (int)ExecuteActionTypes.MaximizeRect)
                    {
                        ProcessMaximizeChangedResult(data);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Copies a rectangle sent by the host onto LogoBaseForm's static size and position fields.
        /// All four keys are read from the same object, so one missing key throws before anything
        /// is applied.
        /// </summary>
        private void ProcessMaximizeChangedResult(JObject maximizeData)
        {
            try
            {
                int height = 0;
                int width = 0;
                int top = 0;
                int left = 0;

                if (maximizeData != null && maximizeData.Type != JTokenType.Null)
                {
                    width = maximizeData["width"].Value<int>();
                    height = maximizeData["height"].Value<int>();
                    left = maximizeData["left"].Value<int>();
                    top = maximizeData["top"].Value<int>();
                }

                // Applies the rectangle when either dimension is positive. For example, width 1024
                // with height 0 still applies and sets FormMaxHeight to 0.
                if (height > 0 || width > 0)
                {
                    LogoBaseForm.FormMaxHeight = height;
                    LogoBaseForm.FormMaxWidth = width;
                    LogoBaseForm.FormTopPosition = top;
                    LogoBaseForm.FormLeftPosition = left;
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Passes the event to every subscriber. If one handler throws, the exception is swallowed
        /// and the handlers after it in the invocation list do not run.
        /// </summary>
        public void ProcessEvent(EventRequest data)
        {
            try
            {
                OnEventRaised?.Invoke(data);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same relay for execute actions: the first handler that throws stops the rest.
        /// </summary>
        public void ProcessExecuteAction(JObject data)
        {
            try
            {
                OnExecuteActionRaised?.Invoke(data);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// formu açmaya yarar formId verilen cinsten bir ekran açılır
        /// </summary>
        public string OpenForm(string formId, ModeTypes? modeParam = null, string refId = Constant.DefaultEmptyRefId)
        {
            try
            {
                // A null modeParam leaves mode null, and refId defaults to
                // Constant.DefaultEmptyRefId.
                HostExecutionReq reqParam = new HostExecutionReq { actType = HostActionType.openForm.ToString(), mode = modeParam?.ToString(), formId = formId, refId = refId };

                return _host.ExecuteAction(reqParam.Serialize());
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// parametre olarak gönderilen dorlevel modul ve formuna gider
        /// </summary>
        /// <param name="DorlevelModulID">Stok Modülü Kartı için  value=2</param>
        /// <param name="DorlevelProgramID">stok kartı için value =2021</param>
        public string OpenDorlevelForm(int DorlevelModulID, int DorlevelProgramID, List<string> Values = null, ModeTypes? modeParam = null)
        {
            try
            {
                // The module id travels as formId and the program id as refId, both as text; for
                // the stock card example that is "2" and "2021". The Values list is serialized
                // into content.
                HostExecutionReq reqParam = new HostExecutionReq { actType = HostActionType.openForm.ToString(), mode = modeParam?.ToString(), formId = DorlevelModulID.ToString(), refId = DorlevelProgramID.ToString(), content = JsonSerializer<List<string>>.Serialize(Values) };

                return _host.ExecuteAction(reqParam.Serialize());
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Netsidede kayıtlı guvenli uygulama anahtarını dondurur
        /// </summary>
        public string GetDorlevelTrustedUpkey()
        {
            try
            {
                // Uses the literal type "TrustedAppKey", which is not a ConfigTypes member. The
                // reply must be a JSON object, and its TrustedAppKey property is read dynamically.
                var upKeyStr = _host.GetConfig(new WidgetConfigReq { type = "TrustedAppKey", progid = _progId }.Serialize());

                dynamic upKeyObj = JObject.Parse(upKeyStr);

                return upKeyObj.TrustedAppKey;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Netsisdede tanımlı netopenx restapi license bilgilerini getirir
        /// </summary>
        public string GetDorlevelLicenseinfo()
        {
            try
            {
                // Sends no progid and returns the host's reply text unchanged.
                return _host.GetConfig(new WidgetConfigReq { type = "licenseinfo" }.Serialize());
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Netsiste arama penceresi açmaya yarar
        /// </summary>
        public string OpenLookUp(DorlevelNetLookUp data)
        {
            // Has no try block, so a null data argument or a failure in the host reaches the
            // caller. The lookup definition is serialized on its own and nested as text inside the
            // request.
            return _host.ExecuteAction(new HostExecutionReq { actType = "openLookUp", NetLookUp = data.Serialize() }.Serialize());
        }


        /// <summary>
        /// İstenilen sayfayı webview ile açmaya yarar.
        /// <paramref name="paramUrl"/>
        /// </summary>
        public string OpenUrlByProduct(string paramUrl)
        {
            try
            {
                // Sends the URL along with the program id under the showURL action.
                HostExecutionReq reqParam = new HostExecutionReq { actType = HostActionType.showURL.ToString(), progId = _progId, url = paramUrl };

                return _host.ExecuteAction(reqParam.Serialize());
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Host uygulamadaki Rest Panelini yönetmeye yarar. Bu metod genel geçerli mail,metin,dosya indirme,dosya upload, application registry gibi restful servisleri çağırır
        /// </summary>
        /// <param name="method">restservis cağrı tipi (POST, GET, PUT, DELETE, PATCH)</param>
        /// <param name="urlParam">restservis adresi ve parametreleri backslash ile ayrılabilir</param>
        /// <param name="content">restservise gönder</param>
        /// <param name="restApiVersion">hedef restapi versiyon bilgisi</param>
        /// <param name="firmNo">çalışılan firma </param>
        /// <param name="username">request üzerinde kullanılan username</param>
        /// <param name="password">request üzerinde kullanılan passsword</param>
        public string RestCall(RestMethod method, string urlParam, string content, string restApiVersion = "", string firmNo = Constant.DefaultEmptyFirmNo, string username = "", string password = "")
        {
            try
            {
                // A version must come either from the caller or from Load. Without one, this throw
                // is caught below and the method returns an empty string.
                if (string.IsNullOrEmpty(restApiVersion) && string.IsNullOrEmpty(_restServiceVersion)) throw new Exception("Rest versiyon bilgisi ya da AppInit rest servis tipi set edilmelidir");


                // An explicit restApiVersion always wins. Passing "x" sends "x" even after Load
                // has set a version.
                var preferredRestVersion = !string.IsNullOrEmpty(restApiVersion) ? restApiVersion : _restServiceVersion;

                HostExecutionReq reqParam = new HostExecutionReq
                {
                    actType = HostActionType.restApi.ToString(),
                    restMethod = method.ToString(),
                    urlParam = urlParam,
                    content = content,
                    restApiVer = preferredRestVersion,
                    firmId = firmNo,
                    progId = _progId,
                    username = username,
                    password = password
                };

                // Returns the host's raw reply; the generic overload below parses the same reply
                // instead.
                return _host.ExecuteAction(reqParam.Serialize());
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Host uygulamadaki Rest Panelini yönetmeye yarar. Bu metod genel geçerli mail,metin,dosya indirme,dosya upload, application registry gibi restful servisleri çağırır
        /// </summary>
        /// <typeparam name="T">Dönülecek result nesnesinin data tipi</typeparam>
        /// <param name="method">restservis cağrı tipi (POST, GET, PUT, DELETE, PATCH)</param>
        /// <param name="urlParam">restservis adresi ve parametreleri backslash ile ayrılabilir</param>
        /// <param name="content">restservise gönder</param>
        /// <param name="firmNo">çalışılan firma </param>
        /// <param name="username">request üzerinde kullanılan username</param>
        /// <param name="password">request üzerinde kullanılan passsword</param>
        public HostRestCallResult<T> RestCall<T>(RestMethod method, string urlParam, string content, string restApiVersion = "", string firmNo = Constant.DefaultEmptyFirmNo, string username = "", string password = "")
        {
            // Builds the same request as the string overload, but parses the reply with Newtonsoft
            // into HostRestCallResult<T>. A missing version, an empty reply or a parse error all
            // return null.
            try
            {
                if (string.IsNullOrEmpty(restApiVersion) && string.IsNullOrEmpty(_restServiceVersion)) throw new Exception("Rest versiyon bilgisi ya da AppInit rest servis tipi set edilmelidir");

                var preferredRestVersion = !string.IsNullOrEmpty(restApiVersion) ? restApiVersion : _restServiceVersion;


                HostExecutionReq reqParam = new HostExecutionReq
                {
                    actType = HostActionType.restApi.ToString(),
                    restMethod = method.ToString(),
                    urlParam = urlParam,
                    content = content,
                    restApiVer = preferredRestVersion,
                    firmId = firmNo,
                    progId = _progId,
                    username = username,
                    password = password
                };

                var resultJson = _host.ExecuteAction(reqParam.Serialize());

                if (string.IsNullOrEmpty(resultJson)) return null;

                // The reply's result member is converted to T, so its JSON shape must fit T or the
                // method returns null.
                return Newtonsoft.Json.JsonConvert.DeserializeObject<HostRestCallResult<T>>(resultJson);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Netsisdeki gÖrselleştirici rapor created reports in dorlevel
        /// </summary>
        public HostRestCallResult<string> ExecuteReport(string path, string password, string author, string editPassword)
        {
            try
            {
                // Sends the report path, its password, author and edit password under the
                // loadDynamicReport action.
                HostExecutionReq reqParam = new HostExecutionReq { actType = HostActionType.loadDynamicReport.ToString(), password = password, path = path, author = author, editPassword = editPassword };

                var hostResult = _host.ExecuteAction(reqParam.Serialize());

                if (string.IsNullOrEmpty(hostResult)) return null;

                return Newtonsoft.Json.JsonConvert.DeserializeObject<HostRestCallResult<string>>(hostResult);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// netsisten dosya yüklemeye yarar operatör kontrolündedir.
        /// </summary>
        public HostRestCallResult<string> UploadFileDialog()
        {
            try
            {

                // The request carries only the action type.
                HostExecutionReq reqparam = new HostExecutionReq { actType = HostActionType.uploadFile.ToString() };

                var hostResult = _host.ExecuteAction(reqparam.Serialize());

                if (string.IsNullOrEmpty(hostResult)) return null;

                return Newtonsoft.Json.JsonConvert.DeserializeObject<HostRestCallResult<string>>(hostResult);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// netsisten dosya indirmesini sağlar operatör kontrolünde gerçekleşir.
        /// </summary>
        /// <param name="filePath">dosyanın full patchi</param>
        public HostRestCallResult<string> DownloadFileDialog(string filePath)
        {
            try
            {
                // Sends the file's full path under the downloadFile action; an empty reply returns
                // null.
                HostExecutionReq reqParam = new HostExecutionReq { actType = HostActionType.downloadFile.ToString(), path = filePath };

                var hostResult = _host.ExecuteAction(reqParam.Serialize());

                if (string.IsNullOrEmpty(hostResult)) return null;

                return Newtonsoft.Json.JsonConvert.DeserializeObject<HostRestCallResult<string>>(hostResult);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Sends the file path under the showPDFFile action. An empty reply or a parse error
        /// returns null.
        /// </summary>
        public HostRestCallResult<string> ShowPdfFileDialog(string filePath)
        {
            try
            {
                HostExecutionReq reqparam = new HostExecutionReq { actType = HostActionType.showPDFFile.ToString(), path = filePath };

                var hostResult = _host.ExecuteAction(reqparam.Serialize());

                if (string.IsNullOrEmpty(hostResult)) return null;

                return Newtonsoft.Json.JsonConvert.DeserializeObject<HostRestCallResult<string>>(hostResult);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Proceeds only when targetForm.Assigned() is true. The owner is first cleared to zero,
        /// then the extended style is copied from mainFormHandle and ORed with AppInit's
        /// WS_OVERLAPPED and WS_EX_TOOLWINDOW flags, and then the owner is set to
        /// MainERPFormHandleId. mainFormHandle only supplies the style. Show returns at once.
        /// </summary>
        public static void ShowNewForm(LogoBaseForm targetForm, IntPtr mainFormHandle, FormStartPosition position = FormStartPosition.CenterScreen)
        {
            if (targetForm.Assigned())
            {
                AppInit.SetWindowLong(targetForm.Handle, AppInit.GWL_HWNDPARENT, new IntPtr(0));

                AppInit.SetWindowLong(targetForm.Handle, AppInit.GWL_EXSTYLE, AppInit.GetWindowLong(mainFormHandle, AppInit.GWL_EXSTYLE) | AppInit.WS_OVERLAPPED | AppInit.WS_EX_TOOLWINDOW);

                AppInit.SetWindowLong(targetForm.Handle, AppInit.GWL_HWNDPARENT, MainERPFormHandleId);

                targetForm.StartPosition = position;

                targetForm.TopMost = false;

                targetForm.Show();
            }
        }

        /// <summary>
        /// Same re-owning steps as ShowNewForm, except the style comes from mainForm.Handle. The
        /// owner is still MainERPFormHandleId, not mainForm. ShowDialog blocks until the form
        /// closes.
        /// </summary>
        public static void ShowNewFormAsDialog(LogoBaseForm targetForm, LogoBaseForm mainForm, FormStartPosition position = FormStartPosition.CenterScreen)
        {
            if (targetForm.Assigned())
            {
                AppInit.SetWindowLong(targetForm.Handle, AppInit.GWL_HWNDPARENT, new IntPtr(0));

                AppInit.SetWindowLong(targetForm.Handle, AppInit.GWL_EXSTYLE, AppInit.GetWindowLong(mainForm.Handle, AppInit.GWL_EXSTYLE) | AppInit.WS_OVERLAPPED | AppInit.WS_EX_TOOLWINDOW);

                AppInit.SetWindowLong(targetForm.Handle, AppInit.GWL_HWNDPARENT, MainERPFormHandleId);

                targetForm.ShowInTaskbar = false;

                targetForm.StartPosition = position;

                targetForm.ShowDialog();
            }
        }
    }
}
