using System.Drawing;
using System.IO;
using System.Linq.Expressions;


namespace Dornerix.ScanerSDK.Util
{
    public class ImageHelper
    {
        /// <summary>
        /// 将图片byte[]数据转换为Image
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static Image BytesToImage(byte[] buffer)
        {
            // A null buffer throws; a buffer that is not a supported image makes FromStream throw,
            // with image data validation on. The stream is left open: the image reads from it for
            // as long as it lives.
            MemoryStream ms = new MemoryStream(buffer);
            Image image = System.Drawing.Image.FromStream(ms,true);

            return image;
        }
        
    }
}
