/*
 * Holds the identity, firm and product details of a signed-in user, together with credentials and
 * tokens, as one bag of settable properties with no logic of its own.
 */
namespace welriDor.Common.Models;

public class AuthUserModel
{
    public string FirmLogicalRef { get; set; }

    public string FirmTitle { get; set; }

    public string FirmName { get; set; }

    public string UserName { get; set; }

    public string FirmPhone { get; set; }

    public string FirmVKN { get; set; }

    public ProductType ProductType { get; set; }

    public string ProductVersion { get; set; }

    public string ProductAppVersion { get; set; }

    public string ErpType { get; set; }

    /// <summary>
    /// Defaults to true, so a new instance counts as coming from the ERP side unless a caller sets
    /// it to false.
    /// </summary>
    public bool IsFromERP { get; set; } = true;

    public string FirmIdendity { get; set; }

    public string Password { get; set; }

    public string AppSerial { get; set; }

    public string AccessToken { get; set; }

    public string ClientIp { get; set; }

    public string IdmToken { get; set; }

    public string IdmUserId { get; set; }

    public string TenantId { get; set; }
}
