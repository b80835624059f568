/*
 * Pairs a list of Ids with a single IsNoneTransferable flag.
 */
using System.Collections.Generic;

namespace welriDor.Common.Models.Visa
{
    public class VisaNonTransferableResponse
    {
        public List<string> Ids { get; set; }
        public bool IsNoneTransferable { get; set; }
    }
}
