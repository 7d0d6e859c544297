/*
 * Resizes images with System.Drawing. MakeSmallImg maps virtual paths through the current request
 * and shrinks the image proportionally. MakeHighPicture works on physical paths, stretches the
 * image to an exact size and saves it as JPEG at a chosen quality.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Web;

/// <summary>
/// 图片缩放与缩略图
/// </summary>
public class ImgHelper
{
    /// <summary>
    /// 按比例缩小到 maxWidth x maxHeight 以内（虚拟路径）
    /// </summary>
    public static void MakeSmallImg(string srcVirtual, string dstVirtual, int maxWidth, int maxHeight)
    {
        string dst = HttpContext.Current.Server.MapPath(dstVirtual);
        Directory.CreateDirectory(Path.GetDirectoryName(dst));
        using (Image src = Image.FromFile(HttpContext.Current.Server.MapPath(srcVirtual)))
        {
            // The scale is capped at 1, so smaller images are never enlarged; for example a
            // 1600x1200 source with limits 400x400 gives min(0.25, 0.333) = 0.25 and a 400x300
            // result.
            double scale = Math.Min(1.0, Math.Min((double)maxWidth / src.Width, (double)maxHeight / src.Height));
            // Math.Max keeps each side at least one pixel when truncation of a very thin image
            // would give zero.
            int w = Math.Max(1, (int)(src.Width * scale));
            int h = Math.Max(1, (int)(src.Height * scale));
            using (Bitmap bmp = new Bitmap(w, h))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.DrawImage(src, 0, 0, w, h);
                }
                // The destination extension picks the format: .png in any case saves as PNG, and
                // every other extension saves as JPEG.
                bmp.Save(dst, Path.GetExtension(dst).ToLower() == ".png" ? ImageFormat.Png : ImageFormat.Jpeg);
            }
        }
    }

    /// <summary>
    /// 生成固定大小的高质量 JPEG 缩略图（物理路径）
    /// </summary>
    public static void MakeHighPicture(string srcPhysical, string dstPhysical, int width, int height, int quality)
    {
        using (Image oldimage = Image.FromFile(srcPhysical))
        using (Image image = oldimage.GetThumbnailImage(width, height, () => true, IntPtr.Zero))
        using (Bitmap bitmap = new Bitmap(image))
        {
            ImageCodecInfo ici = null;
            // The loop keeps the last encoder whose MIME type is image/jpeg.
            foreach (ImageCodecInfo i in ImageCodecInfo.GetImageEncoders())
            {
                if (i.MimeType == "image/jpeg")
                {
                    ici = i;
                }
            }
            EncoderParameters ep = new EncoderParameters(1);
            ep.Param[0] = new EncoderParameter(Encoder.Quality, (long)quality);
            bitmap.Save(dstPhysical, ici, ep);
        }
    }
}
