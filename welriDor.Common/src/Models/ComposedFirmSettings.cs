/*
 * Pairs a FirmSettings object with an error message, so settings and failure text can be returned
 * in one object.
 */
namespace welriDor.Common.Models;

public class ComposedFirmSettings
{
    public FirmSettings FirmSettings { get; set; }

    public string ErrorMessage { get; set; }
}
