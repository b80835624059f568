/*
 * Round-trips a setting through the EHOSETTINGS table, which Instance is expected to create.
 * InsertUpdate writes in the background, so every read waits through Db.WaitFor. A second call
 * with the same key must update the single row, not add another. A fresh GUID key keeps each run's
 * row apart from the others in the shared database.
 */
using System;
using welriDor.Common.ExternalTables;
using Xunit;

namespace fenmeLia.Tests.ExternalTables
{
    public class EhoSettingsTests
    {
        [Fact]
        public void InsertUpdate_stores_a_setting_that_the_selects_give_back_and_a_second_call_updates_it()
        {
            var settings = EhoSettings.Instance(Db.Connection, Db.Log);
            Assert.True(Db.TableExists("EHOSETTINGS"));
            var key = "Theme-" + Guid.NewGuid().ToString("N");

            settings.InsertUpdate(new EhoSettingsModel { SettingKey = key, SettingValue = "Dark" });
            Assert.True(Db.WaitFor(() => settings.SelectByKey(key)?.SettingValue == "Dark"));
            var stored = Assert.Single(settings.SelectAll(), s => s.SettingKey == key);
            Assert.Equal("Dark", stored.SettingValue);
            // ModifiedDate is expected to be stamped with the current time on each write.
            Assert.True((DateTime.Now - stored.ModifiedDate).TotalMinutes < 1);

            settings.InsertUpdate(new EhoSettingsModel { SettingKey = key, SettingValue = "Light" });
            Assert.True(Db.WaitFor(() => settings.SelectByKey(key)?.SettingValue == "Light"));
            Assert.Single(settings.SelectAll(), s => s.SettingKey == key);
        }
    }
}
