/*
 * Plain data holder pairing a code with a list of bank IBAN strings.
 */
using System.Collections.Generic;

namespace fenmeLia.Models
{
    public class CardModelIban
    {
        public string Code { get; set; }
        public List<string> BankIbans { get; set; }
    }
}
