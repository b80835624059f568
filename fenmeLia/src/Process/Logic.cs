/*
 * Opens the account summary window for one selected account. It builds the account from the given
 * parameters and can also build a list of further accounts from JSON. When the account carries a
 * non-zero bank code and account id, its IBAN and account number are checked against the ERP
 * definitions first. The window is then created on the dashboard's UI thread. The AccountSummary
 * field keeps the window between calls, so a new one is made only when none exists or the last one
 * was disposed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using welriDor.Common.Models;
using welriDor.Common.Models.Enums;
using Newtonsoft.Json;

namespace fenmeLia.Process
{
    public class Logic
    {
        /// <summary>
        /// prms and bankName build the selected account. accountList, when given, is a JSON array
        /// of string pairs, and each pair becomes one AccountInformation from its first two items.
        /// _dashboard, when not given, is the plug-in's dashboard.
        /// </summary>
        internal void OpenAccountSummary(string prms, string bankName, string accountList = "", Dashboard _dashboard = null)
        {
            ProcessHelper.Log.Write($"Method çağrıldı.", LogStatus.Info, "OpenAccountSummary");
            List<AccountInformation> accountInformationList = null;
            if (!string.IsNullOrEmpty(accountList))
            {
                accountInformationList = new List<AccountInformation>();
                // Each inner array needs at least two items; a shorter pair throws here, before
                // any check runs or any window opens.
                var response = JsonConvert.DeserializeObject<string[][]>(accountList);
                foreach (var json in response)
                {
                    accountInformationList.Add(new AccountInformation(json[0], json[1]));
                }
            }
            var accountInfo = new AccountInformation(prms, bankName);
            var request = new BankAccountTransactionRequest(accountInfo, null, null);
            // The ERP check runs only when both BankCode and AccountId differ from "0"; otherwise
            // the window opens without any check.
            if (accountInfo.BankCode != "0" && accountInfo.AccountId != "0")
            {
                bool isAccountNoApproved = ProcessHelper.ControlAccountNo(accountInfo.AccountNo, accountInfo.Currency);
                bool isIbanApproved = ProcessHelper.ControlIban(accountInfo.Iban, accountInfo.Currency);
                // The account is turned away only when both checks fail; one approved identifier,
                // IBAN or account number, is enough to continue.
                if (isIbanApproved == isAccountNoApproved && isIbanApproved == false)
                {
                    ProcessHelper.NotificationScreen.ShowScreen("Seçmiş olduğunuz hesaba ait IBAN veya Hesap Numarası tanımı ERP banka hesapları arasında bulunamamıştır. Banka hesap kartlarını kontrolü sonrasında işleminize devam edebilirsiniz.", MessageBoxIcon.Information, MessageBoxButtons.OK);
                    return;
                }
            }

            _dashboard = _dashboard ?? ProcessHelper.Dashboard;
            // Invoke runs the delegate on the dashboard's UI thread and waits for it, so the form
            // is always created and shown on that thread, whichever thread called this method.
            _dashboard.Invoke(new MethodInvoker(delegate ()
            {
                // A null or disposed field leads to a new window. If a window is still open,
                // nothing happens: the new request and account list are dropped.
                if (AccountSummary?.IsDisposed ?? true)
                {
                    try
                    {
                        // The callback handed to the window calls NavigateToDashboard on the same
                        // dashboard that owns the window.
                        AccountSummary = new AccountSummary(request, accountInfo, accountInformationList, () =>
                        {
                            _dashboard.NavigateToDashboard();
                        });
                        AccountSummary.Show(_dashboard);
                    }
                    catch (Exception exception)
                    {
                        // Any splash form still open is closed before the error notice is shown.
                        // The failed window is then disposed, so the next call's IsDisposed check
                        // creates a fresh one.
                        DevExpress.XtraSplashScreen.SplashScreenManager.CloseForm(false);
                        ProcessHelper.NotificationScreen.ShowScreen("İşleminizi gerçekleştiremiyoruz. Lütfen daha sonra tekrar deneyiniz. ", MessageBoxIcon.Error, MessageBoxButtons.OK);
                        AccountSummary?.Dispose();
                        ProcessHelper.Log.Write($"Exception: {exception.Message}", LogStatus.Error, "OpenAccountSummary");
                    }
                }
            }));
        }
        internal string GetApproximateData(string dateRange)
        {
            return ProcessHelper.GetApproximateData(dateRange);
        }
        /// <summary>
        /// Shared by every call on this Logic instance. It holds the last window created, which may
        /// already be disposed.
        /// </summary>
        public AccountSummary AccountSummary = null;
    }
}
