/*
 * Holds an application-wide flag for whether the email is cached for Idm login.
 */
namespace welriDor.Common.Models;

public class GeneralAppSettings
{
    public bool CacheEmailForIdmLogin { get; set; }
}
