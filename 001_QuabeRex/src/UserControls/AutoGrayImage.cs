/*
 * An Image that shows its ImageSourcePath bitmap while enabled, and a Gray8 copy at 70% opacity
 * while disabled. Setting ImageSourcePath builds the gray copy, sets an opacity mask from the
 * original bitmap and reapplies the current enabled state. After that, each IsEnabled change swaps
 * Source between the two bitmaps.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace QuabeRex.UserControls
{
    public class AutoGrayImage : Image
    {
        /// <summary>
        /// Gray copy of ImageSourcePath, rebuilt each time that property changes; null when no
        /// source is set.
        /// </summary>
        FormatConvertedBitmap GrayedImage = null;
        public AutoGrayImage()
        {
            IsEnabledChanged += new DependencyPropertyChangedEventHandler(AutoGrayImage_IsEnabledChanged);
        }

        void AutoGrayImage_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Source = IsEnabled ? ImageSourcePath : GrayedImage;
            Opacity = IsEnabled ? 1.0 : 0.7;
        }
        public BitmapSource ImageSourcePath
        {
            get { return (BitmapSource)GetValue(ImageSourcePathProperty); }
            set { SetValue(ImageSourcePathProperty, value); }
        }
        public static readonly DependencyProperty ImageSourcePathProperty = DependencyProperty.Register("ImageSourcePath",
            typeof(BitmapSource), typeof(AutoGrayImage),
            new PropertyMetadata(null, new PropertyChangedCallback(OnImageSourcePathChanged)));
        static void OnImageSourcePathChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            AutoGrayImage image = sender as AutoGrayImage;
            if(image.ImageSourcePath == null)
            {
                image.GrayedImage = null;
            }
            else
            {
                // Gray8 has no alpha channel, so the original bitmap also becomes the opacity mask
                // to keep its transparent areas hidden in the gray version.
                image.GrayedImage = new FormatConvertedBitmap(image.ImageSourcePath, PixelFormats.Gray8, null, 0);
                image.OpacityMask = new ImageBrush(image.ImageSourcePath);
            }
            // Applies Source and Opacity for the current state at once; the handler never reads
            // its arguments, so default event args are enough.
            image.AutoGrayImage_IsEnabledChanged(image, default(DependencyPropertyChangedEventArgs));
        }
    }
}
