// Stand-in for the DevExpress image options of buttons and labels (ImageOptions.Image): own code written
// from the callers.
using System;
using System.Drawing;

namespace DevExpress.Utils
{
    public class ImageOptions
    {
        Image image;
        internal Action<Image> Changed;
        public Image Image { get => image; set { image = value; Changed?.Invoke(value); } }
    }
}
