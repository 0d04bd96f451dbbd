// Stand-in for HalconDotNet (outside machine-vision engine): HSmartWindowControlWPF, the WPF
// control that hosts an engine window. Here it is an empty control that takes part in layout
// (so ActualWidth and ActualHeight are real) and shows nothing.

using System.Windows.Controls;

namespace HalconDotNet
{
    /// <summary>A WPF control holding one <see cref="HWindow"/>.</summary>
    public class HSmartWindowControlWPF : Control
    {
        /// <summary>The window of this control.</summary>
        public HWindow HalconWindow { get; } = new HWindow();
    }
}
