/*
 * Lists the states a data row can be in; unset fields default to MissingInformation, which is 0,
 * while Unknown is 4.
 */
using System.ComponentModel;

namespace welriDor.Common.Models.Enums
{
    public enum DataStatus
    {
        [Description("Eksik Bilgi Bulunuyor")] MissingInformation,
        [Description("Kaydedilebilir")] Registrable,
        [Description("Eşlendi")] Paired,
        [Description("Aktarılmayacak")] NonTransferable,
        [Description("Bilinmiyor")] Unknown
    }
}
