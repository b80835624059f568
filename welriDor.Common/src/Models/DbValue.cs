/*
 * Keeps three string forms of one database value, Value, RealValue and SetValue, with no logic
 * linking them.
 */
namespace welriDor.Common.Models;

public class DbValue
{
    public string Value { get; set; }

    public string RealValue { get; set; }

    public string SetValue { get; set; }
}
