// Stand-in for HalconDotNet (outside machine-vision engine): HWindow, a graphics window of the
// engine. Nothing is drawn: the drawing and setting calls do nothing, except that the window
// remembers the last image shown in it, which is what a window dump returns.

namespace HalconDotNet
{
    /// <summary>A graphics window that draws nothing.</summary>
    public class HWindow
    {
        /// <summary>The last image passed to DispObj since the window was last cleared.</summary>
        internal HImage ShownImage { get; private set; }

        /// <summary>Shows an object; only an image is remembered.</summary>
        public void DispObj(HObject objectVal)
        {
            if (objectVal is HImage image && image.IsInitialized())
            {
                ShownImage = image;
            }
        }

        public void ClearWindow()
        {
            ShownImage = null;
        }

        public void SetDraw(string mode)
        {
        }

        public void SetColor(string color)
        {
        }

        public void SetLineStyle(HTuple style)
        {
        }

        public void SetLineWidth(double width)
        {
        }

        public void SetPart(HTuple row1, HTuple column1, HTuple row2, HTuple column2)
        {
        }

        public void DispText(HTuple text, string coordSystem, HTuple row, HTuple column, string color,
            HTuple genParamName, HTuple genParamValue)
        {
        }

        /// <summary>The window as a handle tuple, as the operators take it.</summary>
        public static implicit operator HTuple(HWindow window) => HTuple.FromValues(window);
    }
}
