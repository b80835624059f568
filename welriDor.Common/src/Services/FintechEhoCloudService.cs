/*
 * Talks to a cloud HTTP API through one shared HttpClient and keeps the session in static fields
 * that each call reads. Logger and ConnectionApi must be assigned first. GetAccessToken then
 * stores a bearer token, UserMatch exchanges it for an IdmToken and may replace the access token,
 * and the bank, currency, settings and PDF calls send both as headers. Failures mostly become
 * return values: string methods return null on success and a message otherwise, and several
 * composed responses carry "IdmError" on HTTP 401. GetExchangeRateFromTCMB rethrows instead, and
 * it and GetExchanges block synchronously.
 */
using welriDor.Common.Models.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using welriDor.Common.Utility;
using System.Net;

namespace welriDor.Common.Services
{
    public static class FintechEhoCloudService
    {
        /// <summary>
        /// Sent in the GetAccessToken body; the anonymous object uses these constant names as the
        /// JSON keys "ClientId" and "ClientSecret".
        /// </summary>
        const string ClientId = "YOUR_CLIENT_ID";
        const string ClientSecret = "YOUR_CLIENT_SECRET";
        /// <summary>
        /// Must be set before any method runs: every method writes to it before entering its try
        /// block, so a null Logger throws NullReferenceException out of the call.
        /// </summary>
        public static Log Logger;
        /// <summary>
        /// Base URL; each method appends a path starting with "/", so a trailing slash here would
        /// put a double slash in every request URL.
        /// </summary>
        public static string ConnectionApi;
        /// <summary>
        /// One instance shared by all calls; tokens go on each HttpRequestMessage rather than
        /// DefaultRequestHeaders, so a new AccessToken or IdmToken applies to the next request
        /// without touching the client.
        /// </summary>
        public static readonly HttpClient client = new HttpClient();
        /// <summary>
        /// Written by GetAccessToken and UserMatch, and read by every later request as the bearer
        /// token.
        /// </summary>
        public static string AccessToken = string.Empty;
        /// <summary>
        /// Empty until UserMatch succeeds; until then, requests send an empty IdmToken header.
        /// </summary>
        public static string IdmToken = string.Empty;

        /// <summary>
        /// Returns null on success, after storing AccessToken. On a non-200 reply or any exception
        /// it logs the URL and response body and returns a fixed Turkish user message.
        /// </summary>
        public static async Task<string> GetAccessToken()
        {
            // Process-wide setting: the assignment replaces the enabled protocol set, leaving only
            // TLS 1.2 for every later connection, including those of methods that never set it.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            Logger.Write("Method çağrıldı.", LogStatus.Info, "GetAccessToken");

            string requestUrl = string.Empty;
            string requestBody = string.Empty;
            string responseContent = null;

            try
            {
                requestUrl = ConnectionApi + "/Auth/GetAccessToken";
                requestBody = JsonConvert.SerializeObject(new { ClientId, ClientSecret });

                HttpRequestMessage httpRequestMessage = new HttpRequestMessage
                {
                    Content = new StringContent(requestBody, Encoding.UTF8, "application/json"),
                    RequestUri = new Uri(requestUrl),
                    Method = HttpMethod.Post
                };

                var response = await client.SendAsync(httpRequestMessage).ConfigureAwait(false);

                responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // A body that deserializes to null makes result.AccessToken throw, and the
                    // catch turns that into the same user message.
                    var result = JsonConvert.DeserializeObject<Models.AccessTokenResponseModel>(responseContent);

                    Logger.Write("AccessToken alındı.", LogStatus.Success, "GetAccessToken");

                    AccessToken = result.AccessToken;

                    return null;
                }
                else
                {
                    var data = "{\"Url\": \"" + requestUrl + "\",\n \"Response\": \"" + responseContent + "\"}";

                    Logger.Write(data, LogStatus.Error, "GetAccessToken");

                    return "Web servislerine erişilemedi. Lütfen daha sonra tekrar deneyiniz.";
                }
            }
            catch (Exception ex)
            {
                var data = "{\"Url\": \"" + requestUrl + "\",\n \"Response\": \"" + responseContent + "\"}";
                Logger.Write(data, LogStatus.Error, "GetAccessToken");
                Logger.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.Error, "GetAccessToken");

                return "Web servislerine erişilemedi. Lütfen daha sonra tekrar deneyiniz.";
            }
        }

        /// <summary>
        /// Three outcomes: null after storing IdmToken and AccessToken; "IdmProcess" when the reply
        /// has no IdmToken, with nothing stored; or failure text. For a non-200 reply that text is
        /// the raw response body rather than the fixed message.
        /// </summary>
        public static async Task<string> UserMatch(Models.AuthUserModel authUserModel)
        {

            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            Logger.Write("Method çağrıldı.", LogStatus.Info, "UserMatch");

            string postUrl = ConnectionApi + "/Auth/UserMatch";
            string postData = JsonConvert.SerializeObject(authUserModel);

            // Built before the try, so a malformed ConnectionApi makes new Uri throw to the caller
            // instead of returning the message.
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage
            {
                Content = new StringContent(postData, Encoding.UTF8, "application/json"),
                RequestUri = new Uri(postUrl),
                Method = HttpMethod.Post,
                Headers = { { "Authorization", "Bearer " + AccessToken } },
            };

            string responseContent = null;

            try
            {
                var response = await client.SendAsync(httpRequestMessage).ConfigureAwait(false);

                responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    var data = "{\"RequestBody\": \"" + postData + "\",\n  \"Url\": \"" + postUrl + "\",\n \"Response\": \"" + responseContent + "\"}";

                    Logger.Write(data, LogStatus.Error, "UserMatch");

                    return responseContent;
                }
                else
                {
                    // Reassigns only the local parameter; the caller's AuthUserModel object keeps
                    // its original values.
                    authUserModel = JsonConvert.DeserializeObject<Models.AuthUserModel>(responseContent);

                    if (string.IsNullOrEmpty(authUserModel.IdmToken))
                        return "IdmProcess";

                    Logger.Write("IdmToken alındı.", LogStatus.Success, "UserMatch");

                    IdmToken = authUserModel.IdmToken;
                    // Replaces the GetAccessToken token with the one returned here, and later
                    // calls send this one as the bearer.
                    AccessToken = authUserModel.AccessToken;

                    return null;
                }
            }
            catch (Exception ex)
            {
                var data = "{\"RequestBody\": \"" + postData + "\",\n  \"Url\": \"" + postUrl + "\",\n \"Response\": \"" + responseContent + "\"}";

                Logger.Write(data, LogStatus.Error, "UserMatch");

                Logger.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.Error, "UserMatch");

                return "Web servislerine erişilemedi. Lütfen daha sonra tekrar deneyiniz.";
            }

        }

        /// <summary>
        /// Returns three shapes: on 401, a model with empty Transactions and ErrorMessage
        /// "IdmError"; on any other non-200, null; on success, the deserialized transactions and
        /// IsLimitedCustomer. An exception is only logged, and the model is returned as it stood,
        /// normally with the empty list.
        /// </summary>
        public static async Task<Models.BankTransactionComposedResponse> GetBankAccountTransactions(Models.BankAccountTransactionRequest requestModel)
        {
            Logger.Default("GetBankAccountTransactions");

            var resultModel = new Models.BankTransactionComposedResponse { Transactions = new List<Models.BankAccountTransactionResponse>() };

            var requestBody = JsonConvert.SerializeObject(requestModel);

            var postUrl = ConnectionApi + "/Bank/GetBankAccountTransactionsV2";

            HttpRequestMessage httpRequestMessage = new HttpRequestMessage
            {
                Content = new StringContent(requestBody, Encoding.UTF8, "application/json"),
                RequestUri = new Uri(postUrl),
                Method = HttpMethod.Post,
                Headers = { { "Authorization", "Bearer " + AccessToken }, { "IdmToken", IdmToken } },
            };

            // Deserializing the body into a JSON token makes the log show it as indented JSON.
            Logger.Write($"Request: {JsonConvert.DeserializeObject(requestBody)}", LogStatus.Debug, "GetBankAccountTransactions");

            try
            {
                var response = await client.SendAsync(httpRequestMessage).ConfigureAwait(false);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    Logger.Write(await response.Content.ReadAsStringAsync().ConfigureAwait(false) ?? "", LogStatus.Error, "GetBankAccountTransactions");
                    resultModel.ErrorMessage = "IdmError";
                    return resultModel;
                }

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    Logger.Write(await response.Content.ReadAsStringAsync().ConfigureAwait(false) ?? "", LogStatus.Error, "GetBankAccountTransactions");
                    return null;
                }

                var result = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                Logger.Write("Response: " + result, LogStatus.Debug, "GetBankAccountTransactions");

                var resultCloud = JsonConvert.DeserializeObject<Models.BankAccountTransactionsRoot>(result);

                // A body of "null" leaves resultCloud null, so this line throws and the catch
                // returns the model with its empty list.
                resultModel.Transactions = resultCloud.bankAccountTransactions;
                resultModel.IsLimitedCustomer = resultCloud.IsLimitedCustomer;

            }
            catch (Exception ex)
            {
                Logger.Write($"Exception: {ex}", LogStatus.Error, "GetBankAccountTransactions");
            }

            return resultModel;

        }

        /// <summary>
        /// Synchronous: blocks the calling thread on .Result. Returns null on a non-200 reply or
        /// any exception; a failed send surfaces as AggregateException, which the catch logs.
        /// </summary>
        public static List<Models.ExchangeRates> GetExchanges(DateTime dtStart, DateTime dtEnd)
        {
            Logger.Default("GetExchanges");

            List<Models.ExchangeRates> resultModel = null;

            // Used only for the debug log. The dates travel in the query string as yyyy-MM-dd, so
            // the time of day is dropped, and the POST has no body.
            string postData = JsonConvert.SerializeObject(new { dtStart, dtEnd });

            string postUrl = ConnectionApi + "/Currency/GetExchangeRates?dtStart=" + dtStart.ToString("yyyy-MM-dd") + "&dtEnd=" + dtEnd.ToString("yyyy-MM-dd");

            HttpRequestMessage httpRequestMessage = new HttpRequestMessage
            {
                RequestUri = new Uri(postUrl),
                Method = HttpMethod.Post,
                Headers = { { "Authorization", "Bearer " + AccessToken }, { "IdmToken", IdmToken } },
            };

            Logger.Write($"Request: {JsonConvert.DeserializeObject(postData)}", LogStatus.Debug, "GetExchanges");

            try
            {
                var response = client.SendAsync(httpRequestMessage).Result;

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    Logger.Write(response.Content.ReadAsStringAsync().Result ?? "", LogStatus.Error, "GetExchanges");
                    return null;
                }


                var result = response.Content.ReadAsStringAsync().Result;

                Logger.Write("Response: " + result, LogStatus.Debug, "GetExchanges");

                resultModel = JsonConvert.DeserializeObject<List<Models.ExchangeRates>>(result);
            }
            catch (Exception e)
            {
                Logger.Write($"Exception: {e}", LogStatus.Error, "GetExchanges");
            }

            return resultModel;
        }

        /// <summary>
        /// Unlike the other methods, this one rethrows. A non-200 other than 401 raises an
        /// exception carrying the body, and transport errors propagate after logging. A 401 returns
        /// normally with ErrorMessage "IdmError".
        /// </summary>
        public static Models.TcmbComposedExchangeRateResponse GetExchangeRateFromTCMB(string currency = null, DateTime? dateTime = null)
        {
            var resultModel = new Models.TcmbComposedExchangeRateResponse { };

            // Fixed request values: rate type "A", target "YTL" and a JSON reply. A null dateTime
            // becomes the current local time, and a null currency is sent as null.
            var model = new Models.TCMBCurrencyRequest
            {
                BuyingOrSelling = "A",
                PresentCurrency = currency,
                DateOfExchangeRate = dateTime ?? DateTime.Now,
                TargetCurrency = "YTL",
                ResponseType = "json"
            };

            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            Logger.Write("Method çağrıldı.", LogStatus.Info, "GetExchangeRateFromTCMB");

            string postUrl = ConnectionApi + "/Currency/GetExchangeRate";
            string postData = JsonConvert.SerializeObject(model);

            HttpRequestMessage httpRequestMessage = new HttpRequestMessage
            {
                Content = new StringContent(postData, Encoding.UTF8, "application/json"),
                RequestUri = new Uri(postUrl),
                Method = HttpMethod.Post,
                Headers = { { "Authorization", "Bearer " + AccessToken }, { "IdmToken", IdmToken } },
            };

            try
            {
                var response = client.SendAsync(httpRequestMessage).Result;

                var result = response.Content.ReadAsStringAsync().Result;

                if (response.StatusCode == HttpStatusCode.OK)
                    resultModel.ExchangeRate = Convert.ToDouble(JsonConvert.DeserializeObject<string>(result), CultureInfo.CreateSpecificCulture("en-EN"));
                else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    resultModel.ErrorMessage = "IdmError";
                else
                {
                    Logger.Write("Request: " + postData, LogStatus.Info, "GetExchangeRateFromTCMB");
                    Logger.Write("Response: " + result, LogStatus.Error, "GetExchangeRateFromTCMB");
                    throw new Exception("Tcmb servisinde hata: " + result);
                }

                return resultModel;


            }
            catch (Exception e)
            {
                Logger.Write($"Exception: {e}", LogStatus.Error, "GetExchangeRateFromTCMB");
                // A bare throw keeps the original stack trace, so the caller receives the same
                // exception that was logged.
                throw;
            }

        }

        /// <summary>
        /// Always returns a model, with FirmSettings pre-set so callers get an object even on
        /// failure. A 401 sets "IdmError". Other failures are thrown, caught locally and logged,
        /// and they leave ErrorMessage unset, so the caller sees empty settings with no error.
        /// </summary>
        public static async Task<Models.ComposedFirmSettings> GetAllSettings()
        {
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            Logger.Write("Method çağrıldı.", LogStatus.Info, "GetAllSettings");

            string postUrl = ConnectionApi + "/Settings/GetAllSettings";

            var resultModel = new Models.ComposedFirmSettings { FirmSettings = new Models.FirmSettings() };


            HttpRequestMessage httpRequestMessage = new HttpRequestMessage
            {
                RequestUri = new Uri(postUrl),
                Method = HttpMethod.Get,
                Headers = { { "Authorization", "Bearer " + AccessToken }, { "IdmToken", IdmToken } },
            };

            try
            {
                var response = await client.SendAsync(httpRequestMessage).ConfigureAwait(false);

                var result = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                    resultModel.ErrorMessage = "IdmError";
                else if (response.StatusCode != HttpStatusCode.OK)
                {
                    Logger.Write("Response: " + result, LogStatus.Error, "GetAllSettings");
                    // Caught just below; it only skips deserialization and adds a second log
                    // entry.
                    throw new Exception("GetAllSettings servisinde hata: " + result);
                }
                else
                    resultModel.FirmSettings = JsonConvert.DeserializeObject<Models.FirmSettings>(result);
            }
            catch (Exception ex)
            {
                Logger.Write($"Exception: {ex}", LogStatus.Error, "GetAllSettings");
            }

            return resultModel;
        }

        /// <summary>
        /// A 401 sets ErrorMessage to "IdmError", any other non-200 to the response body. Response
        /// then stays as the empty default object.
        /// </summary>
        public static async Task<Models.TransactionDocumentPdfComposedResponse> GetTransactionDocumentPdf(Models.TransactionDocumentPdfRequest requestModel)
        {
            Logger.Default("GetTransactionDocumentPdf");

            // Response is pre-set so callers get a non-null object on every failure path.
            var resultModel = new Models.TransactionDocumentPdfComposedResponse { Response = new Models.TransactionDocumentPdfResponse() };

            var requestBody = JsonConvert.SerializeObject(requestModel);

            var postUrl = ConnectionApi + "/Bank/GetPdfDocument";

            HttpRequestMessage httpRequestMessage = new HttpRequestMessage
            {
                Content = new StringContent(requestBody, Encoding.UTF8, "application/json"),
                RequestUri = new Uri(postUrl),
                Method = HttpMethod.Post,
                Headers = { { "Authorization", "Bearer " + AccessToken }, { "IdmToken", IdmToken } },
            };

            try
            {
                var response = await client.SendAsync(httpRequestMessage).ConfigureAwait(false);

                var result = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                // Not an early return; the non-200 branch below runs next, logs and keeps this
                // message.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                    resultModel.ErrorMessage = "IdmError";

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    Logger.Write($"Request: {JsonConvert.DeserializeObject(requestBody)}", LogStatus.Error, "GetTransactionDocumentPdf");

                    Logger.Write("Response: " + result, LogStatus.Error, "GetTransactionDocumentPdf");

                    resultModel.ErrorMessage = resultModel.ErrorMessage ?? result;

                    // Caught a few lines down, so it never reaches the caller; it only skips
                    // deserialization and adds the exception log entry.
                    throw new Exception("GetTransactionDocumentPdf servisinde hata: " + result);
                }

                resultModel.Response = JsonConvert.DeserializeObject<Models.TransactionDocumentPdfResponse>(result);
            }
            catch (Exception ex)
            {
                Logger.Write($"Exception: {ex}", LogStatus.Error, "GetTransactionDocumentPdf");
            }

            return resultModel;
        }

        /// <summary>
        /// Sends only the bearer token, with no IdmToken header. Failures are logged and yield a
        /// new, empty GeneralAppSettings rather than null.
        /// </summary>
        public static async Task<Models.GeneralAppSettings> GetGeneralAppSettings()
        {
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            Logger.Write("Method çağrıldı.", LogStatus.Info, "GetGeneralAppSettings");

            string postUrl = ConnectionApi + "/Settings/GetGeneralAppSettings";
            var resultModel = new Models.GeneralAppSettings();

            HttpRequestMessage httpRequestMessage = new HttpRequestMessage
            {
                RequestUri = new Uri(postUrl),
                Method = HttpMethod.Get,
                Headers = { { "Authorization", "Bearer " + AccessToken } },
            };

            try
            {
                var response = await client.SendAsync(httpRequestMessage).ConfigureAwait(false);

                var result = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    Logger.Write("Response: " + result, LogStatus.Error, "GetGeneralAppSettings");
                    throw new Exception("GetGeneralAppSettings servisinde hata: " + result);
                }
                else
                    resultModel = JsonConvert.DeserializeObject<Models.GeneralAppSettings>(result);
            }
            catch (Exception ex)
            {
                Logger.Write($"Exception: {ex}", LogStatus.Error, "GetGeneralAppSettings");
            }

            return resultModel;
        }
    }
}
