/*
 * Checks the lookup codes typed on one spreadsheet row against ERP tables, and offers further
 * database reads for payments: IBAN lists, exchange rates, a cash-record time and payable fiches.
 * GetDataFieldValueDorlevel decides from the voucher type which codes apply and resolves each one
 * through GetDbSpecificCharacterValue. It copies the matched display value into a fresh
 * SlipSettings and turns misses or disallowed codes into row and column messages via
 * GetExcelColumnsRowDorlevel. Each database method opens its own connection from
 * AppSettings.DbInfo.Connection. GetCurrencyValue picks its rate source from
 * FirmSettings.CurrencySettings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using welriDor.Common;
using welriDor.Common.Models;
using welriDor.Common.Models.Enums;
using welriDor.Common.Utility;
using Constant = welriDor.Common.Utility.Constant;
using welriDor.Common.Services;
using fenmeLia.Settings;

namespace fenmeLia.Process
{
    public partial class ProcessHelper
    {
        /// <summary>
        /// Builds the response for one data row. The returned SlipSettings holds, per code, the
        /// display value of the first match or an empty string, and ErrorMessages lists the
        /// problems found. Each code goes through two phases in order. First a lookup stores the
        /// matched code, an empty string for no match, or the "Invalid VoucherType" sentinel when
        /// the voucher type does not use that code. Then a check phase reads those locals. An
        /// exception ends processing, so codes after the failing one are not checked.
        /// </summary>
        public static ExcelResponseServerInfo GetDataFieldValueDorlevel(List<ExcelColumnHeader> columnHeaders, SlipSettings slipSettings, int row)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetDataFieldValueDorlevel");
            Log.Default("GetDataFieldValueDorlevel");
            // Starting from a new SlipSettings leaves the caller's slipSettings untouched; the
            // result carries only the values this method writes.
            ExcelResponseServerInfo excelResponse = new ExcelResponseServerInfo();
            excelResponse.ErrorMessages = new List<string>();
            excelResponse.SlipSettings = new SlipSettings();

            // These locals hold the stored form (RealValue) of each match and are not returned.
            // The check phase reads them: empty means not found, and a value starting with
            // "Invalid" means the voucher type does not use that field.
            string erpCustomerCode = string.Empty;
            string erpBankCode = string.Empty;
            string receiptSerialNo = string.Empty;
            string creditCardNo = string.Empty;
            string safeDepositCard = string.Empty;
            string accountingReferenceCode = string.Empty;
            string accountingCode = string.Empty;
            string plasiyerCode = string.Empty;
            string projectCode = string.Empty;

            try
            {
                // This connection is opened but never used for a query; every lookup opens its own
                // connection inside GetDbSpecificCharacterValue.
                using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (connection.State != ConnectionState.Open) connection.Open();

                    // Customer code applies to HavaleEft, Other and CreditCard; any other type
                    // gets the sentinel. The search text goes through ToLower, ToEng and ToLower
                    // so it lines up with the CODE column normalized the same way in
                    // GetDbSpecificCharacterValue. A null ErpCustomerCode throws at ToLower and
                    // lands in the catch. The extra condition drops rows whose ISLETME_KODU is -3.
                    if (slipSettings.TransactionVoucherType == (int)TransactionVoucherType.HavaleEft || slipSettings.TransactionVoucherType == (int)TransactionVoucherType.Other || slipSettings.TransactionVoucherType == (int)TransactionVoucherType.CreditCard)  //caribeii parametresi
                    {
                        var erpCustomerCodes = GetDbSpecificCharacterValue("CARI_KOD", "TBLCASABIT", slipSettings.ErpCustomerCode.ToLower().ToEng().ToLower(), "ISLETME_KODU NOT IN (-3)");

                        if (erpCustomerCodes.Count > 0)
                        {
                            // If several rows normalize to the same text, only the first one read
                            // is used. RealValue is the raw column and goes to the local; SetValue
                            // is the dbo.TRK form written to the response.
                            erpCustomerCode = erpCustomerCodes.FirstOrDefault().RealValue;
                            excelResponse.SlipSettings.ErpCustomerCode = erpCustomerCodes.FirstOrDefault().SetValue;
                        }
                        else
                        {
                            erpCustomerCode = "";
                            excelResponse.SlipSettings.ErpCustomerCode = "";
                        }
                    }
                    else
                    {
                        // The sentinel only matters if the row supplied a customer code: the check
                        // phase then reports an invalid parameter, while an empty input produces
                        // no message at all.
                        erpCustomerCode = "Invalid VoucherType";
                        excelResponse.SlipSettings.ErpCustomerCode = "";
                    }

                    // Bank account code applies to HavaleEft, Transfer, Other and CreditCard. No
                    // WHERE condition is passed, so every TBLBNKHESSABIT row is read and compared.
                    if (slipSettings.TransactionVoucherType == (int)TransactionVoucherType.HavaleEft || slipSettings.TransactionVoucherType == (int)TransactionVoucherType.Transfer || slipSettings.TransactionVoucherType == (int)TransactionVoucherType.Other || slipSettings.TransactionVoucherType == (int)TransactionVoucherType.CreditCard)  //bankacode parametresi
                    {
                        var erpBankCodes = GetDbSpecificCharacterValue("NETHESKODU", "TBLBNKHESSABIT", slipSettings.ErpBankCode.ToLower().ToEng().ToLower(), "");

                        if (erpBankCodes.Count > 0)
                        {
                            erpBankCode = erpBankCodes.FirstOrDefault().RealValue;
                            excelResponse.SlipSettings.ErpBankCode = erpBankCodes.FirstOrDefault().SetValue;
                        }
                        else
                        {
                            erpBankCode = "";
                            excelResponse.SlipSettings.ErpBankCode = "";
                        }
                    }
                    else
                    {
                        erpBankCode = "Invalid VoucherType";
                        excelResponse.SlipSettings.ErpBankCode = "";
                    }

                    // Receipt serial number applies to Other, Check, Bill and CreditCard. The
                    // check phase makes it mandatory for exactly the same set.
                    if (slipSettings.TransactionVoucherType == (int)TransactionVoucherType.Other || slipSettings.TransactionVoucherType == (int)TransactionVoucherType.Check || slipSettings.TransactionVoucherType == (int)TransactionVoucherType.Bill || slipSettings.TransactionVoucherType == (int)TransactionVoucherType.CreditCard)  //serinoso parametresi
                    {
                        var dekontSerialNumbers = GetDbSpecificCharacterValue("SERI_NO", "TBLDEKSERI", slipSettings.ReceiptSerialNo.ToLower().ToEng().ToLower(), "");

                        if (dekontSerialNumbers.Count > 0)
                        {
                            receiptSerialNo = dekontSerialNumbers.FirstOrDefault().RealValue;
                            excelResponse.SlipSettings.ReceiptSerialNo = dekontSerialNumbers.FirstOrDefault().SetValue;
                        }
                        else
                        {
                            receiptSerialNo = "";
                            excelResponse.SlipSettings.ReceiptSerialNo = "";
                        }
                    }
                    else
                    {
                        receiptSerialNo = "Invalid VoucherType";
                        excelResponse.SlipSettings.ReceiptSerialNo = "";
                    }

                    // The credit card code is looked up only for CreditCard vouchers; every other
                    // type stores the sentinel.
                    if (slipSettings.TransactionVoucherType == (int)TransactionVoucherType.CreditCard)       //creditcardparametresi
                    {
                        var creditCards = GetDbSpecificCharacterValue("KRTKODU", "TBLKRTMAS", slipSettings.CreditCardNo.ToLower().ToEng().ToLower(), "");

                        if (creditCards.Count > 0)
                        {
                            creditCardNo = creditCards.FirstOrDefault().RealValue;
                            excelResponse.SlipSettings.CreditCardNo = creditCards.FirstOrDefault().SetValue;
                        }
                        else
                        {
                            creditCardNo = "";
                            excelResponse.SlipSettings.CreditCardNo = "";
                        }
                    }
                    else
                    {
                        creditCardNo = "Invalid VoucherType";
                        excelResponse.SlipSettings.CreditCardNo = "";
                    }

                    // Only SafeDeposit vouchers resolve SafeDepositCard. For that type the
                    // customer, bank, serial number and credit card codes all hold the sentinel.
                    if (slipSettings.TransactionVoucherType == (int)TransactionVoucherType.SafeDeposit) //kasakard parametresi
                    {
                        var safeDeposits = GetDbSpecificCharacterValue("KSMAS_KOD", "TBLKASAMAS", slipSettings.SafeDepositCard.ToLower().ToEng().ToLower(), "");

                        if (safeDeposits.Count > 0)
                        {
                            safeDepositCard = safeDeposits.FirstOrDefault().RealValue;
                            excelResponse.SlipSettings.SafeDepositCard = safeDeposits.FirstOrDefault().SetValue;
                        }
                        else
                        {
                            safeDepositCard = "";
                            excelResponse.SlipSettings.SafeDepositCard = "";
                        }
                    }
                    else
                    {
                        safeDepositCard = "Invalid VoucherType";
                        excelResponse.SlipSettings.SafeDepositCard = "";
                    }
                    
                    // Among the voucher types named in this method, only Check and Bill get the
                    // sentinel for the accounting reference code.
                    if (slipSettings.TransactionVoucherType == (int)TransactionVoucherType.HavaleEft || slipSettings.TransactionVoucherType == (int)TransactionVoucherType.Transfer || slipSettings.TransactionVoucherType == (int)TransactionVoucherType.Other || slipSettings.TransactionVoucherType == (int)TransactionVoucherType.CreditCard || slipSettings.TransactionVoucherType == (int)TransactionVoucherType.SafeDeposit || slipSettings.TransactionVoucherType == (int)TransactionVoucherType.PerDiem)  //accountingrefcode referanskodu parametresi
                    {
                        var accountingReferenceCodes = GetDbSpecificCharacterValue("GRUP_KOD", "TBLMUHAREF", slipSettings.AccountingReferenceCode.ToLower().ToEng().ToLower(), "");

                        if (accountingReferenceCodes.Count > 0)
                        {
                            accountingReferenceCode = accountingReferenceCodes.FirstOrDefault().RealValue;
                            excelResponse.SlipSettings.AccountingReferenceCode = accountingReferenceCodes.FirstOrDefault().SetValue;
                        }
                        else
                        {
                            accountingReferenceCode = "";
                            excelResponse.SlipSettings.AccountingReferenceCode = "";
                        }
                    }
                    else
                    {
                        accountingReferenceCode = "Invalid VoucherType";
                        excelResponse.SlipSettings.AccountingReferenceCode = "";
                    }

                    if (slipSettings.TransactionVoucherType == (int)TransactionVoucherType.Other || slipSettings.TransactionVoucherType == (int)TransactionVoucherType.CreditCard || slipSettings.TransactionVoucherType == (int)TransactionVoucherType.PerDiem)  //accountingconde hesapkodu parametresi
                    {
                        // Applies to Other, CreditCard and PerDiem. Plan rows are limited to AGM =
                        // 'M', so a code that exists only under another AGM value is reported as
                        // not found.
                        var accountingCodes = GetDbSpecificCharacterValue("HESAP_KODU", "TBLMUPLAN", slipSettings.AccountingCode.ToLower().ToEng().ToLower(), "AGM = 'M'");

                        if (accountingCodes.Count > 0)
                        {
                            accountingCode = accountingCodes.FirstOrDefault().RealValue;
                            excelResponse.SlipSettings.AccountingCode = accountingCodes.FirstOrDefault().SetValue;
                        }
                        else
                        {
                            accountingCode = "";
                            excelResponse.SlipSettings.AccountingCode = "";
                        }
                    }
                    else
                    {
                        accountingCode = "Invalid VoucherType";
                        excelResponse.SlipSettings.AccountingCode = "";
                    }

                    // Plasiyer code uses the same voucher types as the accounting reference code,
                    // minus PerDiem.
                    if (slipSettings.TransactionVoucherType == (int)TransactionVoucherType.HavaleEft || slipSettings.TransactionVoucherType == (int)TransactionVoucherType.Transfer || slipSettings.TransactionVoucherType == (int)TransactionVoucherType.Other || slipSettings.TransactionVoucherType == (int)TransactionVoucherType.CreditCard || slipSettings.TransactionVoucherType == (int)TransactionVoucherType.SafeDeposit)  //plasiyercode plasiyer parametresi
                    {
                        var plasiyerCodes = GetDbSpecificCharacterValue("PLASIYER_KODU", "TBLCARIPLASIYER", slipSettings.PlasiyerCode.ToLower().ToEng().ToLower(), "");

                        if (plasiyerCodes.Count > 0)
                        {
                            plasiyerCode = plasiyerCodes.FirstOrDefault().RealValue;
                            excelResponse.SlipSettings.PlasiyerCode = plasiyerCodes.FirstOrDefault().SetValue;
                        }
                        else
                        {
                            plasiyerCode = "";
                            excelResponse.SlipSettings.PlasiyerCode = "";
                        }
                    }
                    else
                    {
                        plasiyerCode = "Invalid VoucherType";
                        excelResponse.SlipSettings.PlasiyerCode = "";
                    }

                    // Project code uses exactly the same voucher types as the accounting reference
                    // code, PerDiem included.
                    if (slipSettings.TransactionVoucherType == (int)TransactionVoucherType.HavaleEft || slipSettings.TransactionVoucherType == (int)TransactionVoucherType.Transfer || slipSettings.TransactionVoucherType == (int)TransactionVoucherType.Other || slipSettings.TransactionVoucherType == (int)TransactionVoucherType.CreditCard || slipSettings.TransactionVoucherType == (int)TransactionVoucherType.SafeDeposit || slipSettings.TransactionVoucherType == (int)TransactionVoucherType.PerDiem)  //projectcode proje kodu parametresi
                    {
                        var projectCodes = GetDbSpecificCharacterValue("PROJE_KODU", "TBLPROJE", slipSettings.ProjectCode.ToLower().ToEng().ToLower(), "");

                        if (projectCodes.Count > 0)
                        {
                            projectCode = projectCodes.FirstOrDefault().RealValue;
                            excelResponse.SlipSettings.ProjectCode = projectCodes.FirstOrDefault().SetValue;
                        }
                        else
                        {
                            projectCode = "";
                            excelResponse.SlipSettings.ProjectCode = "";
                        }
                    }
                    else
                    {
                        projectCode = "Invalid VoucherType";
                        excelResponse.SlipSettings.ProjectCode = "";
                    }

                    

                    // Check phase: a code is examined only when the row supplied it. Example: a
                    // Check voucher with ErpCustomerCode "abc" stored the sentinel, so
                    // StartsWith("Invalid") adds the invalid-parameter message. A HavaleEft
                    // voucher whose "abc" matched nothing stored an empty string, so it gets the
                    // not-found message instead. Row numbers are shifted by two, so row 0 is
                    // reported as Satır 2. The column text comes from the header whose Value
                    // equals the quoted name.
                    if (!string.IsNullOrEmpty(slipSettings.ErpCustomerCode))
                    {
                        if (string.IsNullOrEmpty(erpCustomerCode)) excelResponse.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Cari Hesap kodu bulunamadı.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Cari Hesap Kodu")));
                        if (erpCustomerCode.StartsWith("Invalid")) excelResponse.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Parametre değeri geçersizdir. Fiş türünü kontrol ediniz.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Cari Hesap Kodu")));
                    }
                    if (!string.IsNullOrEmpty(slipSettings.ErpBankCode))
                    {
                        if (string.IsNullOrEmpty(erpBankCode)) excelResponse.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Banka Hesap kodu bulunamadı.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Banka Hesap Kodu")));
                        if (erpBankCode.StartsWith("Invalid")) excelResponse.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Parametre değeri geçersizdir. Fiş türünü kontrol ediniz.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Banka Hesap Kodu")));

                    }
                    // The receipt serial number is the only code with a mandatory rule. When it is
                    // empty and the type is Other, Check, Bill or CreditCard, a required-field
                    // message is added; with any other type, an empty value passes silently.
                    if (!string.IsNullOrEmpty(slipSettings.ReceiptSerialNo))
                    {
                        if (string.IsNullOrEmpty(receiptSerialNo)) excelResponse.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Dekont Seri No bulunamadı.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Dekont Seri Numarası")));
                        if (receiptSerialNo.StartsWith("Invalid")) excelResponse.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Parametre değeri geçersizdir. Fiş türünü kontrol ediniz.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Dekont Seri Numarası")));
                    }
                    else
                    {
                        if (slipSettings.TransactionVoucherType == (int)TransactionVoucherType.Other || slipSettings.TransactionVoucherType == (int)TransactionVoucherType.Check || slipSettings.TransactionVoucherType == (int)TransactionVoucherType.Bill || slipSettings.TransactionVoucherType == (int)TransactionVoucherType.CreditCard) excelResponse.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Dekont seri no zorunludur. Fiş türünü kontrol ediniz.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Dekont Seri Numarası")));
                    }
                    if (!string.IsNullOrEmpty(slipSettings.CreditCardNo))
                    {
                        if (string.IsNullOrEmpty(creditCardNo)) excelResponse.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Kredi Kartı Numarası bulunamadı.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Kredi Kartı Numarası")));
                        if (creditCardNo.StartsWith("Invalid")) excelResponse.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Parametre değeri geçersizdir. Fiş türünü kontrol ediniz.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Kredi Kartı Numarası")));

                    }
                    if (!string.IsNullOrEmpty(slipSettings.SafeDepositCard))
                    {
                        if (string.IsNullOrEmpty(safeDepositCard)) excelResponse.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Kasa  kodu bulunamadı.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Kasa Kartı")));
                        if (safeDepositCard.StartsWith("Invalid")) excelResponse.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Parametre değeri geçersizdir. Fiş türünü kontrol ediniz.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Kasa Kartı")));
                    }
                   
                    if (!string.IsNullOrEmpty(slipSettings.AccountingReferenceCode))
                    {
                        if (string.IsNullOrEmpty(accountingReferenceCode)) excelResponse.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Muhasebe Referans kodu bulunamadı.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Muhasebe Referans Kodu")));
                        if (accountingReferenceCode.StartsWith("Invalid")) excelResponse.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Parametre değeri geçersizdir. Fiş türünü kontrol ediniz.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Muhasebe Referans Kodu")));
                    }
                    if (!string.IsNullOrEmpty(slipSettings.AccountingCode))
                    {
                        if (string.IsNullOrEmpty(accountingCode)) excelResponse.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ ERP muhasebe kodu bulunamadı.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "ERP Muhasebe Kodu")));
                        if (accountingCode.StartsWith("Invalid")) excelResponse.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Parametre değeri geçersizdir. Fiş türünü kontrol ediniz.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "ERP Muhasebe Kodu")));
                    }
                    if (!string.IsNullOrEmpty(slipSettings.PlasiyerCode))
                    {
                        if (string.IsNullOrEmpty(plasiyerCode)) excelResponse.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Plasiyer kodu bulunamadı.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Plasiyer Kodu")));
                        if (plasiyerCode.StartsWith("Invalid")) excelResponse.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Parametre değeri geçersizdir. Fiş türünü kontrol ediniz.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Plasiyer Kodu")));
                    }
                    if (!string.IsNullOrEmpty(slipSettings.ProjectCode))
                    {
                        if (string.IsNullOrEmpty(projectCode)) excelResponse.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Proje kodu bulunamadı.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Proje Kodu")));
                        if (projectCode.StartsWith("Invalid")) excelResponse.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Parametre değeri geçersizdir. Fiş türünü kontrol ediniz.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Proje Kodu")));
                    }

                   
                }
            }
            catch (Exception ex)
            {
                // A database error, a null input code reaching ToLower, or a header name missing
                // from columnHeaders all end here. The message joins any messages already
                // collected, and the partly filled response is still returned.
                excelResponse.ErrorMessages.Add(ex.Message);
                Log.Write(ex.Message, LogStatus.Info, "GetDataFieldValueDorlevel");
            }

            return excelResponse;
        }

        /// <summary>
        /// Returns the Row of the header whose Value equals columnName. If no header has that
        /// name, Find returns null and reading .Row throws; inside GetDataFieldValueDorlevel that
        /// exception ends up as an error message and the remaining checks are skipped.
        /// </summary>
        public static string GetExcelColumnsRowDorlevel(List<ExcelColumnHeader> excelColumnHeaders, string columnName = "")
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetExcelColumnsRowDorlevel");
            // Find returns the first matching header, so if two headers share a name the earlier
            // one's Row is reported.
            return excelColumnHeaders.Find(cw => cw.Value == columnName).Row;
        }

        /// <summary>
        /// Returns the rows of tableName whose normalized tableField equals tableSearchValue. The
        /// caller must already have passed tableSearchValue through ToLower, ToEng and ToLower. The
        /// table, or the part allowed by tableWhereCondition, is read in full and filtered in
        /// memory, so the cost grows with table size, not with the number of matches. An empty list
        /// means no match. Exceptions are not caught here and go to the caller.
        /// </summary>
        public static List<DbValue> GetDbSpecificCharacterValue(string tableField, string tableName, string tableSearchValue, string tableWhereCondition = "")
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetDbSpecificCharacterValue");
            List<DbValue> listSearchFields = new List<DbValue>();
            // After dbo.TRK, the REPLACE chain maps Ğ, Ü, Ş, İ, Ö, Ç and their lowercase forms to
            // plain ASCII letters. For example, "ÇİŞ" in its output becomes "CIS", and the LOWER
            // in the query then gives "cis".
            string values = @"REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(dbo.TRK(" + tableField + "), 'Ğ', 'G'),'Ü', 'U'),'Ş','S'),'İ','I'),'Ö','O'),'Ç','C'),'ğ','g'),'ü','u'),'ş','s'),'ı','i'),'ö','o'),'ç','c')";
            // Each row returns CODE for matching, REALCODE as stored, and SETVALUE as dbo.TRK
            // returns it. WITH(NOLOCK) reads without waiting on other sessions' locks, so
            // uncommitted rows can be seen. A non-empty tableWhereCondition is appended after
            // WHERE exactly as given.
            string query = "SELECT LOWER(" + values + ") CODE, " + tableField + " AS REALCODE, dbo.TRK(" + tableField + ") as SETVALUE FROM " + tableName + " WITH(NOLOCK)";
            if (!string.IsNullOrEmpty(tableWhereCondition)) query += " WHERE " + tableWhereCondition;

            using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
            {
                if (connection.State != ConnectionState.Open) connection.Open();
                using (SqlCommand command = new SqlCommand(query, connection))
                {
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // CODE is normalized a second time in C# with the same ToLower, ToEng,
                            // ToLower sequence the callers apply to their search text, so both
                            // sides of the comparison go through identical steps.
                            listSearchFields.Add(new DbValue()
                            {
                                Value = reader["CODE"].ToString().ToLower().ToEng().ToLower(),
                                RealValue = reader["REALCODE"].ToString(),
                                SetValue = reader["SETVALUE"].ToString(),
                            });
                        }
                    }
                }
            }

            // Matching is exact string equality on the normalized forms. Every matching row is
            // kept, in the order read.
            return listSearchFields.Where(dbv => dbv.Value == tableSearchValue).ToList();
        }

        /// <summary>
        /// With islemTipi "0", returns every TBLCABNKSABIT IBAN whose row shares CARIKODU and
        /// BANKAKODU with a row holding ibanNo. That includes ibanNo itself, and duplicates are
        /// possible. Any other islemTipi returns ibanNo once if TBLBNKHESSABIT contains it. Errors
        /// are logged, and whatever was read so far is returned, possibly an empty list.
        /// </summary>
        public static List<string> GetIbanNoListForPayment(string ibanNo, string islemTipi)
        {
            var query = "select s.Ibanno from TBLCABNKSABIT s inner join TBLCABNKSABIT s1 on s.CARIKODU=s1.CARIKODU and s.BANKAKODU = s1.BANKAKODU where s1.IBANNO = @IBANNO";

            if (islemTipi != "0")
            {
                query = "select Distinct(IBANNO) from TBLBNKHESSABIT where IBANNO = @IBANNO";
            }

            List<string> returnList = new List<string>();
            int foundIndex;
            try
            {
                using (SqlConnection conn = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (conn.State != ConnectionState.Open) conn.Open();
                    using (SqlCommand cmd = new SqlCommand(query, conn))
                    {
                        cmd.Parameters.AddWithValue("IBANNO", ibanNo);
                        var reader = cmd.ExecuteReader();

                        while (reader.Read())
                        {
                            // The first query selects s.Ibanno, yet the column is read as IBANNO.
                            // SqlDataReader falls back to a case-insensitive name match, so both
                            // queries resolve to the same column.
                            returnList.Add(reader["IBANNO"].ToString());
                        }
                    }
                }
                
                // The requested IBAN moves to the front only when it is in the list and exactly 26
                // characters long. Example: ["X", "Y", ibanNo] becomes [ibanNo, "X", "Y"]; a
                // shorter ibanNo leaves the order as read.
                foundIndex = returnList.FindIndex(x => x == ibanNo);

                if (ibanNo.Length == 26 && foundIndex != -1)
                {
                    returnList.RemoveAt(foundIndex);
                    returnList.Insert(0, ibanNo);
                }
            }
            catch (Exception ex)
            {
                Log.Write(@"Exception: " + ex.Message + @" - " + ex.StackTrace, LogStatus.Error, "GetIbanNoListForPayment");
            }

            return returnList;
        }

        /// <summary>
        /// Returns the exchange rate for dovizTipi on date, rounded to 4 decimals. TL/TRY always
        /// gives 1. When no source is set, "MB" is used: rates loaded at start-up come first, then
        /// the TCMB service. "ERP" reads from the accounting database. Any other setting returns 0.
        /// </summary>
        public static double GetCurrencyValue(DateTime date, int dovizTipi)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetCurrencyValue");
            // Ayarlardaki doviz kuru değeri kisminin secili gelen deger MB ise TCMb'den alinir
            // ERP secili ise DB baglantisi kurulur kurdan deger okunur.
            string exchangeSource = string.IsNullOrEmpty(FirmSettings.CurrencySettings?.CurrencyGetOption) ? "MB" : FirmSettings.CurrencySettings?.CurrencyGetOption;

            int currencySource = FirmSettings.CurrencySettings != null ? FirmSettings.CurrencySettings.CurrencyERPType : -1;
            // dovizTipi is first mapped to the key used in DorlevelCurrencyTypes. The resulting
            // name drives the TL check, the cache and the TCMB call, while the ERP branch receives
            // the original dovizTipi.
            int _dorlevelSiraNo = GetCurrencyNumberFromDorlevelNumber(dovizTipi);
            // First throws when the mapped number has no entry in DorlevelCurrencyTypes, so an
            // unknown currency type is an exception, not a default value.
            string _currName = Constant.DorlevelCurrencyTypes.First(p => p.Key == _dorlevelSiraNo).Value;

            // TL or TRY returns before any source is consulted, so no cache lookup or service call
            // happens for it.
            if (_currName == "TL"||_currName=="TRY")
            {
                return 1;
            }

            if (exchangeSource == "MB")
            {
                // Start-up rates match on currency name and calendar date only, and the first
                // match wins. Each stored Date goes through Convert.ToDateTime, so an entry that
                // cannot be parsed throws out of this method.
                if (exchangesFromStart != null && exchangesFromStart.Count > 0)
                {
                    var cachedRate = exchangesFromStart.Where(p => p.Currency == _currName
                    && Convert.ToDateTime(p.Date).Date == date.Date).FirstOrDefault();

                    if (cachedRate != null)
                        return Math.Round(Convert.ToDouble(cachedRate.ExchangeRate), 4);

                }

                // Reached when the start-up list is empty or has no entry for that currency and
                // day. Each such call goes to the service again.
                TcmbComposedExchangeRateResponse tcmbRate = FintechEhoCloudService.GetExchangeRateFromTCMB(_currName, date);

                // An "IdmError" reply returns 1. Any other ErrorMessage is not inspected; the
                // ExchangeRate field is rounded and returned as it is.
                if (tcmbRate.ErrorMessage == "IdmError")
                {
                    return 1;
                }


                return Math.Round(tcmbRate.ExchangeRate, 4);
            }
            else if (exchangeSource == "ERP")
            {

                string exchangeValue = GetCurrencyValueFromERP(dovizTipi, date, currencySource);

                return Math.Round(Convert.ToDouble(exchangeValue), 4);
            }

            return 0;
        }

        /// <summary>
        /// Returns the ZAMAN of a TBLKASA row linked through ENTEGREFKEY to a TBLBNKHESTRA row
        /// whose YEDEK15 equals uniqueId. The WHERE tests a hestra column, so kasa rows without a
        /// linked hestra row never qualify. An empty string means either no row or a logged error.
        /// </summary>
        public static string GetZamanFromKasa(string uniqueId)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetZamanFromKasa");
            string zaman = string.Empty;
            try
            {
                var query = "SELECT TOP 1 kasa.ZAMAN FROM TBLKASA kasa WITH (NOLOCK) LEFT JOIN TBLBNKHESTRA hestra WITH (NOLOCK) ON kasa.ENTEGREFKEY = hestra.ENTEGREFKEY  WHERE hestra.YEDEK15=@uniqueId";
                using (SqlConnection conn = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (conn.State != ConnectionState.Open) conn.Open();
                    using (SqlCommand cmd = new SqlCommand(query, conn))
                    {
                        cmd.Parameters.AddWithValue("uniqueId", uniqueId);
                        var reader = cmd.ExecuteReader();

                        // TOP 1 has no ORDER BY, so when several rows qualify the server decides
                        // which one comes back. The value is the column's ToString, so a date or
                        // time column is formatted by the current culture.
                        while (reader.Read())
                        {
                            zaman = reader["ZAMAN"].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(@"Exception: " + ex.Message + @" - " + ex.StackTrace, LogStatus.Error, "GetZamanFromKasa");
            }

            return zaman;
        }

        /// <summary>
        /// Wraps SelectPaymentFiches so callers never see its exceptions. On failure the message
        /// and stack trace are logged and the empty list is returned, which looks the same as a
        /// period with no fiches.
        /// </summary>
        internal static List<PayableFicheModel> GetPayableFiches(DateTime startDate, DateTime endDate, string bankCode)
        {
            var response = new List<PayableFicheModel>();
            try
            {
                response = SelectPaymentFiches(startDate, endDate, bankCode);
            }
            catch (Exception ex)
            {
                Log.Write(@"Exception: " + ex.Message + @" - " + ex.StackTrace, LogStatus.Error, "GetPayableFiches");
            }

            return response;
        }
    }
}
