/*
 * Savability states with Turkish Description labels; Savable is 0, so an unset value reads as
 * savable.
 */
using System.ComponentModel;

namespace welriDor.Common.Models.Enums
{
    public enum DbsSavableStatus
    {
        [Description("Kaydedilebilir")]
        Savable = 0,

        [Description("Kaydedilemez - Müşteri bulunamadı")]
        CustomerNotMatched = 1,

        [Description("Kaydedilemez - Daha önce bankaya gönderilmiş")]
        PreviouslySentToBank = 2
    }
}
