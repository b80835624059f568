/*
 * Holds a single string id and nothing else.
 */
namespace welriDor.Common.Models
{
    public class TransferReportModel
    {
        public string id { get; set; }
    }
}
