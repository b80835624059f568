/*
 * Hosts a test form whose left panel has buttons for host-side queries. Most click handlers call
 * the AppHelper singleton, the NetOpenX kernel, FintechEhoCloudService or ProcessHelper and write
 * the returned text into richTextBox1. The exceptions are the lookup, which fills textBox1, and
 * the form and dashboard buttons, which open windows. The constructor builds the controls first,
 * then caches AppSettings.Instance and copies the host's main form handle, so handlers can use
 * both. Two token helpers post a client-credentials grant with Basic authentication and custom
 * headers and read access_token from the JSON reply, one synchronously with HttpWebRequest and one
 * asynchronously over a shared HttpClient.
 */
using DevExpress.XtraEditors;
using welriDor.Common.Helper;
using welriDor.Common.Services;
using fenmeLia.VeldaTia;
using fenmeLia.VeldaTia.Models;
using fenmeLia.Process;
using fenmeLia.Settings;
using Microsoft.Web.WebView2.WinForms;
using Microsoft.Web.WebView2.Core;
using NAF.Plugin.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NetOpenX50;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Net.Http.Headers;
using System.Diagnostics;

namespace fenmeLia
{
    [System.ComponentModel.DesignerCategory("form")]
    public class FrmMain : LogoBaseForm
    {
        /// <summary>
        /// Cached settings singleton, read by vknTcknBtn_Click instead of a fresh AppHelper call.
        /// </summary>
        private AppSettings _appSettings;
        private Panel panel1;
        private RichTextBox richTextBox1;
        private Panel panel2;
        private TextBox textBox1;
        private Button rhbButton;
        private Button button1;
        private Button btnUserInfo;
        private Button btnConnection;
        private Button btnGetTrustedKey;
        private Button btnNetopenX;
        private Button button2;
        private Button button3;
        private Button getTokenBtn;
        private Button dashboardBtn;
        private Button vknTcknBtn;
        private Button appSettingConfigBtn;
        private Button userRightConfigBtn;
        private Button debitCreditBtn;
        private Button button4;
        /// <summary>
        /// Designer container; InitializeComponent never assigns it, so it stays null and Dispose
        /// skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public FrmMain()
        {
            InitializeComponent();
            _appSettings = AppSettings.Instance;
            // Runs after the settings are cached; a failure while reading the host handle is
            // swallowed here, leaving MainERPFormHandleId as it was.
            SetMainFormHandle();
        }

        private void SetMainFormHandle()
        {
            try
            {
                // The empty catch below keeps the form usable when AppHelper cannot supply the
                // handle.
                MainERPFormHandleId = AppHelper.MainERPFormHandleId;

            }
            catch
            {

            }
        }

        private void rhbButton_Click(object sender, EventArgs e)
        {
            // Builds a lookup over the CARIANA view with three columns, each with FieldType 0, and
            // opens it through the host.
            DorlevelNetLookUp lookUp = new DorlevelNetLookUp();
            lookUp.LookUpFields.Add(new DorlevelLookUpFields
            {
                FieldCaption = "CARI_KOD",
                FieldName = "CARI_KOD",
                FieldType = 0
            });
            lookUp.LookUpFields.Add(new DorlevelLookUpFields
            {
                FieldCaption = "CARI_ISIM",
                FieldName = "CARI_ISIM",
                FieldType = 0
            });
            lookUp.LookUpFields.Add(new DorlevelLookUpFields
            {
                FieldCaption = "CARI_ADRES",
                FieldName = "CARI_ADRES",
                FieldType = 0
            });
            lookUp.LookUpCation = "Cari Rehber";
            lookUp.ReturnIndex = 1;
            lookUp.ViewName = "CARIANA";
            // Excludes rows whose ISLETME_KODU is -3.
            lookUp.WhereClause = "ISLETME_KODU NOT IN (-3)";

            var lookupResult = AppHelper.Instance().OpenLookUp(lookUp);
            // The host returns JSON text whose result_Data property is read through dynamic
            // binding at run time; a reply that is not valid JSON makes Parse throw.
            dynamic lookupResultJson = JObject.Parse(lookupResult);
            textBox1.Text = lookupResultJson.result_Data;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // The single argument and the values 4 and 16 are passed to the host as they stand.
            List<string> arguments = new List<string> { "test" };
            AppHelper.Instance().
                OpenDorlevelForm(4, 16, arguments);
        }

        private void btnUserInfo_Click(object sender, EventArgs e)
        {
            richTextBox1.Clear();
            richTextBox1.Text = AppHelper.Instance().GetUserConfig().Serialize();
        }

        private void btnConnection_Click(object sender, EventArgs e)
        {
            richTextBox1.Clear();
            richTextBox1.Text = AppHelper.Instance().GetConnectionConfig().Serialize();
        }

        private void btnGetTrustedKey_Click(object sender, EventArgs e)
        {
            richTextBox1.Clear();
            richTextBox1.Text = AppHelper.Instance().GetDorlevelTrustedUpkey();
        }

        private void btnNetopenX_Click(object sender, EventArgs e)
        {
            Kernel kernel = new Kernel();
            Sirket sirket = null;
            // Trusted key, user and connection all come from the host session, so the kernel logs
            // in with the ERP's current settings without prompting.
            var trustedKey = AppHelper.Instance().GetDorlevelTrustedUpkey();
            var user = AppHelper.Instance().GetUserConfig();
            var connection = AppHelper.Instance().GetConnectionConfig();

            // Assigned before the company object is created so the call below sees it.
            kernel.HashCode = trustedKey;
            // DBType is cast straight to the NetOpenX enum, so its integer values must line up
            // with that enum's members.
            NetOpenX50.TVTTipi databaseType = (NetOpenX50.TVTTipi)connection.DBType;
            // Logs in with the user's SSO token, an empty string in the sixth position and the
            // user's branch.
            sirket = kernel.yeniSirketWithToken(
               databaseType,
               connection.dbname,
               connection.username,
               connection.password,
               user.Username,
               "",
               user.SSOToken,
               user.Branch,
               true);

            richTextBox1.Clear();
            richTextBox1.Text = $"NetopenX şirket yaratıldı \n {kernel.Version}\n BasisiClassMainFormHandle: {sirket.DBSessionId}";
        }

        private void button2_Click(object sender, EventArgs e)
        {
            richTextBox1.Clear();
            // GET on /ARPs through the host's REST bridge; the remaining arguments are empty
            // strings and "0".
            richTextBox1.Text = AppHelper.Instance().RestCall(AppHelper.RestMethod.GET, "/ARPs", "", "", "0", "", "");

        }

        private void button3_Click(object sender, EventArgs e)
        {
            richTextBox1.Clear();
            richTextBox1.Text = AppHelper.Instance().GetDorlevelLicenseinfo();

        }

        private void getTokenBtn_Click(object sender, EventArgs e)
        {
            richTextBox1.Clear();
            // Waits synchronously on the token task, blocking the UI thread until the request
            // completes.
            richTextBox1.Text = FintechEhoCloudService.GetAccessToken().Result;
        }

        private void dashboardBtn_Click(object sender, EventArgs e)
        {
            // Starts a token request without awaiting it, so the dashboard opens while the token
            // may still be in flight.
            FintechEhoCloudService.GetAccessToken();

            Dashboard dashboard = new Dashboard();
            dashboard.BringToFront();
            dashboard.Show();
        }

        private void vknTcknBtn_Click(object sender, EventArgs e)
        {
            richTextBox1.Clear();
            richTextBox1.Text = _appSettings.FirmInfo.VknTckn;
        }

        private void appSettingConfigBtn_Click(object sender, EventArgs e)
        {
            richTextBox1.Clear();
            richTextBox1.Text = AppHelper.Instance().GetAppSettingConfig().Serialize();
        }

        private void userRightConfigBtn_Click(object sender, EventArgs e)
        {
            richTextBox1.Clear();
            richTextBox1.Text = AppHelper.Instance().GetUserRightConfigResponse();
        }

        /// <summary>
        /// Marked async but awaits nothing, so GetApproximateData runs synchronously on the UI
        /// thread.
        /// </summary>
        private async void debitCreditBtn_Click(object sender, EventArgs e)
        {
            var debitCredit = ProcessHelper.GetApproximateData("toDay");
            richTextBox1.Clear();
            richTextBox1.Text = debitCredit;
        }

        /// <summary>
        /// Calls the synchronous helper against four endpoints in turn; each assignment replaces
        /// the previous text, so only the last token stays visible, and an exception from any call
        /// stops the remaining ones.
        /// </summary>
        private void GetTokenTestBtn_Click(object sender, EventArgs e)
        {
            richTextBox1.Clear();

            richTextBox1.Text = GetTokenOld("<test-client-id>",
                                            "<test-client-secret>",
                                            "https://api-staging.example/welridor//Token");

            richTextBox1.Text = GetTokenOld("<client-id>",
                                      "<client-secret>",
                                      "https://api.example/welridor//Token");

            richTextBox1.Text = GetTokenOld("<client-id>",
                                      "<client-secret>",
                                      "https://api-staging.example/Bank//Token");

            richTextBox1.Text = GetTokenOld("<client-id>",
                                      "<client-secret>",
                                      "https://api.example/Bank//Token");
        }

        /// <summary>
        /// Sends a client-credentials request and returns the access_token string; network errors
        /// and non-success statuses, which make GetResponse throw a WebException, propagate to the
        /// caller.
        /// </summary>
        private static string GetTokenOld(string logoCcClientId, string logoCcClientSecret, string url)
        {
            //Note: TLS1 2 support
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            //Note: Create Request
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);

            //Note: Add headers
            httpWebRequest.Accept = "application/json";
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            httpWebRequest.Method = "POST";
            // Credentials are the ASCII bytes of "id:secret" in Base64; for example id "a" and
            // secret "b" give "Basic YTpi".
            httpWebRequest.Headers.Add(HttpRequestHeader.Authorization,
                "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(logoCcClientId + ":" + logoCcClientSecret)));
            // Extra ERP identification headers sent with the grant.
            httpWebRequest.Headers.Add("ErpLicenseKey", "abcdef12345");
            httpWebRequest.Headers.Add("ErpIdentityNumber", null);
            httpWebRequest.Headers.Add("ErpUserName", "LOGO");
            httpWebRequest.Headers.Add("ErpType", "Tiger?");

            httpWebRequest.Headers.Add("AppVersion", "1.0.0.6");

            string requestBody = "grant_type=client_credentials";
            // Disposing the writer closes the request stream, which has to happen before
            // GetResponse sends the request.
            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                streamWriter.Write(requestBody);
            }
            string responseBody;

            using (var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse())
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                responseBody = streamReader.ReadToEnd();
            }

            // The cast expects a JSON object; an array or primitive reply fails here.
            JObject responseJson = (JObject)JsonConvert.DeserializeObject(responseBody);
            return responseJson["access_token"].Value<string>();
        }

        /// <summary>
        /// Async counterpart of GetTokenOld. Any exception, including the one new Uri throws when
        /// url is null and becomes "", is written to standard error, and the method then returns an
        /// empty string instead of throwing.
        /// </summary>
        private static async Task<string> GetTokenAsync(string logoCcClientId, string logoCcClientSecret, string url)
        {
            string accessToken = string.Empty;

            try
            {
                string requestBody = "grant_type=client_credentials";

                // Header names come from HttpRequestHeader.ToString(), so Authorization becomes
                // "Authorization"; AppVersion is read from the executing assembly's file version.
                var httpRequestMessage = new HttpRequestMessage
                {
                    Content = new StringContent(requestBody, Encoding.UTF8, "application/x-www-form-urlencoded"),
                    RequestUri = new Uri(url ?? ""),
                    Method = HttpMethod.Post,
                    Headers =
                    {
                        { "ErpIdentityNumber", ""},
                        { "ErpUserName", "LOGO" },
                        { "ErpType", "Dorlevel?" },
                        { "AppVersion", FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion  },

                        // Headers
                        { HttpRequestHeader.Authorization.ToString(), "Basic " +
                     Convert.ToBase64String(Encoding.ASCII.GetBytes(logoCcClientId + ":" + logoCcClientSecret)) },
                        { HttpRequestHeader.Accept.ToString(), "application/json" },
                        { HttpRequestHeader.ContentType.ToString(), "application/x-www-form-urlencoded" }
                    },
                };
                // Reuses the HttpClient held by FintechEhoCloudService instead of creating one per
                // call.
                var response = await FintechEhoCloudService.client.SendAsync(httpRequestMessage);

                // The body is read whatever the status code, so an error reply also reaches the
                // parsing below.
                string responseBody = await response.Content.ReadAsStringAsync();

                JObject responseJson = (JObject)JsonConvert.DeserializeObject(responseBody);

                accessToken = responseJson["access_token"].Value<string>();

            }
            catch (Exception ex)
            {

                Console.Error.WriteLine("Exception: " + ex.Message);
            }

            return accessToken;
        }

        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on explicit disposal; base disposal runs in every
            // case.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the left column of buttons and the output box. panel2 docks left at 382 pixels
        /// wide, and richTextBox1 fills the remaining width. Each button's Click event is wired to
        /// its handler here.
        /// </summary>
        private void InitializeComponent()
        {
            panel1 = new Panel();
            richTextBox1 = new RichTextBox();
            panel2 = new Panel();
            debitCreditBtn = new Button();
            userRightConfigBtn = new Button();
            appSettingConfigBtn = new Button();
            vknTcknBtn = new Button();
            dashboardBtn = new Button();
            getTokenBtn = new Button();
            button3 = new Button();
            button2 = new Button();
            btnNetopenX = new Button();
            btnGetTrustedKey = new Button();
            btnConnection = new Button();
            btnUserInfo = new Button();
            button1 = new Button();
            textBox1 = new TextBox();
            rhbButton = new Button();
            button4 = new Button();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();

            // panel1
            panel1.BackColor = Color.White;
            panel1.Controls.Add(richTextBox1);
            panel1.Controls.Add(panel2);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(5, 26);
            panel1.Name = "panel1";
            panel1.Size = new Size(924, 504);
            panel1.TabIndex = 2;

            // richTextBox1
            richTextBox1.Dock = DockStyle.Fill;
            richTextBox1.Location = new Point(382, 0);
            richTextBox1.Name = "richTextBox1";
            richTextBox1.Size = new Size(542, 504);
            richTextBox1.TabIndex = 1;
            richTextBox1.Text = "";

            // panel2
            panel2.Controls.Add(button4);
            panel2.Controls.Add(debitCreditBtn);
            panel2.Controls.Add(userRightConfigBtn);
            panel2.Controls.Add(appSettingConfigBtn);
            panel2.Controls.Add(vknTcknBtn);
            panel2.Controls.Add(dashboardBtn);
            panel2.Controls.Add(getTokenBtn);
            panel2.Controls.Add(button3);
            panel2.Controls.Add(button2);
            panel2.Controls.Add(btnNetopenX);
            panel2.Controls.Add(btnGetTrustedKey);
            panel2.Controls.Add(btnConnection);
            panel2.Controls.Add(btnUserInfo);
            panel2.Controls.Add(button1);
            panel2.Controls.Add(textBox1);
            panel2.Controls.Add(rhbButton);
            panel2.Dock = DockStyle.Left;
            panel2.Location = new Point(0, 0);
            panel2.Name = "panel2";
            panel2.Size = new Size(382, 504);
            panel2.TabIndex = 0;

            // debitCreditBtn
            debitCreditBtn.Location = new Point(12, 427);
            debitCreditBtn.Name = "debitCreditBtn";
            debitCreditBtn.Size = new Size(353, 23);
            debitCreditBtn.TabIndex = 14;
            debitCreditBtn.Text = "GetDebitCredit";
            debitCreditBtn.UseVisualStyleBackColor = true;
            debitCreditBtn.Click += new EventHandler(debitCreditBtn_Click);

            // userRightConfigBtn
            userRightConfigBtn.Location = new Point(12, 397);
            userRightConfigBtn.Name = "userRightConfigBtn";
            userRightConfigBtn.Size = new Size(353, 23);
            userRightConfigBtn.TabIndex = 13;
            userRightConfigBtn.Text = "GetUserRightConfigResponse";
            userRightConfigBtn.UseVisualStyleBackColor = true;
            userRightConfigBtn.Click += new EventHandler(userRightConfigBtn_Click);

            // appSettingConfigBtn
            appSettingConfigBtn.Location = new Point(12, 367);
            appSettingConfigBtn.Name = "appSettingConfigBtn";
            appSettingConfigBtn.Size = new Size(353, 23);
            appSettingConfigBtn.TabIndex = 12;
            appSettingConfigBtn.Text = "GetAppSettingConfig";
            appSettingConfigBtn.UseVisualStyleBackColor = true;
            appSettingConfigBtn.Click += new EventHandler(appSettingConfigBtn_Click);

            // vknTcknBtn
            vknTcknBtn.Location = new Point(12, 337);
            vknTcknBtn.Name = "vknTcknBtn";
            vknTcknBtn.Size = new Size(353, 23);
            vknTcknBtn.TabIndex = 11;
            vknTcknBtn.Text = "GetVknTckn";
            vknTcknBtn.UseVisualStyleBackColor = true;
            vknTcknBtn.Click += new EventHandler(vknTcknBtn_Click);

            // dashboardBtn
            dashboardBtn.Location = new Point(12, 307);
            dashboardBtn.Name = "dashboardBtn";
            dashboardBtn.Size = new Size(353, 23);
            dashboardBtn.TabIndex = 10;
            dashboardBtn.Text = "OpenDashboard";
            dashboardBtn.UseVisualStyleBackColor = true;
            dashboardBtn.Click += new EventHandler(dashboardBtn_Click);

            // getTokenBtn
            getTokenBtn.Location = new Point(12, 246);
            getTokenBtn.Name = "getTokenBtn";
            getTokenBtn.Size = new Size(353, 23);
            getTokenBtn.TabIndex = 9;
            getTokenBtn.Text = "GetToken";
            getTokenBtn.UseVisualStyleBackColor = true;
            getTokenBtn.Click += new EventHandler(getTokenBtn_Click);

            // button3
            button3.Location = new Point(12, 159);
            button3.Name = "button3";
            button3.Size = new Size(353, 23);
            button3.TabIndex = 8;
            button3.Text = "GetDorlevelLicenseinfo";
            button3.UseVisualStyleBackColor = true;
            button3.Click += new EventHandler(button3_Click);

            // button2
            button2.Location = new Point(12, 217);
            button2.Name = "button2";
            button2.Size = new Size(353, 23);
            button2.TabIndex = 7;
            button2.Text = "Dorlevel RestCall";
            button2.UseVisualStyleBackColor = true;
            button2.Click += new EventHandler(button2_Click);

            // btnNetopenX
            btnNetopenX.Location = new Point(12, 188);
            btnNetopenX.Name = "btnNetopenX";
            btnNetopenX.Size = new Size(353, 23);
            btnNetopenX.TabIndex = 6;
            btnNetopenX.Text = "NetopenXLogin";
            btnNetopenX.UseVisualStyleBackColor = true;
            btnNetopenX.Click += new EventHandler(btnNetopenX_Click);

            // btnGetTrustedKey
            btnGetTrustedKey.Location = new Point(12, 130);
            btnGetTrustedKey.Name = "btnGetTrustedKey";
            btnGetTrustedKey.Size = new Size(353, 23);
            btnGetTrustedKey.TabIndex = 5;
            btnGetTrustedKey.Text = "GetTrustedKey";
            btnGetTrustedKey.UseVisualStyleBackColor = true;
            btnGetTrustedKey.Click += new EventHandler(btnGetTrustedKey_Click);

            // btnConnection
            btnConnection.Location = new Point(12, 101);
            btnConnection.Name = "btnConnection";
            btnConnection.Size = new Size(353, 23);
            btnConnection.TabIndex = 4;
            btnConnection.Text = "GetConnection";
            btnConnection.UseVisualStyleBackColor = true;
            btnConnection.Click += new EventHandler(btnConnection_Click);

            // btnUserInfo
            btnUserInfo.Location = new Point(12, 72);
            btnUserInfo.Name = "btnUserInfo";
            btnUserInfo.Size = new Size(353, 23);
            btnUserInfo.TabIndex = 3;
            btnUserInfo.Text = "GetUserInfo";
            btnUserInfo.UseVisualStyleBackColor = true;
            btnUserInfo.Click += new EventHandler(btnUserInfo_Click);

            // button1
            button1.Location = new Point(12, 43);
            button1.Name = "button1";
            button1.Size = new Size(353, 23);
            button1.TabIndex = 2;
            button1.Text = "Open Dorlevel Form (stok kartı)";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new EventHandler(button1_Click);

            // textBox1
            textBox1.Location = new Point(182, 16);
            textBox1.Name = "textBox1";
            textBox1.Size = new Size(183, 26);
            textBox1.TabIndex = 1;

            // rhbButton
            rhbButton.Location = new Point(12, 14);
            rhbButton.Name = "rhbButton";
            rhbButton.Size = new Size(154, 23);
            rhbButton.TabIndex = 0;
            rhbButton.Text = "Rehber Çalıştır";
            rhbButton.UseVisualStyleBackColor = true;
            rhbButton.Click += new EventHandler(rhbButton_Click);

            // button4
            button4.Location = new Point(12, 275);
            button4.Name = "button4";
            button4.Size = new Size(353, 23);
            button4.TabIndex = 15;
            button4.Text = "GetToken Test";
            button4.UseVisualStyleBackColor = true;
            button4.Click += new EventHandler(GetTokenTestBtn_Click);

            // debitCreditBtn
            debitCreditBtn.Location = new Point(12, 427);
            debitCreditBtn.Name = "debitCreditBtn";
            debitCreditBtn.Size = new Size(353, 23);
            debitCreditBtn.TabIndex = 14;
            debitCreditBtn.Text = "GetDebitCredit";
            debitCreditBtn.UseVisualStyleBackColor = true;

            // FrmMain
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(934, 535);
            Controls.Add(panel1);
            Name = "FrmMain";
            Text = "FrmMain";
            Controls.SetChildIndex(panel1, 0);
            panel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            ResumeLayout(false);
        }
    }
}
