using System;
using System.Globalization;
using System.Threading;
using fenmeLia.Process;
using fenmeLia.Settings;
using fenmeLia.VeldaTia;
using fenmeLia.VeldaTia.Enums;
using LPlugin;
using welriDor.Common;
using welriDor.Common.ExternalTables;

namespace fenmeLia.Tests.ProcessLayer
{
    /// <summary>
    /// Sets ProcessHelper's statics as the program does once the host has loaded the plug-in: the
    /// host stand-in over the shipped settings (its database is the test database), the settings
    /// read from it, the logs, the plug-in's tables and the caches of ERP cards.
    /// </summary>
    public sealed class ProcessFixture
    {
        public LogoPluginHost Host { get; } = new LogoPluginHost();

        public ProcessFixture()
        {
            AppHelper.Instance().Reset();
            AppHelper.Instance().Load(Host, "fenmeLia.AppInit", RestServiceType.LogoObjectsRestService);
            ProcessHelper.AppSettings = AppSettings.Instance;
            ProcessHelper.Log = new Log(ProcessHelper.AppSettings.LogLevel);
            ProcessHelper.PosLogger = new PosLog(ProcessHelper.AppSettings.LogLevel);
            ProcessHelper.VoucherTypeTable = VoucherType.Instance(ProcessHelper.AppSettings.DbInfo.Connection, ProcessHelper.Log, ProcessHelper.PosLogger);
            ProcessHelper.EhoSettingsTable = EhoSettings.Instance(ProcessHelper.AppSettings.DbInfo.Connection, ProcessHelper.Log);
            EHOKUR.Instance(ProcessHelper.AppSettings.DbInfo.Connection, ProcessHelper.Log);
            ProcessHelper.SetBnkHesSabits();
            ProcessHelper.SetCariSabits();
            ProcessHelper.SetCheckBills();
        }
    }

    /// <summary>
    /// A test of the Process layer: it runs in Turkish culture, as AppInit.ShowWidget sets it, and
    /// in the cloud service's collection, since some jobs ask the cloud for rates.
    /// </summary>
    [Xunit.Collection("CloudService")]
    public abstract class ProcessTest : Xunit.IClassFixture<ProcessFixture>, IDisposable
    {
        private readonly CultureInfo _culture = Thread.CurrentThread.CurrentCulture;

        protected ProcessTest()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("tr-TR");
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = _culture;
        }
    }
}
