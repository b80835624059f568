/*
 * Matches invoices read from an ERP to customers held in a cloud DBS API, then assigns each one to
 * a bank whose remaining limit covers it. The two matching methods start their fetches without
 * awaiting and read each task's Result, which blocks until that request ends. Each fetch reports
 * network and status failures through the Success and Message of its Result rather than by
 * throwing. GetInvoiceMatchedWithCustomer marks invoices whose customer is unknown or that were
 * already sent. GetInvoiceMatchedWithBank spends each customer's per-bank limit in due-date order
 * and writes the bank, status and remaining limit onto the invoices.
 */
using welriDor.Common.Models;
using welriDor.Common.Models.DBS;
using welriDor.Common.Models.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace welriDor.Common.Services
{
    /// <summary>
    /// Has no instance state: the client and Logger are static, so every caller of these methods
    /// shares them.
    /// </summary>
    public static class FintechEhoCloudDbsService
    {
        /// <summary>
        /// One client is reused for every request. Tokens go on each request message, not on the
        /// client, so the values current at call time are the ones sent.
        /// </summary>
        public static readonly HttpClient client = new HttpClient();
        /// <summary>
        /// Must be assigned before GetLastLimitsFromDb or GetAllCustomerDbsBankList run, since both
        /// call it on entry. Most other methods use it only on failure paths, and
        /// GetInvoicesSentToBank never logs.
        /// </summary>
        public static Log Logger;

        /// <summary>
        /// Erpden çekilen bekleyen faturalar ile limit durumuna göre banka eşleştirmesi yapılır.
        /// 1. Müşterilerin limitlerinden manuel girilen faturalar toplamı düşülerek hesaplanır.
        /// 2. Faturalar vade tarihine göre sıralanır.
        /// 3. Müşteri bankaları önceliğe göre dolaşılarak faturanın bankası belirlenir.
        /// 4. Eğer müşteri limiti müsaitse bu bankaya fatura atanır yok ise bir sonraki öncelikli bankaya ve limite bakılır.
        /// 5. Bankaya gönderilmiş durumdaki faturalar atlanır.
        /// </summary>
        /// <param name="erpInvoiceList"></param>
        /// <returns></returns>
        public static async Task<Result<List<DbsInvoice>>> GetInvoiceMatchedWithBank(List<DbsInvoice> erpInvoiceList)
        {
            // Starts as the same list object as the input. The filter further down replaces it
            // with a new list that holds the same invoice objects.
            var result = erpInvoiceList;
            // The four requests start here without an await, so they can be in flight together.
            // Each .Result read below blocks until its own request has finished.
            var dbsLimits = GetLastLimitsFromDb();
            var manuelInvoiceList = GetManuelInvoiceList();
            var allCustomerDbsBankList = GetAllCustomerDbsBankList();
            var customerList = GetCustomerList();

            // A failed limit fetch still returns a non-null, empty Data, so Success is what stops
            // the method here. Data is null only when a successful body deserialized to JSON null.
            if (!dbsLimits.Result.Success || dbsLimits.Result.Data == null)
            {
                Logger.Write(string.Format("Limit bilgileri çekilemedi. Hata: {0}", dbsLimits.Result.Message), LogStatus.Error, "GetInvoiceMatchedWithBank");

                return new Result<List<DbsInvoice>>
                {
                    Data = null,
                    Success = false,
                    Message = string.Format("Limit bilgileri çekilemedi. Hata: {0}", dbsLimits.Result.Message)
                };
            }

            // Gives every working limit the raw available amount first. The bank loop then has a
            // usable figure even when the manual-invoice fetch fails and its deduction below is
            // skipped.
            dbsLimits.Result.Data.LimitList.ForEach(limit =>
            {
                limit.CalculatedLimit = limit.AvailableLimit;
            });

            // data is checked too, because a successful response can still deserialize with no
            // customer list in it.
            if (!customerList.Result.Success || customerList.Result.Data == null || customerList.Result.Data.data == null)
            {
                Logger.Write(string.Format("Müşteri bilgileri çekilemedi. Hata: {0}", customerList.Result.Message), LogStatus.Error, "GetInvoiceMatchedWithBank");

                return new Result<List<DbsInvoice>>
                {
                    Data = null,
                    Success = false,
                    Message = string.Format("Müşteri bilgileri çekilemedi. Hata: {0}", customerList.Result.Message)
                };
            }
            // Only the limit, customer and bank fetches are required. A failed manual-invoice
            // fetch does not stop the method; it only skips the deduction.
            if (!allCustomerDbsBankList.Result.Success || allCustomerDbsBankList.Result.Data == null)
            {
                Logger.Write(string.Format("Müşteri Dbs banka bilgileri çekilemedi. Hata: {0}", allCustomerDbsBankList.Result.Message), LogStatus.Error, "GetInvoiceMatchedWithBank");

                return new Result<List<DbsInvoice>>
                {
                    Data = null,
                    Success = false,
                    Message = string.Format("Müşteri Dbs banka bilgileri çekilemedi. Hata: {0}", allCustomerDbsBankList.Result.Message)
                };
            }

            //--------- Müşteri Eşleştirme ------------//
            //Clouddaki müşterilere ait faturalar alınır ve müşteri numarası(Id) ve adı faturalara eşlenir
            result = result.Where(invoice => customerList.Result.Data.data.Any(customer => customer.LogicalRef == invoice.CustomerLogicalRef)).OrderBy(invoice => invoice.DueDate).ThenBy(invoice => invoice.CustomerId).ToList();
            // The filter above keeps invoices whose CustomerLogicalRef exists in the cloud,
            // ordered by due date. Here Code must match as well, so an invoice that matches on
            // LogicalRef but not on Code stays in the list with its CustomerId and CustomerName
            // unchanged.
            result.ForEach(invoice =>
            {
                var customer = customerList.Result.Data.data.FirstOrDefault(cloudCustomer => cloudCustomer.Code == invoice.CustomerCode && cloudCustomer.LogicalRef == invoice.CustomerLogicalRef);
                if (customer != null)
                {
                    invoice.CustomerId = customer.Id;
                    invoice.CustomerName = customer.Name;
                }
            });

            //manuel girilen faturalar varsa müşteri limitlerinden düşürülür
            if (manuelInvoiceList.Result.Success && manuelInvoiceList.Result.Data != null)
            {
                dbsLimits.Result.Data.LimitList.ForEach(limit =>
                {
                    // Subtracts the total of manual invoices that have the same CustomerId and an
                    // IntegrationDefinitionId equal to the BankId. For example, AvailableLimit
                    // 10,000 with manual invoices of 3,000 and 2,000 gives CalculatedLimit 5,000.
                    // With no matching invoices the Sum is 0 and the limit stays at 10,000.
                    limit.CalculatedLimit = limit.AvailableLimit - manuelInvoiceList.Result.Data.Where(manualInvoice => manualInvoice.IntegrationDefinitionId == limit.BankId && manualInvoice.CustomerId == limit.CustomerId).Sum(manualInvoice => manualInvoice.Amount);
                });
            }

            //----------- Banka Eşleştirme --------------//
            erpInvoiceList = erpInvoiceList.OrderBy(invoice => invoice.DueDate).ToList();
            // Walks every ERP invoice in due-date order, including those dropped from result, so
            // earlier-due invoices use up limit first. The invoice objects are shared with result,
            // so changes made here appear in the returned list.
            for (int i = 0; i < erpInvoiceList.Count; i++)
            {
                var invoice = erpInvoiceList[i];

                //Erpden gelen fatura için bankaya gönderilmiş durum ise atlanır
                if (invoice.InvoiceStatus == "4")
                    continue;

                // Lists this customer's linked banks, lowest Priority value first. An invoice
                // whose customer has no linked bank gets no bank and keeps the status it came
                // with.
                var customerDbsBankList = allCustomerDbsBankList.Result.Data.Where(customerBank => customerBank.CustomerId == invoice.CustomerId).OrderBy(customerBank => customerBank.Priority).ToList();
                for (int j = 0; j < customerDbsBankList.Count; j++)
                {
                    // Takes the first limit row for this customer and bank. A linked bank with no
                    // limit row is passed over.
                    var dbsLimitableBank = dbsLimits.Result.Data.LimitList.Where(limit => limit.CustomerId == invoice.CustomerId && limit.BankId == customerDbsBankList[j].IntegrationDefinitionId).FirstOrDefault();
                    if (dbsLimitableBank != null)
                    {
                        // An equal amount fits: with CalculatedLimit 5,000, an invoice of 5,000 is
                        // assigned and leaves 0. An invoice that fits no bank keeps its earlier
                        // bank fields and status.
                        if (invoice.Amount <= dbsLimitableBank.CalculatedLimit)
                        {
                            //Banka bilgilerini atar ve limitinden ekleyeceği faturaların toplamı kadar düşürür.
                            invoice.IntegrationDefinitionId = dbsLimitableBank.BankId;
                            invoice.IntegrationDefinitionName = dbsLimitableBank.BankName;
                            // Every assigned invoice gets status "0", which replaces whatever
                            // status the ERP sent.
                            invoice.InvoiceStatus = "0";
                            // Copies the bank's raw limit, taken before manual deductions and
                            // before earlier assignments. CurrentLimit, set below, holds what
                            // remains after this invoice.
                            invoice.AvailableLimit = dbsLimitableBank.AvailableLimit;

                            //Atanmak istenen faturanın şuanki limiti
                            invoice.CurrentLimit = dbsLimitableBank.CalculatedLimit - invoice.Amount;
                            //limitten bir sonraki faturanın kontrolleri için atanan faturanın
                            dbsLimitableBank.CalculatedLimit = invoice.CurrentLimit;
                            // Trace: with CalculatedLimit 5,000, a 3,000 invoice due first leaves
                            // 2,000 on the shared limit row. A later 2,500 invoice then fails at
                            // this bank, and the loop tries the customer's next bank. The break
                            // keeps lower-priority banks from being checked once one is assigned.
                            break;
                        }
                    }
                }
            }

            // Returns only the invoices of matched customers, and Message is left unset on
            // success.
            return new Result<List<DbsInvoice>>
            {
                Data = result,
                Success = true,

            };
        }

        /// <summary>
        /// Erpden gelen faturalar clouddaki müşteriler ile eşleştirilir.
        /// Daha önce bankaya gönderilmiş faturalar ve eşleşmeyen müşteriler işaretlenir.
        /// </summary>
        /// <param name="erpInvoiceList"></param>
        /// <returns></returns>
        public static async Task<Result<List<DbsInvoice>>> GetInvoiceMatchedWithCustomer(List<DbsInvoice> erpInvoiceList)
        {
            //Müşteri bilgilerini cloudda listeler
            var customerList = GetCustomerList();
            //Clouddaki faturaların son halleri getirilir
            //(Bankaya gönderilmiş durumlar, -gecikmiş-, -banka Hatasonucu kapalılar-)
            var sentToBankInvoiceList = GetInvoicesSentToBank();


            // Both fetches were started together above. The customer list is checked first, so
            // when both fail only the customer error is reported.
            if (!customerList.Result.Success || customerList.Result.Data == null || customerList.Result.Data.data == null)
            {
                Logger.Write(string.Format("Müşteri bilgileri çekilemedi. Hata: {0}", customerList.Result.Message), LogStatus.Error, "GetInvoiceMatchedWithCustomer");

                return new Result<List<DbsInvoice>>
                {
                    Data = null,
                    Success = false,
                    Message = string.Format("Müşteri bilgileri çekilemedi. Hata: {0}", customerList.Result.Message)
                };
            }
            if (!sentToBankInvoiceList.Result.Success || sentToBankInvoiceList.Result.Data == null)
            {
                Logger.Write(string.Format("Bankaya gönderilmiş durumundaki faturalar çekilemedi. Hata: {0}", sentToBankInvoiceList.Result.Message), LogStatus.Error, "GetInvoiceMatchedWithCustomer");

                return new Result<List<DbsInvoice>>
                {
                    Data = null,
                    Success = false,
                    Message = string.Format("Bankaya gönderilmiş durumundaki faturalar çekilemedi. Hata: {0}", sentToBankInvoiceList.Result.Message)
                };
            }
            // Changes the caller's list in place and returns that same list. Each lookup scans the
            // whole customer list and needs Code and LogicalRef to match together.
            for (int i = 0; i < erpInvoiceList.Count; i++)
            {
                var customer = customerList.Result.Data.data.FirstOrDefault(cloudCustomer => cloudCustomer.Code == erpInvoiceList[i].CustomerCode && cloudCustomer.LogicalRef == erpInvoiceList[i].CustomerLogicalRef);
                //Fatura listesindeki müşteri cloudda bulunuyorsa clouddaki müşteri idsi ve adı dbsInvoices'e atılır. Bulunamıyorsa CustomerId,CustomerName değerleri doldurulmaz
                if (customer != null)
                {
                    erpInvoiceList[i].CustomerId = customer.Id;
                    erpInvoiceList[i].CustomerName = customer.Name;

                    // Daha önce bankaya gönderilmiş faturalar işaretlenir
                    var invoice = sentToBankInvoiceList.Result.Data.FirstOrDefault(sentInvoice => sentInvoice.InvoiceNo == erpInvoiceList[i].InvoiceNo && sentInvoice.PayNo == erpInvoiceList[i].PayNo);
                    // A sent invoice counts as the same only when InvoiceNo and PayNo both agree.
                    // A matched invoice with no sent twin keeps whatever SavableStatus it arrived
                    // with.
                    if (invoice != null)
                    {
                        erpInvoiceList[i].SavableStatus = DbsSavableStatus.PreviouslySentToBank;
                    }
                }
                // Erpden gelen müşteri bilgisi cloudda bulunmuyorsa eşleşmedi olarak işaretlenir
                else
                {
                    // Unmatched invoices are not checked against the sent list, and their
                    // CustomerId and CustomerName stay as they came.
                    erpInvoiceList[i].SavableStatus = DbsSavableStatus.CustomerNotMatched;
                }
            }
            return new Result<List<DbsInvoice>>
            {
                Data = erpInvoiceList,
                Success = true
            };
        }

        /// <summary>
        /// Müşteri bankalarının ödemeleri için anlık bakiyeleri getirilir.
        /// </summary>
        /// <returns></returns>
        public static async Task<Result<DbsLimitsFromDbResponseModel>> GetLastLimitsFromDb()
        {
            Logger.Default("GetLastLimitsFromDb");
            // Data and an empty LimitList are created up front, so every failure return carries a
            // non-null, empty limit list with Success false.
            Result<DbsLimitsFromDbResponseModel> resultModel = new Result<DbsLimitsFromDbResponseModel>();
            resultModel.Data = new DbsLimitsFromDbResponseModel();
            resultModel.Data.LimitList = new List<DbsCustomerLimitModel>();

            // The endpoint takes no filters; this empty anonymous object serializes to {}.
            var requestModel = new
            {

            };

            string requestBody = JsonConvert.SerializeObject(requestModel);
            // The Uri is built outside the try block. An unusable ConnectionApi therefore makes
            // new Uri throw, and the returned task faults instead of yielding a failed Result;
            // callers reading .Result then get an AggregateException.
            string postUrl = FintechEhoCloudService.ConnectionApi + "/dbs/GetLastLimitsFromDb";

            var httpRequestMessage = new HttpRequestMessage
            {
                Content = new StringContent(requestBody, System.Text.Encoding.UTF8, "application/json"),
                RequestUri = new Uri(postUrl),
                Method = HttpMethod.Post,
                Headers =
                {
                    { "Authorization", "Bearer " + FintechEhoCloudService.AccessToken },
                    { "IdmToken", FintechEhoCloudService.IdmToken}
                }
            };
            try
            {
                HttpResponseMessage response = await client.SendAsync(httpRequestMessage).ConfigureAwait(false);
                string limitListResponse = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    resultModel.Message = "IdmError";
                    resultModel.Success = false;
                }

                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    Logger.Write("Response: " + limitListResponse, LogStatus.Error, "GetLastLimitsFromDb");
                    resultModel.Message = limitListResponse;
                    resultModel.Success = false;
                    // Throwing sends a non-OK response into the catch below. The catch replaces
                    // Message with the full exception text, which includes the response body, and
                    // leaves Success false.
                    throw new Exception("GetLastLimitsFromDb servisinde hata: " + limitListResponse);
                }
                else
                {
                    Logger.Write("Limitler: " + limitListResponse, LogStatus.Error, "GetLastLimitsFromDb");
                    // A JSON null body makes Data null even though Success is set to true.
                    // GetInvoiceMatchedWithBank treats that case as a failure.
                    resultModel.Data = JsonConvert.DeserializeObject<DbsLimitsFromDbResponseModel>(limitListResponse);
                    resultModel.Success = true;
                    return resultModel;
                }
            }
            catch (Exception ex)
            {
                // Covers network errors, the status error thrown above, and bodies that cannot be
                // parsed into the model.
                Logger.Write(string.Format("Exception: {0}", ex), LogStatus.Error, "GetLastLimitsFromDb");
                resultModel.Success = false;
                resultModel.Message = ex.ToString();
            }
            return resultModel;
        }

        /// <summary>
        /// Manuel girilen faturalar çekilir
        /// </summary>
        /// <returns></returns>
        public static async Task<Result<List<DbsInvoice>>> GetManuelInvoiceList()
        {
            Result<List<DbsInvoice>> resultModel = new Result<List<DbsInvoice>>();
            resultModel.Data = new List<DbsInvoice>();

            var requestModel = new
            {
                InvoiceListType = new int[] { 0 },
                CustomerId = 0,
            };

            string requestBody = JsonConvert.SerializeObject(requestModel);
            string postUrl = FintechEhoCloudService.ConnectionApi + "/dbs/GetInvoiceList";

            #region Json Model
            //{
            //    "invoiceListType": [
            //      0
            //    ],
            //    "customerId": 0
            //}
            #endregion

            var httpRequestMessage = new HttpRequestMessage
            {
                Content = new StringContent(requestBody, System.Text.Encoding.UTF8, "application/json"),
                RequestUri = new Uri(postUrl),
                Method = HttpMethod.Post,
                Headers =
                {
                    { "Authorization", "Bearer " + FintechEhoCloudService.AccessToken },
                    { "IdmToken", FintechEhoCloudService.IdmToken}
                }
            };
            try
            {
                HttpResponseMessage response = await client.SendAsync(httpRequestMessage).ConfigureAwait(false);
                string strResponse = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    resultModel.Message = "IdmError";
                    resultModel.Success = false;

                }

                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    Logger.Write("Response: " + strResponse, LogStatus.Error, "GetManuelInvoiceList");
                    resultModel.Message = strResponse;
                    resultModel.Success = false;
                    throw new Exception("GetManuelInvoiceList servisinde hata: " + strResponse);
                }
                else
                {

                    // The list arrives inside a wrapper object, and only its InvoiceList is kept.
                    // A JSON null body makes resultData null, and the NullReferenceException that
                    // follows is caught below and reported as a failure.
                    DbsInvoicesInsertUpdateResponseModel resultData = JsonConvert.DeserializeObject<DbsInvoicesInsertUpdateResponseModel>(strResponse);

                    // InvoiceList may itself be null, in which case GetInvoiceMatchedWithBank
                    // skips the manual deduction.
                    resultModel.Data = resultData.InvoiceList;
                    resultModel.Success = true;
                    return resultModel;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Exception: {0}", ex), LogStatus.Error, "GetManuelInvoiceList");
                resultModel.Success = false;
                resultModel.Message = ex.ToString();
            }
            return resultModel;
        }

        /// <summary>
        /// Müşterilerin eşleşmiş bankalarını getirir.
        /// </summary>
        /// <returns></returns>
        public static async Task<Result<List<CustomerDbsBankResponseModel>>> GetAllCustomerDbsBankList()
        {
            Logger.Default("GetAllCustomerDbsBankList");
            Result<List<CustomerDbsBankResponseModel>> resultModel = new Result<List<CustomerDbsBankResponseModel>>();
            resultModel.Data = new List<CustomerDbsBankResponseModel>();

            string postUrl = FintechEhoCloudService.ConnectionApi + "/dbs/GetAllCustomerDbsBankList";

            // Sent as a GET with no body, unlike the other fetches, which post JSON.
            var httpRequestMessage = new HttpRequestMessage
            {
                RequestUri = new Uri(postUrl),
                Method = HttpMethod.Get,
                Headers =
                {
                    { "Authorization", "Bearer " + FintechEhoCloudService.AccessToken },
                    { "IdmToken", FintechEhoCloudService.IdmToken}
                }
            };
            try
            {
                HttpResponseMessage response = await client.SendAsync(httpRequestMessage).ConfigureAwait(false);
                string strResponse = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    resultModel.Message = "IdmError";
                    resultModel.Success = false;
                }

                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    Logger.Write("Response: " + strResponse, LogStatus.Error, "GetAllCustomerDbsBankList");
                    resultModel.Message = strResponse;
                    resultModel.Success = false;
                    throw new Exception("GetAllCustomerDbsBankList servisinde hata: " + strResponse);
                }
                else
                {
                    Logger.Write("Müşteri Bankaları: " + strResponse, LogStatus.Error, "GetAllCustomerDbsBankList");
                    // The response is a bare JSON array, not a wrapper object like the invoice
                    // endpoints return.
                    resultModel.Data = JsonConvert.DeserializeObject<List<CustomerDbsBankResponseModel>>(strResponse);
                    resultModel.Success = true;
                    return resultModel;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Exception: {0}", ex), LogStatus.Error, "GetAllCustomerDbsBankList");
                resultModel.Success = false;
                resultModel.Message = ex.ToString();
            }

            return resultModel;
        }

        /// <summary>
        /// Müşteri bilgileri getirilir
        /// </summary>
        /// <returns></returns>
        public static async Task<Result<CustomerListResponseModel>> GetCustomerList()
        {
            Result<CustomerListResponseModel> resultModel = new Result<CustomerListResponseModel>();
            resultModel.Data = new CustomerListResponseModel();
            var requestModel = new
            {
                Skip = 1,
                Take = 1
            };

            string requestBody = JsonConvert.SerializeObject(requestModel);
            string postUrl = FintechEhoCloudService.ConnectionApi + "/dbs/GetCustomerList";

            #region Json Model
            //{
            //  "skip": 1,
            //  "take": 1
            //}
            #endregion

            var httpRequestMessage = new HttpRequestMessage
            {
                Content = new StringContent(requestBody, System.Text.Encoding.UTF8, "application/json"),
                RequestUri = new Uri(postUrl),
                Method = HttpMethod.Post,
                Headers =
                {
                    { "Authorization", "Bearer " + FintechEhoCloudService.AccessToken },
                    { "IdmToken", FintechEhoCloudService.IdmToken}
                }
            };
            try
            {
                HttpResponseMessage response = await client.SendAsync(httpRequestMessage).ConfigureAwait(false);
                string strResponse = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    resultModel.Message = "IdmError";
                    resultModel.Success = false;
                }

                // Unlike the other fetches, a non-OK status here does not throw. Message keeps the
                // raw response body, which callers put into their error text.
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    Logger.Write("Response: " + strResponse, LogStatus.Error, "GetCustomerList");
                    resultModel.Message = strResponse;
                    resultModel.Success = false;
                }
                else
                {
                    // A successful response may still deserialize with a null data list, which is
                    // why callers also check Data.data.
                    resultModel.Data = JsonConvert.DeserializeObject<CustomerListResponseModel>(strResponse);
                    resultModel.Success = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Exception: {0}", ex), LogStatus.Error, "GetCustomerList");
                resultModel.Success = false;
                resultModel.Message = ex.ToString();
            }
            // Every path ends at this one return, whether the call succeeded, got a non-OK status
            // or threw.
            return resultModel;
        }

        /// <summary>
        /// Mükerrerlik kontrolü için 2, 5 ve 6 durumundaki faturaları liste halinde verir.
        /// </summary>
        /// <returns></returns>
        public static async Task<Result<List<DbsInvoice>>> GetInvoicesSentToBank()
        {
            Result<List<DbsInvoice>> resultModel = new Result<List<DbsInvoice>>();
            resultModel.Data = new List<DbsInvoice>();
            // Requests invoices in states 2, 5 and 6. GetInvoiceMatchedWithCustomer compares ERP
            // invoices against this list to flag the ones already sent.
            var requestModel = new
            {
                InvoiceStates = new int[] { 2, 5, 6 },
            };

            string requestBody = JsonConvert.SerializeObject(requestModel);
            string postUrl = FintechEhoCloudService.ConnectionApi + "/dbs/GetInvoiceListRawData";

            #region Json Model
            //{
            //  "invoiceStates": [
            //    2, 5, 6
            //  ]
            //}
            #endregion

            var httpRequestMessage = new HttpRequestMessage
            {
                Content = new StringContent(requestBody, System.Text.Encoding.UTF8, "application/json"),
                RequestUri = new Uri(postUrl),
                Method = HttpMethod.Post,
                Headers =
                {
                    { "Authorization", "Bearer " + FintechEhoCloudService.AccessToken },
                    { "IdmToken", FintechEhoCloudService.IdmToken}
                }
            };
            // Nothing in this method logs. Failure details exist only in Message, and
            // GetInvoiceMatchedWithCustomer writes that to its own log entry.
            try
            {
                HttpResponseMessage response = await client.SendAsync(httpRequestMessage).ConfigureAwait(false);
                string strResponse = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    resultModel.Message = "IdmError";
                    resultModel.Success = false;

                }

                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    resultModel.Message = strResponse;
                    resultModel.Success = false;
                    throw new Exception("GetInvoicesSentToBank servisinde hata: " + strResponse);
                }
                else
                {

                    // Uses the same wrapper model as GetManuelInvoiceList. A JSON null body fails
                    // the same way, through a caught NullReferenceException.
                    DbsInvoicesInsertUpdateResponseModel resultData = JsonConvert.DeserializeObject<DbsInvoicesInsertUpdateResponseModel>(strResponse);

                    resultModel.Data = resultData.InvoiceList;
                    resultModel.Success = true;
                    return resultModel;
                }
            }
            catch (Exception ex)
            {
                resultModel.Success = false;
                resultModel.Message = ex.ToString();
            }
            return resultModel;
        }
    }
}
