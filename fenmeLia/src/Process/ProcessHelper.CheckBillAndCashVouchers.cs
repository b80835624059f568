/*
 * Posts check, note and cash vouchers into the ERP through its COM kernel, and offers the database
 * reads and lookup dialogs that support them. CekSenetFisiOlustur and KasaFisiOlustur follow the
 * same path: open a company session from the trusted key and the configured database and firm
 * settings, fill one voucher object, post it, then release every COM object in reverse order. Each
 * returns an empty string on success or the exception message on failure, and never throws. The
 * check path records each posted number in the voucher number map, which
 * GetCheckBillDekontFromTable later joins against. The lookup methods build a lookup description,
 * open it through AppHelper and return the result_Data field of the JSON reply.
 */
using welriDor.Common;
using welriDor.Common.ExternalTables;
using welriDor.Common.Models.Enums;
using welriDor.Common.Utility;
using fenmeLia.VeldaTia;
using fenmeLia.VeldaTia.Enums;
using fenmeLia.VeldaTia.Models;
using fenmeLia.Models;
using fenmeLia.Settings;
using NetOpenX50;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace fenmeLia.Process
{
    public partial class ProcessHelper
    {
        /// <summary>
        /// Posts one payment voucher for each number in ErpCheckBillNo, and returns an empty string
        /// on success or the error text. The check or note currency must match the transaction
        /// currency before any session is opened.
        /// </summary>
        internal static string CekSenetFisiOlustur(DorlevelAccountSummaryData accountSummaryItem)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, nameof(CekSenetFisiOlustur));
            string result = string.Empty;
            // The comparison ignores case because both sides are upper-cased. For example,
            // OppositeCurr "usd" and Currency "USD" pass, while "TRY" against "USD" returns the
            // message at once and opens no session.
            if (accountSummaryItem.Currency.ToUpper() != accountSummaryItem.OppositeCurr.ToUpper())
            {
                return "Çek / Senet 'e ait para birim ile işlem para birimi aynı olmalıdır. Çek-senet para birimi:" + accountSummaryItem.OppositeCurr.ToUpper() + " işlem para birimi:" + accountSummaryItem.Currency.ToUpper();
            }
            else
            {
                Log.Write("Banka:" + accountSummaryItem.AccountBankName + " - Hesap:" + accountSummaryItem.AccountNumber + " - Tarih:" + accountSummaryItem.Date.ToString() + " - Tutar:" + accountSummaryItem.StringAmount + " - Fiş Türü:" + EnumHelper.GetDescription<TransactionVoucherType>((TransactionVoucherType)accountSummaryItem.VoucherType), LogStatus.Info, nameof(CekSenetFisiOlustur));
                // The kernel is created outside the try block so that the finally block can always
                // reach it, even when opening the session fails.
                Kernel kernel = new Kernel();
                Sirket sirket = null;
                DekCekSen dekontCekSenet = null;
                NetRS rSet = null;
                try
                {
                    // The hash key is assigned to the kernel before the company session and the
                    // record set are opened from it.
                    string hashCode = AppHelper.Instance().GetDorlevelTrustedUpkey();
                    kernel.HashCode = hashCode;
                    sirket = kernel.yeniSirketWithToken(TVTTipi.vtMSSQL, AppSettings.DbInfo.DatabaseName, AppSettings.DbInfo.Username, AppSettings.DbInfo.Password, AppSettings.FirmInfo.Username, "", AppSettings.FirmInfo.SSOToken, AppSettings.FirmInfo.Branch, true);
                    rSet = kernel.yeniNetRS(sirket);
                    string generalExplanation = string.Empty;
                    // An explicit GeneralExplanation is used whenever it is set. Otherwise
                    // Description is used, but it is blanked when the slip settings ask to pass
                    // the description from the bank, so the voucher then has no explanation.
                    if (string.IsNullOrEmpty(accountSummaryItem.GeneralExplanation))
                    {
                        generalExplanation = accountSummaryItem.Description ?? string.Empty;
                        if (accountSummaryItem.TransactionSlipSettings != null && accountSummaryItem.TransactionSlipSettings.IsPassDescriptionFromBank)
                        {
                            generalExplanation = string.Empty;
                        }
                    }
                    else
                        generalExplanation = accountSummaryItem.GeneralExplanation;
                    ///ÖDENEN ÇEK SENETLER
                    string[] cekSenBill = accountSummaryItem.ErpCheckBillNo.Split(';');
                    // Each number separated by a semicolon gets its own voucher. For example,
                    // "1001;1002" posts two vouchers, and an empty ErpCheckBillNo still runs one
                    // pass with an empty number.
                    foreach (string cekSenNo in cekSenBill)
                    {
                        // Releases the dekont left by the previous pass before a new one is
                        // created for this number.
                        if (dekontCekSenet != null) Marshal.ReleaseComObject(dekontCekSenet);
                        // These defaults are replaced whenever the voucher type is Check or Bill.
                        int voucherTypeDetail = (int)TransactionLCDocumentType.ChequeOpn;
                        TCekSenType tipi = TCekSenType.csMCEK;
                        if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.Check)
                        {
                            // "A" selects the M check type and any other value selects the B type.
                            // The detail code stored in the map follows that choice.
                            tipi = (accountSummaryItem.DebitOrCredit == "A" ? TCekSenType.csMCEK : TCekSenType.csBCEK);
                            dekontCekSenet = kernel.yeniCSDekont(sirket, TDekCSTip.csCek);
                            //Çek - MCEK
                            //Çek - BCEK
                            voucherTypeDetail = tipi == TCekSenType.csMCEK ? (int)TransactionLCDocumentType.ChequeOpn : (int)TransactionLCDocumentType.ChequeClsd;
                        }
                        // Only Check and Bill create dekontCekSenet. For any other type it
                        // stays null and the first property set throws.
                        if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.Bill)
                        {
                            // Notes mirror checks: "A" selects the M note type, otherwise the B
                            // note type, with the matching note detail code.
                            tipi = (accountSummaryItem.DebitOrCredit == "A" ? TCekSenType.csMSEN : TCekSenType.csBSEN);
                            dekontCekSenet = kernel.yeniCSDekont(sirket, TDekCSTip.csSenet);
                            //Senet - MSEN
                            //Senet - BSEN
                            voucherTypeDetail = tipi == TCekSenType.csMSEN ? (int)TransactionEUCDocumentType.PnoteOpn : (int)TransactionEUCDocumentType.PnoteClsd;
                        }
                        ///Çek-senet tablosuna gir
                        List<CheckBillModel> checkBillDekonts = GetCheckBills(tipi, null, cekSenNo);
                        // Project, salesperson and reference codes are copied only from the first
                        // match, and only when a match exists. Otherwise the dekont keeps its own
                        // values for them.
                        if (checkBillDekonts.Count > 0)
                        {
                            dekontCekSenet.Proje_Kodu = checkBillDekonts.FirstOrDefault().ProjectCode;
                            dekontCekSenet.Plasiyer_Kodu = checkBillDekonts.FirstOrDefault().PlasiyerCode;
                            dekontCekSenet.ReferansKodu = checkBillDekonts.FirstOrDefault().MuhRefCode;
                        }
                        // The sign is dropped because the voucher direction comes from the type,
                        // so an Amount of -250 posts 250.
                        dekontCekSenet.Tutar = (accountSummaryItem.Amount < 0 ? accountSummaryItem.Amount * -1 : accountSummaryItem.Amount);
                        // For foreign currencies the currency name is parsed against CurrencyType,
                        // so an unknown name throws. A missing CurrencyRate also throws when its
                        // Value is read. Either case lands in the catch block and is returned as
                        // the message.
                        if (accountSummaryItem.Currency != "TL" && accountSummaryItem.Currency != "TRY")
                        {
                            dekontCekSenet.DovizTipi = (short)GetDorlevelCurrencyNumber((int)Enum.Parse(typeof(CurrencyType), accountSummaryItem.Currency));
                            dekontCekSenet.DovizKuru = accountSummaryItem.CurrencyRate.Value;
                        }
                        // The check number is used as both SC_NO and Fisno. The map below stores
                        // it as ErpUniqueId, which is what GetCheckBillDekontFromTable joins FISNO
                        // on.
                        dekontCekSenet.SC_NO = cekSenNo;
                        dekontCekSenet.Seri = accountSummaryItem.DekontSeriNo;
                        dekontCekSenet.Dekont_Tarihi = accountSummaryItem.Date.Date;
                        dekontCekSenet.Islem_Tarihi = accountSummaryItem.Date.Date;
                        // The explanation is cut to its first 50 characters, so a 60-character
                        // text loses its last 10.
                        dekontCekSenet.Aciklama = (generalExplanation.Length > 50) ? generalExplanation.Substring(0, 50) : generalExplanation;
                        dekontCekSenet.Fisno = cekSenNo;//Muhasebe fiş numarası

                        // M types post through CSDOdeme. The bank code comes from the check table
                        // row and the transfer account comes from NetHesCode. If no row is found,
                        // the empty model's defaults are used.
                        if (tipi == TCekSenType.csMCEK || tipi == TCekSenType.csMSEN)
                        {
                            CheckBillModel checkBill = GetCheckBillFromTable(tipi, cekSenNo);
                            dekontCekSenet.Banka_Kodu = checkBill.ScVerilenK;//Banka Kodu:SC Verilen Kurum
                            dekontCekSenet.VirmanHesapKodu = accountSummaryItem.NetHesCode;//Banka Hesap Kodu:Banka hesabı kodu kolonu
                            dekontCekSenet.CSDOdeme(tipi);
                        }
                        // B types mark the dekont with "B" and use NetHesCode as the bank code
                        // before posting through BCSDOdeme.
                        if (tipi == TCekSenType.csBCEK || tipi == TCekSenType.csBSEN)
                        {
                            dekontCekSenet.C_M = "B";
                            dekontCekSenet.Banka_Kodu = accountSummaryItem.NetHesCode;//Banka Hesap Kodu:Banka hesabı kodu kolonu
                            dekontCekSenet.BCSDOdeme(tipi);
                        }

                        // This is logged once per number, so a list of three numbers logs success
                        // three times.
                        Log.Write("Fiş Oluştur:Başarılı", LogStatus.Info, nameof(CekSenetFisiOlustur));
                        #region VOUCHERNO TemporyTable INSERT
                        ///Fiş no = Dekontu'nda sc_no'ya tekabül eden orijinal cek numarası ile tekrar ziyaret ettiğimde eslestirme yapmak için dorlevel fiş nosunu kayıt et.
                        VoucherNumberMap vhNoMap = VoucherNumberMap.Instance(AppSettings.DbInfo.Connection, Log);
                        // The delete is called with the same number, voucher type and detail that
                        // the insert then writes. It links this bank transaction's UniqueId to the
                        // posted check number.
                        vhNoMap.DeleteFromTable(cekSenNo, accountSummaryItem.VoucherType, voucherTypeDetail);
                        vhNoMap.InsertTable(new VoucherNumberMapModel()
                        {
                            BankMWUniqueId = accountSummaryItem.UniqueId,
                            ErpUniqueId = cekSenNo,
                            VoucherType = accountSummaryItem.VoucherType,
                            VoucherTypeDetail = voucherTypeDetail
                        });
                        #endregion

                    }
                }
                catch (Exception ex)
                {
                    // A failure stops the loop. Numbers posted in earlier passes stay posted and
                    // mapped, and only the message of this failure is returned.
                    Log.Write("Fiş Oluştur:Başarısız", LogStatus.Info, nameof(CekSenetFisiOlustur));
                    Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.Error, nameof(CekSenetFisiOlustur));
                    result = ex.Message;
                }
                finally
                {
                    // The COM objects are released in reverse order of creation and
                    // FreeDorlevelLibrary runs before the kernel itself is released. Only the last
                    // dekont is released here; each earlier one was released as the next loop pass
                    // began.
                    if (dekontCekSenet != null) Marshal.ReleaseComObject(dekontCekSenet);
                    if (rSet != null) Marshal.ReleaseComObject(rSet);
                    if (sirket != null) Marshal.ReleaseComObject(sirket);
                    if (kernel != null) kernel.FreeDorlevelLibrary();
                    if (kernel != null) Marshal.ReleaseComObject(kernel);
                }
                // An empty result means every number was posted.
                return result;
            }
        }

        /// <summary>
        /// Posts one cash-bank movement for the transaction, then writes the transaction id and the
        /// voucher number back into the related tables with SQL. Returns an empty string on success
        /// or the exception message.
        /// </summary>
        internal static string KasaFisiOlustur(DorlevelAccountSummaryData accountSummaryItem)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, nameof(KasaFisiOlustur));
            string result = string.Empty;
            Log.Write("Banka:" + accountSummaryItem.AccountBankName + " - Hesap:" + accountSummaryItem.AccountNumber + " - Tarih:" + accountSummaryItem.Date.ToString() + " - Tutar:" + accountSummaryItem.StringAmount + " - Fiş Türü:" + EnumHelper.GetDescription<TransactionVoucherType>((TransactionVoucherType)accountSummaryItem.VoucherType), LogStatus.Info, nameof(KasaFisiOlustur));
            Kernel kernel = new Kernel();
            Sirket sirket = null;
            Kasa kasaHesabi = null;
            NetRS rSet = null;
            try
            {
                string hashCode = AppHelper.Instance().GetDorlevelTrustedUpkey();
                kernel.HashCode = hashCode;
                sirket = kernel.yeniSirketWithToken(TVTTipi.vtMSSQL, AppSettings.DbInfo.DatabaseName, AppSettings.DbInfo.Username, AppSettings.DbInfo.Password, AppSettings.FirmInfo.Username, "", AppSettings.FirmInfo.SSOToken, AppSettings.FirmInfo.Branch, true);
                rSet = kernel.yeniNetRS(sirket);
                ///Açıklama, banka hareketinde yapılan eklemelere göre hesaplanır:
                string generalExplanation = string.Empty;
                string bankItemExplanation = string.Empty;
                string diaryExplanation = string.Empty;

                // The bank-line text prefers CariBankaAciklama. Without it, the pass-from-bank
                // setting gives a fixed deposit or withdrawal text chosen by sign, so an Amount of
                // 0 gets the withdrawal text. Otherwise Description is used.
                if (!string.IsNullOrEmpty(accountSummaryItem.CariBankaAciklama))
                    bankItemExplanation = accountSummaryItem.CariBankaAciklama;
                else
                {
                    if (accountSummaryItem.TransactionSlipSettings != null && accountSummaryItem.TransactionSlipSettings.IsPassDescriptionFromBank)
                    {
                        bankItemExplanation = accountSummaryItem.Amount > 0 ? "NAKİT YATIRILAN" : "NAKİT ÇEKİLEN";
                    }
                    else
                    {
                        bankItemExplanation = accountSummaryItem.Description ?? string.Empty;
                    }
                }

                // Without a GeneralExplanation, the explanation falls back to Description. With
                // the pass-from-bank setting it is replaced by the matching account's description
                // instead.
                if (string.IsNullOrEmpty(accountSummaryItem.GeneralExplanation))
                {
                    generalExplanation = accountSummaryItem.Description ?? string.Empty;
                    ///WEB'den banka çek senet ayarında açıklamadan banka çek sen numarası geçirilecekse
                    if (accountSummaryItem.TransactionSlipSettings != null && accountSummaryItem.TransactionSlipSettings.IsPassDescriptionFromBank)
                    {
                        // The account row is found by NetHesCode among BnkHesSabits.
                        BnkHesSabitDetail accRecord = BnkHesSabits.FirstOrDefault(f => f.NetHesKodu == accountSummaryItem.NetHesCode);
                        //Hesap açıklaması + hesap kodu
                        generalExplanation = (accRecord.Aciklama.Length > 35 ? accRecord.Aciklama.Substring(0, 35) : accRecord.Aciklama) + " .KODU:" + (accRecord.NetHesKodu.Length > 18 ? accRecord.NetHesKodu.Substring(0, 18) : accRecord.NetHesKodu);
                        // The diary text ends in an "FNO:" tag, which is what later triggers
                        // appending the voucher number. A negative Amount gets the withdrawal tag
                        // and any other Amount gets the deposit tag.
                        diaryExplanation = (accRecord.Aciklama.Length > 25 ? accRecord.Aciklama.Substring(0, 25) : accRecord.Aciklama) + (accountSummaryItem.Amount < 0 ? " .ÇEK.FNO:" : " .YAT.FNO:");
                    }
                }
                else
                    generalExplanation = accountSummaryItem.GeneralExplanation;
                // An explicit YevmiyeAciklama replaces the diary text built above.
                if (!string.IsNullOrEmpty(accountSummaryItem.YevmiyeAciklama))
                    diaryExplanation = accountSummaryItem.YevmiyeAciklama;
                // When TransactionSlipSettings is null this runs even if YevmiyeAciklama was set,
                // so Description wins. With settings present, Description is used only when the
                // flag is off and no YevmiyeAciklama was given.
                if (accountSummaryItem.TransactionSlipSettings == null || (accountSummaryItem.TransactionSlipSettings != null && !accountSummaryItem.TransactionSlipSettings.IsPassDescriptionFromBank && string.IsNullOrEmpty(accountSummaryItem.YevmiyeAciklama)))
                {
                    diaryExplanation = accountSummaryItem.Description ?? string.Empty;
                }

                // The cash object is created only after all explanation texts are settled. If an
                // exception occurs before this point, kasaHesabi is still null and the finally
                // block skips it.
                kasaHesabi = kernel.yeniKasa(sirket);
                kasaHesabi.KsMas_Kod = accountSummaryItem.ErpSafeDepositCode;
                // Debit/credit "B" becomes direction "G" and any other value becomes "C". The same
                // flag picks the voucher number below and the BA filter of the later update.
                kasaHesabi.IO = accountSummaryItem.DebitOrCredit == "B" ? "G" : "C";
                kasaHesabi.Tip = "B";
                kasaHesabi.Kod = accountSummaryItem.ErpBankCode;
                // The sign is dropped here as well, so an Amount of -100 gives a Tutar of 100.
                kasaHesabi.Tutar = (accountSummaryItem.Amount < 0 ? accountSummaryItem.Amount * -1 : accountSummaryItem.Amount);

                ///Fiş Numarası 
                kasaHesabi.Fisno = GenerateFisNoForSafeDeposit(accountSummaryItem.DebitOrCredit == "B");

                // For foreign currencies the absolute amount is kept as the currency amount and
                // Tutar is converted with the rate. For example, 100 USD at rate 30 gives DovizTut
                // 100, Tutar 3000 and Kur 30. An unknown currency name or a missing rate throws
                // into the catch block.
                if (accountSummaryItem.Currency != "TL" && accountSummaryItem.Currency != "TRY")
                {
                    var currencyNum = GetDorlevelCurrencyNumber((int)Enum.Parse(typeof(CurrencyType), accountSummaryItem.Currency));
                    kasaHesabi.DovizTipi = (short)currencyNum;
                    var currencyRate = accountSummaryItem.CurrencyRate.Value;
                    kasaHesabi.DovizTut = kasaHesabi.Tutar;
                    kasaHesabi.Tutar *= currencyRate;
                    kasaHesabi.Kur = currencyRate;
                }
                kasaHesabi.Plasiyer_Kodu = accountSummaryItem.PlasiyerCode;
                kasaHesabi.Proje_Kodu = accountSummaryItem.ProjectCode;
                kasaHesabi.ReferansKodu = accountSummaryItem.MuhRefCode;
                // Each of the three texts is cut to its first 50 characters.
                kasaHesabi.Aciklama = (generalExplanation.Length > 50) ? generalExplanation.Substring(0, 50) : generalExplanation;
                kasaHesabi.BankaAciklama = (bankItemExplanation.Length > 50) ? bankItemExplanation.Substring(0, 50) : bankItemExplanation;
                kasaHesabi.BankaYevmiyeAciklama = (diaryExplanation.Length > 50) ? diaryExplanation.Substring(0, 50) : diaryExplanation;
                // Tarih keeps only the date, while BankaEfektifTarih keeps the full timestamp.
                kasaHesabi.Tarih = accountSummaryItem.Date.Date;
                kasaHesabi.BankaEfektifTarih = accountSummaryItem.Date;
                // Posts the movement. Fisno was set earlier, and Entegrefkey is read from this
                // object only after the call.
                kasaHesabi.Islem(TKasaIslem.tkBankaHareket);
                Log.Write("Fiş Oluştur:Başarılı", LogStatus.Info, nameof(KasaFisiOlustur));
                // Stamps the transaction UniqueId into YEDEK15 of the bank row that carries this
                // voucher number. The BA filter is the opposite of DebitOrCredit, so "B" looks for
                // "A". Single quotes in UniqueId are doubled.
                string updateQuery = "UPDATE TBLBNKHESTRA SET YEDEK15 ='" + (accountSummaryItem.UniqueId ?? string.Empty).Replace("'", "''") + "' WHERE HARTURU = 4 AND BA='" + (accountSummaryItem.DebitOrCredit == "B" ? "A" : "B") + "' AND BELGENO='" + kasaHesabi.Fisno + "'";
                rSet.Calistir(updateQuery);
                // Only diary texts built with the "FNO:" tag, or a given text containing "FNO",
                // get the voucher number appended. This completes a text such as "... .YAT.FNO:"
                // with the number.
                if (!string.IsNullOrEmpty(diaryExplanation) && diaryExplanation.Contains("FNO"))
                {
                    ///Banka hesap hareketini güncellemek için genel entegrasyon fişe de aktalıyoruz.
                    string query = "UPDATE TBLMUHAGEC SET ACIKLAMA = ACIKLAMA + '" + kasaHesabi.Fisno + "' WHERE ENTEGREFKEY='" + kasaHesabi.Entegrefkey + "'";
                    rSet.Calistir(query);

                    ///Dorlevel muhasebe fiş kaydını da güncelliyoruz.
                    string muhFisQuery = "UPDATE TBLMUHFIS SET ACIKLAMA = ACIKLAMA + '" + kasaHesabi.Fisno + "' WHERE ENTEGREFKEY='" + kasaHesabi.Entegrefkey + "'";
                    rSet.Calistir(muhFisQuery);
                }

            }
            catch (Exception ex)
            {
                // Because the posting and the updates run in one try block, a failure in an update
                // still returns a message even though the movement may already be posted.
                Log.Write("Fiş Oluştur:Başarısız", LogStatus.Info, nameof(KasaFisiOlustur));
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.Error, nameof(KasaFisiOlustur));
                result = ex.Message;
            }
            finally
            {
                // Released in reverse order of creation. FreeDorlevelLibrary runs before the
                // kernel itself is released.
                if (kasaHesabi != null) Marshal.ReleaseComObject(kasaHesabi);
                if (rSet != null) Marshal.ReleaseComObject(rSet);
                if (sirket != null) Marshal.ReleaseComObject(sirket);
                if (kernel != null) kernel.FreeDorlevelLibrary();
                if (kernel != null) Marshal.ReleaseComObject(kernel);
            }
            return result;
        }

        /// <summary>
        /// Reads the first matching row of a check or note table into a CheckBillModel. The table
        /// name is the enum name without its first two characters, so csMCEK reads TBLMCEK. If no
        /// row matches, an empty model is returned.
        /// </summary>
        public static CheckBillModel GetCheckBillFromTable(TCekSenType tCekSenType, string erpCheckBillNo = null, string cekSeri = null)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, nameof(GetCheckBillFromTable));
            string selectCommand = "SELECT TOP 1 SC_NO, VADETRH, TUTAR, CEKSERI, dbo.TRK(PLASIYER_KODU) AS PLASIYER_KODU, dbo.TRK(PROJE_KODU) AS PROJE_KODU, dbo.TRK(SC_VERILENK) AS SC_VERILENK, DOVTUT, DOVTIP" +
                                        " FROM TBL" + (tCekSenType.ToString().Substring(2)) + " WHERE ";
            // The filter uses SC_NO when a number is given. CekSenetFisiOlustur passes its check
            // number here.
            if (!string.IsNullOrEmpty(erpCheckBillNo))
            {
                selectCommand += "SC_NO = @scNo";
            }
            if (!string.IsNullOrEmpty(cekSeri))
            {
                selectCommand += "CEKSERI = @cekSeri";
            }
            CheckBillModel checkBill = new CheckBillModel();
            using (SqlConnection con = new SqlConnection(AppSettings.DbInfo.Connection))
            {
                if (con.State != ConnectionState.Open)
                    con.Open();
                // Both filter values are sent as VarChar parameters, and only the parameters whose
                // text appears in the query are added.
                using (SqlCommand cmd = new SqlCommand(selectCommand, con))
                {
                    if (!string.IsNullOrEmpty(erpCheckBillNo))
                        cmd.Parameters.Add("@scNo", SqlDbType.VarChar).Value = erpCheckBillNo;
                    if (!string.IsNullOrEmpty(cekSeri))
                        cmd.Parameters.Add("@cekSeri", SqlDbType.VarChar).Value = cekSeri;
                    SqlDataReader dr = cmd.ExecuteReader();
                    // Only one row is read. VADETRH, TUTAR and DOVTIP are converted directly to
                    // date, double and int.
                    if (dr.Read())
                    {
                        checkBill.CheckBillNo = dr["SC_NO"].ToString();
                        checkBill.DueDate = Convert.ToDateTime(dr["VADETRH"]);
                        checkBill.Amount = Convert.ToDouble(dr["TUTAR"]);
                        checkBill.SeriNo = dr["CEKSERI"].ToString();
                        checkBill.PlasiyerCode = dr["PLASIYER_KODU"].ToString();
                        checkBill.ProjectCode = dr["PROJE_KODU"].ToString();
                        checkBill.ScVerilenK = dr["SC_VERILENK"].ToString();
                        checkBill.DOVTIP = Convert.ToInt32(dr["DOVTIP"]);
                    }
                }
            }
            return checkBill;
        }

        /// <summary>
        /// Returns the dekont rows linked to a bank transaction through the voucher number map, or
        /// an empty list when none match. The join works because CekSenetFisiOlustur writes the
        /// check number both as the dekont FISNO and as the map's ErpUniqueId, with the transaction
        /// UniqueId as BankMWUniqueId.
        /// </summary>
        public static List<CheckBillModel> GetCheckBillDekontFromTable(string uniqueId, int voucherTypeDetail)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, nameof(GetCheckBillDekontFromTable));
            string selectCommand = "SELECT SC_NO, dbo.TRK(SC_VERILENK) AS SC_VERILENK, dbo.TRK(BANKAKODU) AS BANKAKODU, dbo.TRK(DEKPLASKODU) AS DEKPLASKODU, dbo.TRK(DEKPROJEKODU) AS DEKPROJEKODU, dbo.TRK(DEKREFKODU) AS DEKREFKODU, dbo.TRK(VIRMANHES_KOD) AS VIRMANHES_KOD, dbo.TRK(BORCCARI_KODU) AS BORCCARI_KODU, dbo.TRK(DEKONTACIK) AS DEKONTACIK, DEKDOVTUT, DEKTUTAR, dbo.TRK(SERI_NO) AS SERI_NO" +
                                        " FROM TBLCEKSENDEK AS ceksen INNER JOIN WELRIDOR_VOUCHERNUMBERMAP AS numMap ON ceksen.FISNO = numMap.ErpUniqueId" +
                                        " WHERE BankMWUniqueId=@uniqueId AND VoucherTypeDetail= " + voucherTypeDetail.ToString() + //tipinde hareket gördüğü için kendi yarattığı kayıtları update etmesin diye bu şarta da bakacak
                                        " AND ceksen.CEKSENTIP = " + voucherTypeDetail.ToString();
        List<CheckBillModel> checkBills = new List<CheckBillModel>();
        using (SqlConnection con = new SqlConnection(AppSettings.DbInfo.Connection))
        {
            if (con.State != ConnectionState.Open)
                con.Open();
            using (SqlCommand cmd = new SqlCommand(selectCommand, con))
            {
                // A null uniqueId is sent as an empty string, which matches only map rows stored
                // with an empty id.
                cmd.Parameters.AddWithValue("@uniqueId", uniqueId ?? string.Empty);
                SqlDataReader dr = cmd.ExecuteReader();
                // Every matching row is returned. Empty DEKDOVTUT or DEKTUTAR values become 0
                // instead of failing to convert.
                while (dr.Read())
                {
                    checkBills.Add(new CheckBillModel
                    {
                        CheckBillNo = dr["SC_NO"].ToString(),
                        ScVerilenK = dr["SC_VERILENK"].ToString(),
                        BankaKodu = dr["BANKAKODU"].ToString(),
                        PlasiyerCode = dr["DEKPLASKODU"].ToString(),
                        ProjectCode = dr["DEKPROJEKODU"].ToString(),
                        MuhRefCode = dr["DEKREFKODU"].ToString(),
                        VirmanHesapKodu = dr["VIRMANHES_KOD"].ToString(),
                        BorcCariKodu = dr["BORCCARI_KODU"].ToString(),
                        Description = dr["DEKONTACIK"].ToString(),
                        DEKDOVTUT = (string.IsNullOrEmpty(dr["DEKDOVTUT"].ToString()) ? 0 : Convert.ToDouble(dr["DEKDOVTUT"].ToString())),
                        DEKTUTAR = (string.IsNullOrEmpty(dr["DEKTUTAR"].ToString()) ? 0 : Convert.ToDouble(dr["DEKTUTAR"].ToString())),
                        SeriNo = dr["SERI_NO"].ToString(),
                    });
                }
            }
        }
        return checkBills;
    }
    /// <summary>
    /// Opens the customer lookup over CARIANA with code, name and address columns. Rows whose
    /// ISLETME_KODU is -3 are excluded. Returns result_Data from the JSON reply.
    /// </summary>
    public static string GetErpCustomerCodeFromLookUp()
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, nameof(GetErpCustomerCodeFromLookUp));
            DorlevelNetLookUp dorlevelLookUp = new DorlevelNetLookUp();
            dorlevelLookUp.LookUpFields.Add(new DorlevelLookUpFields { FieldCaption = "Cari Kodu", FieldName = "CARI_KOD", FieldType = 1 });
            dorlevelLookUp.LookUpFields.Add(new DorlevelLookUpFields { FieldCaption = "Cari Ismi", FieldName = "CARI_ISIM", FieldType = 1 });
            dorlevelLookUp.LookUpFields.Add(new DorlevelLookUpFields { FieldCaption = "Cari Adres", FieldName = "CARI_ADRES", FieldType = 1 });
            dorlevelLookUp.LookUpCation = "Cari Rehber";
            dorlevelLookUp.ReturnIndex = 1;
            dorlevelLookUp.ViewName = "CARIANA";
            dorlevelLookUp.WhereClause = "ISLETME_KODU NOT IN (-3)";
            string lookUpResponse = AppHelper.Instance().OpenLookUp(dorlevelLookUp);
            dynamic response = JObject.Parse(lookUpResponse);
            string result = response.result_Data;
            return result;
        }

        /// <summary>
        /// Dorlevel'te DOVIZ tablosunda USD ve EUR oranlarının yazılı durumda olması gerekiyor.
        /// </summary>
        public static string GetErpCurrencyFromLookUp()
        {
            // Opens the currency lookup over EHOKUR with order, unit and name columns and no
            // filter. Returns result_Data from the reply.
            Log.Write("Method çağrıldı.", LogStatus.Info, nameof(GetErpCurrencyFromLookUp));
            DorlevelNetLookUp dorlevelLookUp = new DorlevelNetLookUp();
            dorlevelLookUp.LookUpFields.Add(new DorlevelLookUpFields { FieldCaption = "Sira", FieldName = "SIRA", FieldType = 1 });
            dorlevelLookUp.LookUpFields.Add(new DorlevelLookUpFields { FieldCaption = "Birim", FieldName = "BIRIM", FieldType = 1 });
            dorlevelLookUp.LookUpFields.Add(new DorlevelLookUpFields { FieldCaption = "Isim", FieldName = "ISIM", FieldType = 1 });
            dorlevelLookUp.LookUpCation = "Doviz Kurlari Rehber";
            dorlevelLookUp.ReturnIndex = 1;
            dorlevelLookUp.ViewName = "EHOKUR";
            string lookUpResponse = AppHelper.Instance().OpenLookUp(dorlevelLookUp);
            dynamic response = JObject.Parse(lookUpResponse);
            string result = response.result_Data;
            return result;
        }

        /// <summary>
        /// Opens the bank account lookup, with the filter chosen by voucher type. The current
        /// account's bank code is resolved first so the filter can compare other accounts against
        /// it.
        /// </summary>
        public static string GetErpBankCodeFromLookUp(string netHesCode, int voucherType)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, nameof(GetErpBankCodeFromLookUp));
            string tcmbBankCode = GetTcmbBankaKodu(netHesCode);

            DorlevelNetLookUp dorlevelLookUp = new DorlevelNetLookUp();
            dorlevelLookUp.LookUpFields.Add(new DorlevelLookUpFields { FieldCaption = "Banka Hesap Kodu", FieldName = "NETHESKODU", FieldType = 1 });
            dorlevelLookUp.LookUpFields.Add(new DorlevelLookUpFields { FieldCaption = "Aciklama", FieldName = "ACIKLAMA", FieldType = 1 });
            dorlevelLookUp.LookUpFields.Add(new DorlevelLookUpFields { FieldCaption = "Banka Kodu", FieldName = "NETBANKAKODU", FieldType = 1 });
            dorlevelLookUp.LookUpFields.Add(new DorlevelLookUpFields { FieldCaption = "Banka İsmi", FieldName = "NETBANKAISMI", FieldType = 1 });
            dorlevelLookUp.LookUpFields.Add(new DorlevelLookUpFields { FieldCaption = "Iban No", FieldName = "IBANNO", FieldType = 1 });
            dorlevelLookUp.LookUpCation = "Banka Hesaplari Rehber";
            dorlevelLookUp.ReturnIndex = 1;
            dorlevelLookUp.ViewName = "BNKHESSABITOTRALL";
            // HavaleEft lists usable accounts at other banks; Transfer lists the bank's own other
            // accounts, excluding the current one. Locked accounts are always hidden, and any
            // other type opens the dialog with no filter.
            if (voucherType == (int)TransactionVoucherType.HavaleEft)
            {
                // Quotes in the bank code are doubled, and a null code is compared as an empty
                // string.
                dorlevelLookUp.WhereClause = "(((HESAPTIPI=0 OR HESAPTIPI=14 OR HESAPTIPI=7) AND TCMBBANKAKODU<>'" + (tcmbBankCode ?? string.Empty).Replace("'", "''") + "') AND (BNKHESSABITOTRALL.KILIT <> 'E'))";
            }
            if (voucherType == (int)TransactionVoucherType.Transfer)
            {
                // Both the current account code and the bank code have their quotes doubled. The
                // two type checks cannot both match, so at most one filter is set.
                dorlevelLookUp.WhereClause = "(((HESAPTIPI=0 OR HESAPTIPI=14 OR HESAPTIPI=7) AND NETHESKODU<>'" + (netHesCode ?? string.Empty).Replace("'", "''") + "' AND TCMBBANKAKODU='" + (tcmbBankCode ?? string.Empty).Replace("'", "''") + "') AND (BNKHESSABITOTRALL.KILIT <> 'E'))";
            }
            // The reply is parsed as JSON and its result_Data field is returned as the chosen
            // value.
            string lookUpResponse = AppHelper.Instance().OpenLookUp(dorlevelLookUp);
            dynamic response = JObject.Parse(lookUpResponse);
            string result = response.result_Data;
            return result;
        }
    }
}
