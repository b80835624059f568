// Stand-in for the DevExpress.XtraPrinting printing system that a grid's PrintInitialize event hands out:
// own code written from the callers. The grid's PDF export lays its pages out by these settings.
using System.Drawing.Printing;

namespace DevExpress.XtraPrinting
{
    public class PrintingSystemBase
    {
        public XtraPageSettings PageSettings { get; } = new XtraPageSettings();
        public PrintingDocument Document { get; } = new PrintingDocument();
    }

    /// <summary>Margins are in hundredths of an inch.</summary>
    public class XtraPageSettings
    {
        public int TopMargin { get; set; } = 100;
        public int LeftMargin { get; set; } = 100;
        public int RightMargin { get; set; } = 100;
        public int BottomMargin { get; set; } = 100;
        public bool Landscape { get; set; }
        public PaperKind PaperKind { get; set; } = PaperKind.Letter;
    }

    public class PrintingDocument
    {
        /// <summary>0: columns keep their widths; n: the content is scaled to fit n pages across.</summary>
        public int AutoFitToPagesWidth { get; set; }
    }
}
