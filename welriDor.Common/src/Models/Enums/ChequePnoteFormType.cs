/*
 * Names the four cheque and promissory-note form kinds, numbered 0 to 3, each with Turkish display
 * text.
 */
using System.ComponentModel;

namespace welriDor.Common.Models.Enums
{
    public enum ChequePnoteFormType
    {
        [Description("Müşteri Çekleri")] CustomerCheques,
        [Description("Kendi Çeklerimiz")] OwnCheques,
        [Description("Müşteri Senetleri")] CustomerPnotes,
        [Description("Kendi Senetlerimiz")] OwnPnotes
    }
}
