/*
 * Holds a package's type, dates and expiry day counts along with one alert message and one
 * notification message per package type, and picks the texts for the current PackageType.
 * GetAlertSentences splits the chosen alert message on semicolons into separate sentences, while
 * GetNotificationSentence returns the chosen notification message whole.
 */
using System;
using System.Collections.Generic;

namespace welriDor.Common.Models;

public class PackageModel
{
    /// <summary>
    /// 0 Demo
    /// 1 Monthly
    /// 2 Annual
    /// </summary>
    public int PackageType { get; set; }

    public DateTime? StartDate { get; set; }

    public DateTime? EndDate { get; set; }

    public int PackageExpiryAlertDay { get; set; }

    public int PackageExpiryNotificationDay { get; set; }

    public string DemoPackageExpiryAlertMessage { get; set; }

    public string MonthlyPackageExpiryAlertMessage { get; set; }

    public string AnnualPackageExpiryAlertMessage { get; set; }

    public string DemoPackageExpiryNotificationMessage { get; set; }

    public string MonthlyPackageExpiryNotificationMessage { get; set; }

    public string AnnualPackageExpiryNotificationMessage { get; set; }

    public List<string> GetAlertSentences()
    {
        // Capacity 3 is only a starting size; messages with more parts still fit.
        List<string> result = new List<string>(3);
        switch (PackageType)
        {
            case 1:
                result.AddRange(MonthlyPackageExpiryAlertMessage.Split(';'));
                break;
            case 2:
                result.AddRange(AnnualPackageExpiryAlertMessage.Split(';'));
                break;
            // Any value other than 1 or 2, not only 0, falls back to the demo message, and a null
            // selected message makes Split throw. Example: PackageType 1 with "A;B" gives the list
            // A, B.
            default: // 0
                result.AddRange(DemoPackageExpiryAlertMessage.Split(';'));
                break;
        }

        return result;
    }

    /// <summary>
    /// Uses the same type mapping as GetAlertSentences: 1 monthly, 2 annual, anything else demo; a
    /// null message is returned as null.
    /// </summary>
    public string GetNotificationSentence()
    {
        string result;
        switch (PackageType)
        {
            case 1:
                result = MonthlyPackageExpiryNotificationMessage;
                break;
            case 2:
                result = AnnualPackageExpiryNotificationMessage;
                break;
            default:
                result = DemoPackageExpiryNotificationMessage;
                break;
        }

        return result;
    }
}
