/*
 * Pairs a decimal Currency value with a UseDivOp flag; nothing here applies either one.
 */
namespace welriDor.Common.Models
{
    public class CurrencyAndOperation
    {
        public decimal Currency { get; set; }
        public bool UseDivOp { get; set; }
    }
}
