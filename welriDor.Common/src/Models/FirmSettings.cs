/*
 * Groups a firm's notification flags, slip settings list, bank process types and currency
 * settings; ComposedFirmSettings wraps it together with an error message.
 */
using System.Collections.Generic;

namespace welriDor.Common.Models
{
    public class FirmSettings
    {
        public NotificationSettings NotificationSettings { get; set; }

        public List<SlipSettings> SlipSettings { get; set; }

        public List<BankProcType> BankProcTypes { get; set; }

        public CurrencySettings CurrencySettings { get; set; }
    }
}
