/*
 * Checks ERP database records for transfers and account cards, and turns slip settings imported
 * from an Excel sheet into rule definition requests. Each query method opens its own SqlConnection
 * from AppSettings.DbInfo.Connection and runs one parameterized query. It reduces the rows to a
 * count, a yes/no flag or a small JSON string. GetRuleDefinitionsCheckFromExcelSheetDorlevel walks
 * the slip settings beside a parallel list of required-field messages and applies
 * GetDataFieldValueDorlevel to each row it accepts. It gives one success entry per clean row and
 * one error entry per data-field error. GetDekontSeriNoFromLookUp opens a series-number lookup
 * through AppHelper and returns the selected value from its JSON reply.
 */
using welriDor.Common;
using welriDor.Common.Models;
using welriDor.Common.Models.Enums;
using welriDor.Common.Utility;
using fenmeLia.VeldaTia;
using fenmeLia.VeldaTia.Models;
using fenmeLia.Models;
using fenmeLia.Settings;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace fenmeLia.Process
{
    public partial class ProcessHelper
    {
        /// <summary>
        /// Counts how many transfers already have a voucher number in any of three ERP sources:
        /// bank transactions matched on YEDEK15, accounting vouchers matched on GUID, or check/note
        /// slips matched through the voucher number map. Every item gets its own new connection.
        /// For example, if the first of two transfers is found in TBLMUHFIS and the second matches
        /// nothing, the result is 1.
        /// </summary>
        public static int GetTransferReportFicheStatus(List<TransferReportModel> reportModels)
        {
            // Logs at Info on entry, then calls Log.Default with the method name before any query
            // runs.
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetTransferReportFicheStatus");
            Log.Default("GetTransferReportFicheStatus");
            int count = 0;
            // The try wraps the whole loop, so an exception on any item stops the remaining items.
            // The count reached so far is then returned instead of an error. A null list is caught
            // the same way and gives 0.
            try
            {
                foreach (TransferReportModel item in reportModels)
                {
                    string queryString = string.Empty;
                    // UNION removes duplicate FISNO values across the three sources. Each source
                    // returns at most one row because of TOP 1. A transfer adds one to the count
                    // however many voucher numbers match it.
                    queryString = @" SELECT TOP 1 BELGENO AS FISNO FROM TBLBNKHESTRA WITH(NOLOCK) WHERE YEDEK15=@uniqueId
                                    UNION
                                    SELECT TOP 1 FISNO FROM TBLMUHFIS WITH(NOLOCK) WHERE GUID=@uniqueId
                                    UNION
                                    SELECT TOP 1 ceksen.FISNO FROM TBLCEKSENDEK AS ceksen WITH(NOLOCK) 
                                    INNER JOIN WELRIDOR_VOUCHERNUMBERMAP AS numMap WITH(NOLOCK) ON ceksen.FISNO = numMap.ErpUniqueId
                                    WHERE numMap.BankMWUniqueId=@uniqueId";
                    using (SqlConnection conn = new SqlConnection(AppSettings.DbInfo.Connection))
                    {
                        // A freshly created connection is closed, so this check always leads to
                        // Open.
                        if (conn.State != System.Data.ConnectionState.Open) conn.Open();

                        using (SqlCommand command = new SqlCommand(queryString, conn))
                        {
                            // The same item.id value feeds all three UNION branches through the
                            // single @uniqueId parameter.
                            command.Parameters.AddWithValue("uniqueId", item.id);
                            using (SqlDataReader reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    // DBNull turns into an empty string through ToString, so a
                                    // null FISNO does not count and reading moves on to the next
                                    // row. The break stops at the first non-empty number.
                                    if (!string.IsNullOrEmpty(reader["FISNO"].ToString()))

                                    {
                                        count++;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Only the exception message is logged here, not the stack trace.
                Log.Write($"Exception: {e.Message}", LogStatus.Error, "GetTransferReportFicheStatus");
            }

            return count;
        }

        /// <summary>
        /// Reads the account-keeping type of one customer card and reports true only when it is
        /// "K". There is no try/catch, so connection or query failures reach the caller.
        /// </summary>
        public static bool IsSpecialAccount(string erpCustomerCode)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "IsSpecialAccount");
            string queryString = @"SELECT HESAPTUTMASEKLI FROM TBLCASABIT (NOLOCK) WHERE CARI_KOD=@erpCustomerCode";
            string hesaptutmasekli = string.Empty;
            using (SqlConnection conn = new SqlConnection(AppSettings.DbInfo.Connection))
            {
                if (conn.State != System.Data.ConnectionState.Open) conn.Open();

                using (SqlCommand command = new SqlCommand(queryString, conn))
                {
                    command.Parameters.AddWithValue("erpCustomerCode", erpCustomerCode);
                    SqlDataReader reader = command.ExecuteReader();
                    // Each row overwrites the value, so with several rows the last one decides.
                    // With no rows the value stays empty and the result is false.
                    while (reader.Read())
                    {
                        hesaptutmasekli = reader["HESAPTUTMASEKLI"].ToString();
                    }
                }
            }
            // For example, "K" gives true, while "k", any other code or a missing customer gives
            // false.
            return !string.IsNullOrEmpty(hesaptutmasekli) && hesaptutmasekli == "K" ? true : false;
        }

        /// <summary>
        /// Builds a lookup over the DEKSERI view with two text columns, series code and
        /// description. It shows the lookup and returns the value the reply JSON carries in
        /// result_Data.
        /// </summary>
        public static string GetDekontSeriNoFromLookUp()
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetDekontSeriNoFromLookUp");
            DorlevelNetLookUp dorlevelNetLookUp = new DorlevelNetLookUp();
            dorlevelNetLookUp.LookUpCation = "Seri No Rehber";
            dorlevelNetLookUp.ReturnIndex = 1;
            dorlevelNetLookUp.ViewName = "DEKSERI";
            dorlevelNetLookUp.LookUpFields.Add(new DorlevelLookUpFields()
            {
                FieldCaption = "Seri Kodu",
                FieldName = "SERI_NO",
                FieldType = 1
            });
            dorlevelNetLookUp.LookUpFields.Add(new DorlevelLookUpFields()
            {
                FieldCaption = "Aciklama",
                FieldName = "ACIKLAMA",
                FieldType = 1
            });
            // The reply is expected to be a JSON object string. JObject.Parse throws on anything
            // else, and nothing here catches it.
            string lookUpResponse = AppHelper.Instance().OpenLookUp(dorlevelNetLookUp);

            dynamic jsonObjectResponse = JObject.Parse(lookUpResponse);
            return jsonObjectResponse.result_Data;
        }

        /// <summary>
        /// Reads CRAPKOD from the parameter table for either the general row (SUBE_KODU = -1) or
        /// the current branch, and returns true only when the value is "E". An empty table or any
        /// other value gives false.
        /// </summary>
        public static bool IsShowCurrentReportCode()
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "IsShowCurrentReportCode");
            string queryString = @"SELECT TOP 1 CRAPKOD FROM TBLPARAM (NOLOCK) WHERE SUBE_KODU=-1 OR SUBE_KODU=@branch";
            string result = string.Empty;
            using (SqlConnection conn = new SqlConnection(AppSettings.DbInfo.Connection))
            {
                if (conn.State != System.Data.ConnectionState.Open) conn.Open();

                using (SqlCommand command = new SqlCommand(queryString, conn))
                {
                    // The branch comes from AppSettings.FirmInfo.Branch, so the result depends on
                    // which firm settings are loaded.
                    command.Parameters.AddWithValue("branch", AppSettings.FirmInfo.Branch);
                    SqlDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        result = reader["CRAPKOD"].ToString();
                    }
                }
            }
            return !string.IsNullOrEmpty(result) && result == "E" ? true : false;
        }

        /// <summary>
        /// Returns a JSON object with IbanNo, Code and CurrencyType for the bank account whose
        /// NETHESKODU matches. It returns an empty string when no row matches or when anything
        /// throws.
        /// </summary>
        public static string GetErpBankCardInfo(string netHesCode)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetErpBankCardInfo");
            string queryString = @"SELECT TOP 1 NETBANKAKODU, DOVIZTIPI, IBANNO FROM TBLBNKHESSABIT WHERE NETHESKODU = @code ";
            string result = string.Empty;
            try
            {
                using (SqlConnection conn = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (conn.State != System.Data.ConnectionState.Open) conn.Open();

                    using (SqlCommand command = new SqlCommand(queryString, conn))
                    {
                        command.Parameters.AddWithValue("code", netHesCode);
                        SqlDataReader reader = command.ExecuteReader();
                        // TOP 1 limits this loop to a single row, so result is set at most once.
                        while (reader.Read())
                        {
                            // A NULL DOVIZTIPI is read as "0". The numeric code is then looked up
                            // in Constant.DorlevelCurrencyTypes, and the JSON carries the mapped
                            // value, not the raw number. If the code has no entry, First throws,
                            // and the catch below turns that into an empty result.
                            var hesapBilgileri = new
                            {
                                IbanNo = reader["IBANNO"].ToString(),
                                Code = reader["NETBANKAKODU"].ToString(),
                                CurrencyType = Constant.DorlevelCurrencyTypes.First(c => c.Key == Convert.ToInt16(reader["DOVIZTIPI"].Equals(DBNull.Value) ? "0" : reader["DOVIZTIPI"].ToString())).Value
                            };
                            result = JsonConvert.SerializeObject(hesapBilgileri);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Message and stack trace are both logged, and the method still returns normally
                // with whatever result holds.
                Log.Write($"Exception: {e.Message} - {e.StackTrace}", LogStatus.Error, "GetErpBankCardInfo");
            }

            return result;
        }

        /// <summary>
        /// Returns a JSON object with IbanNo and Name for a customer card. Because of the inner
        /// join, a customer with no row in TBLCABNKSABIT gives an empty string, just as an unknown
        /// code or an exception does.
        /// </summary>
        public static string GetErpCustomerCardInfo(string erpCustomerCode)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetErpCustomerCardInfo");
            string queryString = @"SELECT CARI_KOD, CARI_ISIM, bankaSabit.IBANNO AS IBANNO FROM TBLCASABIT sabit WITH(NOLOCK) INNER JOIN TBLCABNKSABIT bankaSabit WITH(NOLOCK) ON sabit.CARI_KOD = bankaSabit.CARIKODU WHERE sabit.CARI_KOD=@code";
            string result = string.Empty;
            try
            {
                using (SqlConnection conn = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (conn.State != System.Data.ConnectionState.Open) conn.Open();

                    using (SqlCommand command = new SqlCommand(queryString, conn))
                    {
                        command.Parameters.AddWithValue("code", erpCustomerCode);
                        SqlDataReader reader = command.ExecuteReader();
                        // A customer with several bank rows produces several rows here. Each one
                        // overwrites result, so the IBAN of the last row read is returned.
                        while (reader.Read())
                        {
                            var musteriBilgileri = new
                            {
                                IbanNo = reader["IBANNO"].ToString(),
                                Name = reader["CARI_ISIM"].ToString()
                            };
                            result = JsonConvert.SerializeObject(musteriBilgileri);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Write($"Exception: {e.Message} - {e.StackTrace}", LogStatus.Error, "GetErpCustomerCardInfo");
            }

            return result;
        }

        /// <summary>
        /// Indexes requiredFieldMessages with the same i as slipSettings, so it needs at least as
        /// many entries. Otherwise the indexer throws, and nothing here catches it. Rows with a
        /// blocking message, and rows with required-field messages but no data-field errors, add
        /// nothing to the result. The result is therefore not aligned one-to-one with the input.
        /// </summary>
        public static List<RuleDefinitionsResponseDorlevel> GetRuleDefinitionsCheckFromExcelSheetDorlevel(List<ExcelColumnHeader> columnHeaders, List<SlipSettings> slipSettings, string idmToken, string tenantId, List<string[]> requiredFieldMessages)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetRuleDefinitionsCheckFromExcelSheetDorlevel");
            // The full slip settings list is serialized into the log at Warning level on every
            // call.
            Log.Write(JsonConvert.SerializeObject(slipSettings), LogStatus.Warning, "GetRuleDefinitionsCheckFromExcelSheetDorlevel");
            List<RuleDefinitionsResponseDorlevel> ruleResponse = new List<RuleDefinitionsResponseDorlevel>();
            // Replaced on each accepted row before it is read, so no value carries over from one
            // row to the next.
            ExcelResponseServerInfo excelResponseInfo = new ExcelResponseServerInfo();
            if (slipSettings != null && slipSettings.Count > 0)
            {
                for (int i = 0; i < slipSettings.Count; i++)
                {
                    var item = slipSettings[i];
                    var requiredMessage = requiredFieldMessages[i];
                    bool isInsert = true;
                    // Any one message containing one of these three fragments skips the row
                    // entirely: invalid voucher type, invalid bank, or bank integration not
                    // active. An empty message array leaves isInsert true.
                    foreach (string message in requiredMessage)
                    {
                        if (message.Contains("Fiş Türü bilgisi geçersizdir") || message.Contains("Banka bilgisi geçersizdir") || message.Contains("Bankanın banka entegrasyonu aktif değildir"))
                        {
                            isInsert = false;
                            break;
                        }
                        isInsert = true;
                    }
                    if (isInsert)
                    {
                        // Datafield kurallarının uygulanması..
                        excelResponseInfo = GetDataFieldValueDorlevel(columnHeaders, item, i);
                        // A row counts as clean only when GetDataFieldValueDorlevel reports no
                        // errors and the row had no required-field messages at all. Both
                        // conditions must hold, and the field values come from the returned
                        // SlipSettings.
                        if (excelResponseInfo.ErrorMessages.Count == 0 && requiredMessage.Length == 0)
                        {
                            // Each clean row gets its own list holding one request. Inside the
                            // initializer, RowKey falls back to i + 2 when the slip has none, so
                            // the first slip (i = 0) gets 2. IdmToken and TenantId are copied
                            // unchanged onto every request.
                            List<RuleDefinitionsRequestDorlevel> ruleDefinitions = new List<RuleDefinitionsRequestDorlevel>();
                            // Each field is kept only for the voucher types listed beside it and
                            // is blanked or set to false for the rest. For example, CreditCard keeps
                            // CreditCardNo and SafeDeposit keeps SafeDepositCard. Changing which types
                            // use a field means changing its condition here.
                            RuleDefinitionsRequestDorlevel ruleRequest = new RuleDefinitionsRequestDorlevel()
                            {
                                Id = item.Id,
                                BankCode = item.BankCode,
                                BankAccountCode = item.BankAccountCode,
                                BankProcessTypeCode = item.BankProcessTypeCode,
                                BankDescription = item.BankDescription,
                                ErpCustomerCode = item.TransactionVoucherType == (int)TransactionVoucherType.HavaleEft || item.TransactionVoucherType == (int)TransactionVoucherType.Other || item.TransactionVoucherType == (int)TransactionVoucherType.CreditCard ? excelResponseInfo.SlipSettings.ErpCustomerCode : "",
                                ErpBankCode = item.TransactionVoucherType == (int)TransactionVoucherType.HavaleEft || item.TransactionVoucherType == (int)TransactionVoucherType.Transfer || item.TransactionVoucherType == (int)TransactionVoucherType.Other || item.TransactionVoucherType == (int)TransactionVoucherType.CreditCard ? excelResponseInfo.SlipSettings.ErpBankCode : "",
                                TransactionVoucherType = item.TransactionVoucherType,
                                ReceiptSerialNo = item.TransactionVoucherType == (int)TransactionVoucherType.Other || item.TransactionVoucherType == (int)TransactionVoucherType.Check || item.TransactionVoucherType == (int)TransactionVoucherType.Bill || item.TransactionVoucherType == (int)TransactionVoucherType.CreditCard ? excelResponseInfo.SlipSettings.ReceiptSerialNo : "",
                                CreditCardNo = item.TransactionVoucherType == (int)TransactionVoucherType.CreditCard ? excelResponseInfo.SlipSettings.CreditCardNo : "",
                                SafeDepositCard = item.TransactionVoucherType == (int)TransactionVoucherType.SafeDeposit ? excelResponseInfo.SlipSettings.SafeDepositCard : "",
                                AccountingReferenceCode = item.TransactionVoucherType == (int)TransactionVoucherType.HavaleEft || item.TransactionVoucherType == (int)TransactionVoucherType.Transfer || item.TransactionVoucherType == (int)TransactionVoucherType.Other || item.TransactionVoucherType == (int)TransactionVoucherType.CreditCard || item.TransactionVoucherType == (int)TransactionVoucherType.SafeDeposit || item.TransactionVoucherType == (int)TransactionVoucherType.PerDiem ? excelResponseInfo.SlipSettings.AccountingReferenceCode : "",
                                AccountingCode = item.TransactionVoucherType == (int)TransactionVoucherType.Other || item.TransactionVoucherType == (int)TransactionVoucherType.CreditCard || item.TransactionVoucherType == (int)TransactionVoucherType.PerDiem ? excelResponseInfo.SlipSettings.AccountingCode : "",
                                PlasiyerCode = item.TransactionVoucherType == (int)TransactionVoucherType.HavaleEft || item.TransactionVoucherType == (int)TransactionVoucherType.Transfer || item.TransactionVoucherType == (int)TransactionVoucherType.Other || item.TransactionVoucherType == (int)TransactionVoucherType.CreditCard || item.TransactionVoucherType == (int)TransactionVoucherType.SafeDeposit ? excelResponseInfo.SlipSettings.PlasiyerCode : "",
                                ProjectCode = item.TransactionVoucherType == (int)TransactionVoucherType.HavaleEft || item.TransactionVoucherType == (int)TransactionVoucherType.Transfer || item.TransactionVoucherType == (int)TransactionVoucherType.Other || item.TransactionVoucherType == (int)TransactionVoucherType.CreditCard || item.TransactionVoucherType == (int)TransactionVoucherType.SafeDeposit || item.TransactionVoucherType == (int)TransactionVoucherType.PerDiem ? excelResponseInfo.SlipSettings.ProjectCode : "",
                                Description = item.Description,
                                IsPlasiyerCodeFromCurrentAccount = item.TransactionVoucherType == (int)TransactionVoucherType.HavaleEft || item.TransactionVoucherType == (int)TransactionVoucherType.Other || item.TransactionVoucherType == (int)TransactionVoucherType.CreditCard ? item.IsPlasiyerCodeFromCurrentAccount : false,
                                IsPassDescriptionFromBank = item.IsPassDescriptionFromBank,
                                IsCheckBillControlEnable = item.TransactionVoucherType == (int)TransactionVoucherType.Check || item.TransactionVoucherType == (int)TransactionVoucherType.Bill ? item.IsCheckBillControlEnable : false,
                                IsFromExcel = item.IsFromExcel,
                                DetailOrGeneral = item.DetailOrGeneral,
                                RowKey = item.RowKey ?? i + 2,
                                CustomerOrBankDescription = item.TransactionVoucherType == (int)TransactionVoucherType.HavaleEft || item.TransactionVoucherType == (int)TransactionVoucherType.Transfer || item.TransactionVoucherType == (int)TransactionVoucherType.SafeDeposit ? item.CustomerOrBankDescription : "",
                                PerDiemDescription = item.TransactionVoucherType == (int)TransactionVoucherType.HavaleEft || item.TransactionVoucherType == (int)TransactionVoucherType.Transfer || item.TransactionVoucherType == (int)TransactionVoucherType.SafeDeposit ? item.PerDiemDescription : "",
                                CurrencyType = item.CurrencyType,
                                DebitOrCredit = item.DebitOrCredit,
                                CariReportCodeOne = item.TransactionVoucherType == (int)TransactionVoucherType.Other || item.TransactionVoucherType == (int)TransactionVoucherType.CreditCard ? item.CariReportCodeOne : "",
                                CariReportCodeTwo = item.TransactionVoucherType == (int)TransactionVoucherType.HavaleEft || item.TransactionVoucherType == (int)TransactionVoucherType.Other || item.TransactionVoucherType == (int)TransactionVoucherType.CreditCard ? item.CariReportCodeTwo : "",
                                IdmToken = idmToken,
                                TenantId = tenantId,
                                ReceiverTckn = item.ReceiverTckn,
                                ReceiverIban = item.ReceiverIban,
                            };
                            // The single request goes into a new list, and that list becomes the
                            // RuleDefinitions of this row's own response.
                            ruleDefinitions.Add(ruleRequest);
                            // Success entries carry an empty ErrorMessage and the marker
                            // "Basarili".
                            ruleResponse.Add(new RuleDefinitionsResponseDorlevel { RuleDefinitions = ruleDefinitions, ErrorMessage = "", SuccessMessage = "Basarili" });
                        }
                        else // datafield değerlerinden hata geldi
                        {
                            // When the row failed only because of required-field messages, this
                            // check is false and the row leaves no entry.
                            if (excelResponseInfo.ErrorMessages.Count > 0)
                            {
                                foreach (string errorMessage in excelResponseInfo.ErrorMessages)
                                {
                                    // Each data-field error becomes its own entry with null
                                    // RuleDefinitions and the marker "Hatali". A row with three
                                    // errors therefore adds three entries.
                                    ruleResponse.Add(new RuleDefinitionsResponseDorlevel { RuleDefinitions = null, ErrorMessage = errorMessage, SuccessMessage = "Hatali" });
                                }
                            }
                        }
                    }
                }
            }
            // A null or empty slipSettings list skips the loop and returns an empty list.
            return ruleResponse;
        }
    }
}
