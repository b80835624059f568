/*
 * Maps a TransactionVoucherType to a ModuleNr and key/value lists; NrMaps is a public field, not a
 * property like its siblings.
 */
using welriDor.Common.Models.Enums;
using System.Collections.Generic;

namespace welriDor.Common.Models
{
    public class EhoTigerFicheMap
    {
        public TransactionVoucherType voucherType { get; set; }
        public List<GenericKeyValue> NrMaps;
        public int ModuleNr { get; set; }
        public List<GenericKeyValue> DocTypeValues { get; set; }
    }
}
