/*
 * A string key/value pair whose only constructor requires both values; both stay settable
 * afterwards.
 */
namespace welriDor.Common.Models
{
    public class GenericKeyValue
    {
        public GenericKeyValue(string key, string value)
        {
            Key = key;
            Value = value;
        }
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
