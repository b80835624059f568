using System;
using System.Globalization;
using System.Threading;
using fenmeLia.VeldaTia;
using fenmeLia.VeldaTia.Enums;
using LPlugin;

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
            Dashboard.SetProcessHelper();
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
