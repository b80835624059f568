/*
 * Describes one payment with its sender and receiver bank details, amount, currency and
 * description, plus fiche fields: number, line number, date kept as text, and integer fiche and
 * payment types.
 */
namespace welriDor.Common.Models;

public class PayableFicheModel
{
    public string Bank { get; set; }

    public string BankCode { get; set; }

    public string TransactionType { get; set; }

    public string SenderIban { get; set; }

    public string BankAccountName { get; set; }

    public string ReceiverTitle { get; set; }

    public string ReceiverBankCode { get; set; }

    public string ReceiverIban { get; set; }

    public decimal Amount { get; set; }

    public string Currency { get; set; }

    public string Description { get; set; }

    // Fiş Alanları
    public string FicheNo { get; set; }
    public int FicheLineNr { get; set; }
    public string FicheDate { get; set; }
    public int FicheType { get; set; }
    public int PaymentType { get; set; }
}
