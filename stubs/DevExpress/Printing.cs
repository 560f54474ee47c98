// Stand-in for DevExpress WinForms printing: a link draws its component into one image, shown in a print preview or exported.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid;

namespace DevExpress.XtraPrinting
{
    public enum PrintingSystemCommand { PageSetup, FitToPage }

    public enum ImageSizeMode { Squeeze, AutoSize }

    public interface IVisualBrick
    {
    }

    public class ImageBrick : IVisualBrick
    {
        public Image Image { get; set; }
        public RectangleF Rect { get; set; }
        public ImageSizeMode SizeMode { get; set; }

        internal void Draw(Graphics g)
        {
            float scale = SizeMode == ImageSizeMode.AutoSize ? 1 : Math.Min(1, Math.Min(Rect.Width / Image.Width, Rect.Height / Image.Height));
            g.DrawImage(Image, Rect.X, Rect.Y, Image.Width * scale, Image.Height * scale);
        }
    }

    /// <summary>Holds the document its link creates: one image of the component.</summary>
    public class PrintingSystem
    {
        internal Image Document { get; set; }
        internal PrintableComponentLink Link { get; set; }

        /// <summary>PageSetup asks the user for the orientation; pages are always fitted, so FitToPage has nothing left to do.</summary>
        public void ExecCommand(PrintingSystemCommand command)
        {
            if (command != PrintingSystemCommand.PageSetup || Link == null) return;
            using (var dialog = new PageSetupDialog { PageSettings = new PageSettings { Landscape = Link.Landscape } })
                if (dialog.ShowDialog() == DialogResult.OK) Link.Landscape = dialog.PageSettings.Landscape;
        }

        public void ExportToImage(Stream stream, ImageFormat format) => Document.Save(stream, format);
    }

    public class PrintableComponentLink
    {
        PrintingSystem printingSystem;

        public PrintingSystem PrintingSystem
        {
            get { return printingSystem; }
            set { printingSystem = value; value.Link = this; }
        }

        public IComponent Component { get; set; }
        public string PaperName { get; set; }
        public bool Landscape { get; set; }

        /// <summary>
        /// The cast limits this stub to a VGridControl and throws for any other component, whereas
        /// a DevExpress link prints any component that implements IPrintable.
        /// </summary>
        public void CreateDocument() => PrintingSystem.Document = ((VGridControl)Component).CreatePrintImage();

        /// <summary>Previews the component on pages of its width, scaled down to fit, one slice of its height a page.</summary>
        public void ShowPreviewDialog(IWin32Window owner)
        {
            CreateDocument();
            Image image = PrintingSystem.Document;
            int top = 0;
            using (var document = new PrintDocument())
            using (var dialog = new PrintPreviewDialog { Document = document })
            {
                document.DefaultPageSettings.Landscape = Landscape;
                foreach (PaperSize size in document.PrinterSettings.PaperSizes)
                    if (size.PaperName == PaperName) document.DefaultPageSettings.PaperSize = size;
                document.BeginPrint += (sender, e) => top = 0;
                document.PrintPage += (sender, e) =>
                {
                    Rectangle page = e.MarginBounds;
                    float scale = Math.Min(1f, (float)page.Width / image.Width);
                    int slice = Math.Min(image.Height - top, (int)(page.Height / scale));
                    e.Graphics.DrawImage(image, new RectangleF(page.X, page.Y, image.Width * scale, slice * scale),
                        new RectangleF(0, top, image.Width, slice), GraphicsUnit.Pixel);
                    top += slice;
                    e.HasMorePages = top < image.Height;
                };
                // The preview here is the Windows Forms PrintPreviewDialog rather than the
                // DevExpress preview form.
                dialog.ShowDialog(owner);
            }
        }
    }
}
