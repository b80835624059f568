/*
 * Lists banks with explicit, non-sequential numbers and display names in Description; stored or
 * exchanged values depend on these numbers, so members must not be renumbered.
 */
using System.ComponentModel;

namespace welriDor.Common.Models.Enums
{
    /// <summary>
    /// Order of members does not matter here because every value is assigned; a number not listed
    /// casts to an unnamed value.
    /// </summary>
    public enum EhoBanks
    {
        [Description("İş Bankası")] IsBank = 64,
        [Description("Akbank")] Akbank = 46,
        [Description("Yapı Kredi")] YapiKredi = 67,
        [Description("Albaraka")] Albaraka = 203,
        [Description("Denizbank")] Denizbank = 134,
        [Description("Fibabank")] Fibabanka = 103,
        [Description("Garanti")] Garanti = 62,
        [Description("Vakıfbank")] Vakif = 15,
        [Description("Ziraat")] Ziraat = 10,
        [Description("Vakıf Katılım")] VakifKatilim = 210,
        [Description("TEB")] TEB = 32,
        [Description("Halkbank")] Halkbank = 12,
        [Description("KuveytTürk")] KuveytTurk = 205,
        [Description("Odeabank")] Odeabank = 146,
        [Description("Finasbank")] Finansbank = 111,
        [Description("Türkiye Finans")] TurkiyeFinans = 206,
        [Description("Şekerbank")] Sekerbank = 59,
        [Description("ING")] IngBank = 99,
        [Description("HSBC")] HsbcBank = 123
    }
}
