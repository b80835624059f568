// Stand-in for Marshal.ReleaseComObject as the plug-in calls it on the ERP's COM API objects: the stand-in's
// objects are plain managed objects, which Mono's Marshal refuses ("Value must be a Com object"). A real COM
// object is handed on to the runtime's Marshal; a stand-in object has nothing to release. The plug-in reaches
// it by a global using alias in its csproj.
namespace NetOpenX50
{
    public static class Marshal
    {
        public static int ReleaseComObject(object o)
        {
            return System.Runtime.InteropServices.Marshal.IsComObject(o) ? System.Runtime.InteropServices.Marshal.ReleaseComObject(o) : 0;
        }
    }
}
