/*
 * Wraps a typed payload with error and success messages that start empty rather than null.
 */
namespace welriDor.Common.Models;

public class ScriptGeneralResponse<T>
{
    public T Data { get; set; }

    public string ErrorMessage { get; set; } = string.Empty;

    public string SuccessMessage { get; set; } = string.Empty;
}
