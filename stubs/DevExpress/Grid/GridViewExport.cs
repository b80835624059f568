// Stand-in for DevExpress.XtraGrid.Views.Grid.GridView (continued): ExportToPdf and ExportToXlsx write the
// shown rows and the printable shown columns, the PDF through PDFsharp (pages laid out by the printing system
// that PrintInitialize hands out), the XLSX through the Open XML SDK. Own code written from the callers.
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraPrinting;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        /// <summary>An exported column: null Column is the check-box selector.</summary>
        class ExportColumn { public GridColumn Column; public string Caption; public double Width; }

        List<ExportColumn> ExportColumns()
        {
            var list = new List<ExportColumn>();
            if (HasSelector && OptionsSelection.ShowCheckBoxSelectorInPrintExport == DefaultBoolean.True)
                list.Add(new ExportColumn { Caption = "", Width = OptionsSelection.CheckBoxSelectorColumnWidth });
            list.AddRange(VisibleColumns.Where(c => c.OptionsColumn.Printable != DefaultBoolean.False)
                .Select(c => new ExportColumn { Column = c, Caption = c.GetCaption(), Width = c.Width }));
            return list;
        }

        string ExportText(object row, ExportColumn column) => column.Column == null ? (selected.Contains(row) ? "X" : "") : GetDisplayText(row, column.Column);

        PrintingSystemBase InitializePrinting()
        {
            var printingSystem = new PrintingSystemBase();
            PrintInitialize?.Invoke(this, new PrintInitializeEventArgs(printingSystem));
            return printingSystem;
        }

        public void ExportToPdf(string filePath)
        {
            // Only the paper kind, orientation and four margins of these settings are read;
            // everything else the PrintInitialize handler sets on the printing system is ignored,
            // unlike DevExpress, whose printing system lays out the exported document itself.
            var settings = InitializePrinting().PageSettings;
            var columns = ExportColumns();
            var header = RtfToText(OptionsPrint.RtfPageHeader).Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Trim() != "").ToList();
            if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new ExportFontResolver();

            // Any paper kind other than A4 is laid out at Letter size (612 by 792 points), unlike
            // DevExpress, which prints on the chosen paper's own size.
            var size = PaperSize(settings.PaperKind);
            double pageWidth = settings.Landscape ? size.Height : size.Width, pageHeight = settings.Landscape ? size.Width : size.Height;
            double left = settings.LeftMargin * 0.72, top = settings.TopMargin * 0.72;
            double contentWidth = pageWidth - left - settings.RightMargin * 0.72, bottom = pageHeight - settings.BottomMargin * 0.72;
            // Screen pixels are 3/4 of a point; wider content shrinks to the page width (AutoWidth also stretches it).
            double total = columns.Sum(c => c.Width * 0.75);
            double scale = total > 0 && (OptionsPrint.AutoWidth || total > contentWidth) ? contentWidth / total : 1;
            double fontSize = Math.Max(3, 8 * Math.Min(scale, 1.25)), rowHeight = fontSize * 1.7;
            // The cell font is DejaVu Sans (or Arial) at 8 points times the scale, kept between 3
            // and 10 points, rather than the fonts of the view's print appearances that DevExpress
            // uses.
            var font = new XFont(ExportFontResolver.Family, fontSize);
            var bold = new XFont(ExportFontResolver.Family, fontSize, XFontStyleEx.Bold);
            var headerFont = new XFont(ExportFontResolver.Family, 10);

            using (var document = new PdfDocument())
            {
                XGraphics gfx = null;
                double y = 0;
                void NewPage()
                {
                    gfx?.Dispose();
                    var page = document.AddPage();
                    page.Width = XUnit.FromPoint(pageWidth);
                    page.Height = XUnit.FromPoint(pageHeight);
                    gfx = XGraphics.FromPdfPage(page);
                    y = top;
                    foreach (var line in header) { gfx.DrawString(line, headerFont, XBrushes.Black, new XRect(left, y, contentWidth, 14), XStringFormats.TopLeft); y += 14; }
                    if (header.Count > 0) y += 4;
                    gfx.DrawRectangle(XBrushes.Gainsboro, left, y, columns.Sum(c => c.Width * 0.75 * scale), rowHeight);
                    DrawRow(gfx, columns.Select(c => c.Caption).ToList(), bold, y, true);
                    y += rowHeight;
                }
                void DrawRow(XGraphics g, List<string> texts, XFont f, double rowTop, bool caption)
                {
                    double x = left;
                    for (int i = 0; i < columns.Count; i++)
                    {
                        double w = columns[i].Width * 0.75 * scale;
                        g.DrawRectangle(XPens.Silver, x, rowTop, w, rowHeight);
                        var far = !caption && columns[i].Column?.AppearanceCell.TextOptions.HAlignment == HorzAlignment.Far;
                        var text = Fit(g, texts[i], f, w - 3);
                        g.DrawString(text, f, XBrushes.Black, new XRect(x + 1.5, rowTop, w - 3, rowHeight), far ? XStringFormats.CenterRight : XStringFormats.CenterLeft);
                        x += w;
                    }
                }

                NewPage();
                for (int r = 0; r < rows.Count; r++)
                {
                    if (y + rowHeight > bottom) NewPage();
                    if (OptionsPrint.EnableAppearanceOddRow && r % 2 == 1)
                        gfx.DrawRectangle(XBrushes.WhiteSmoke, left, y, columns.Sum(c => c.Width * 0.75 * scale), rowHeight);
                    DrawRow(gfx, columns.Select(c => ExportText(rows[r], c)).ToList(), font, y, false);
                    y += rowHeight;
                }
                gfx.Dispose();
                document.Save(filePath);
            }
        }

        /// <summary>The text cut so that it fits the width.</summary>
        static string Fit(XGraphics gfx, string text, XFont font, double width)
        {
            if (string.IsNullOrEmpty(text) || gfx.MeasureString(text, font).Width <= width) return text ?? "";
            int lo = 0, hi = text.Length;
            while (lo < hi)
            {
                int mid = (lo + hi + 1) / 2;
                if (gfx.MeasureString(text.Substring(0, mid), font).Width <= width) lo = mid; else hi = mid - 1;
            }
            return text.Substring(0, lo);
        }

        /// <summary>The paper's size in points, portrait: A4 or else Letter.</summary>
        static (double Width, double Height) PaperSize(PaperKind kind) => kind == PaperKind.A4 ? (595, 842) : (612, 792);

        /// <summary>The plain text of an RTF header; a text that is no RTF stays as it is.</summary>
        static string RtfToText(string rtf)
        {
            if (string.IsNullOrEmpty(rtf) || !rtf.TrimStart().StartsWith(@"{\rtf")) return rtf ?? "";
            using (var box = new RichTextBox { Rtf = rtf }) return box.Text;
        }

        public void ExportToXlsx(string filePath)
        {
            InitializePrinting();
            var columns = ExportColumns();
            using (var document = SpreadsheetDocument.Create(filePath, SpreadsheetDocumentType.Workbook))
            {
                var workbook = document.AddWorkbookPart();
                workbook.Workbook = new Workbook();
                var styles = workbook.AddNewPart<WorkbookStylesPart>();
                // Style 1: a date (number format 14); style 2: a bold caption.
                styles.Stylesheet = new Stylesheet(
                    new Fonts(new Font(), new Font(new Bold())),
                    new Fills(new Fill(new PatternFill { PatternType = PatternValues.None }), new Fill(new PatternFill { PatternType = PatternValues.Gray125 })),
                    new Borders(new Border()),
                    new CellStyleFormats(new CellFormat()),
                    new CellFormats(new CellFormat(), new CellFormat { NumberFormatId = 14, ApplyNumberFormat = true }, new CellFormat { FontId = 1, ApplyFont = true }),
                    new CellStyles(new CellStyle { Name = "Normal", FormatId = 0, BuiltinId = 0 }));

                var sheetData = new SheetData();
                var captions = new Row();
                foreach (var c in columns) captions.Append(TextCell(c.Caption, 2));
                sheetData.Append(captions);
                foreach (var row in rows)
                {
                    var line = new Row();
                    foreach (var c in columns)
                    {
                        var value = c.Column == null ? null : Property(row, c.Column.FieldName)?.GetValue(row);
                        if (value is DateTime d) line.Append(new Cell { CellValue = new CellValue(d.ToOADate().ToString(CultureInfo.InvariantCulture)), StyleIndex = 1 });
                        else if (value != null && !(value is Enum) && (value is decimal || value is double || value is float || value is int || value is long || value is short))
                            line.Append(new Cell { DataType = CellValues.Number, CellValue = new CellValue(Convert.ToString(value, CultureInfo.InvariantCulture)) });
                        else line.Append(TextCell(ExportText(row, c), 0));
                    }
                    sheetData.Append(line);
                }

                var worksheet = workbook.AddNewPart<WorksheetPart>();
                var widths = new DocumentFormat.OpenXml.Spreadsheet.Columns(columns.Select((c, i) => new Column { Min = (uint)i + 1, Max = (uint)i + 1, Width = Math.Max(2, c.Width / 7.0), CustomWidth = true }));
                worksheet.Worksheet = new Worksheet(widths, sheetData);
                workbook.Workbook.AppendChild(new Sheets(new Sheet { Id = workbook.GetIdOfPart(worksheet), SheetId = 1, Name = "Sheet1" }));
                workbook.Workbook.Save();
            }
        }

        static Cell TextCell(string text, uint style) => new Cell { DataType = CellValues.InlineString, InlineString = new InlineString(new Text(text ?? "")), StyleIndex = style };

        /// <summary>Hands PDFsharp the DejaVu Sans font files (Debian's fonts-dejavu-core), or Arial under Windows.</summary>
        class ExportFontResolver : IFontResolver
        {
            internal const string Family = "DejaVu Sans";

            static readonly string[] Regular = { "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arial.ttf") };
            static readonly string[] Bold = { "/usr/share/fonts/truetype/dejavu/DejaVuSans-Bold.ttf", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arialbd.ttf") };

            public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic) => new FontResolverInfo(isBold ? "bold" : "regular");

            public byte[] GetFont(string faceName)
            {
                var path = (faceName == "bold" ? Bold : Regular).FirstOrDefault(File.Exists) ?? throw new FileNotFoundException("No font file for the PDF export: install fonts-dejavu-core.");
                return File.ReadAllBytes(path);
            }
        }
    }
}
