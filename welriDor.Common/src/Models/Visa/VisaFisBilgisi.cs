/*
 * Holds the ERP fiche number and coding fields for one transaction, with a DataStatus and its
 * text.
 */
using welriDor.Common.Models.Enums;

namespace welriDor.Common.Models.Visa
{
    public class VisaFisBilgisi
    {
        public string ErpFicheNo { get; set; }
        public string TransactionId { get; set; }
        public string ErpBankCode { get; set; }
        public string ErpCustomerCode { get; set; }
        public string AccountingCode { get; set; }
        public string ProjectCode { get; set; }
        public string Workplace { get; set; }
        public string Department { get; set; }
        public string AuthCode { get; set; }
        public string SalesmanCode { get; set; }
        public string SpeCode { get; set; }

        public DataStatus Status { get; set; }
        public string StatusText { get; set; }



        /// <summary>
        /// Sets Status to DataStatus.Unknown explicitly, so a new instance reads Unknown whatever
        /// number that member has in the enum.
        /// </summary>
        public VisaFisBilgisi()
        {
            Status = DataStatus.Unknown;
        }
    }
}
