/*
 * Holds one EHOSETTINGS row as read or written by EhoSettings.
 */
namespace welriDor.Common.ExternalTables
{
    public class EhoSettingsModel
    {
        public string SettingKey { get; set; }
        public string SettingValue { get; set; }
        public System.DateTime ModifiedDate { get; set; }
    }
}
