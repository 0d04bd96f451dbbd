/*
 * Holds an image's pixel width and height, which are fixed when the object is built.
 */
namespace QuabeRex.UserControls
{
    /// <summary>
    /// 图像尺寸（像素）
    /// </summary>
    public class ImageSize
    {
        public ImageSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
    }
}
