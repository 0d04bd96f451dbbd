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
            // with image data validation on.
            MemoryStream ms = new MemoryStream(buffer);
            Image image = System.Drawing.Image.FromStream(ms,true);
            ms.Close();

            return image;
        }
        
    }
}
