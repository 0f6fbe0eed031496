// Stands in for the Windows Phone 8 platform: colours, brushes, strokes and pictures, drawn with SkiaSharp.
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Windows.Shapes;
using SkiaSharp;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; private set; }

        public byte R { get; private set; }

        public byte G { get; private set; }

        public byte B { get; private set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }
    }

    public static class Colors
    {
        public static Color White => Color.FromArgb(255, 255, 255, 255);

        public static Color Black => Color.FromArgb(255, 0, 0, 0);

        public static Color Gray => Color.FromArgb(255, 128, 128, 128);

        public static Color Transparent => Color.FromArgb(0, 255, 255, 255);
    }

    public abstract class Brush
    {
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }

    public abstract class ImageSource
    {
    }

    public abstract class Transform
    {
    }

    public class PointCollection : List<Point>
    {
    }

    public enum PenLineCap
    {
        Flat
    }

    public enum PenLineJoin
    {
        Round
    }
}

namespace System.Windows.Shapes
{
    using System.Windows.Media;

    public class Polyline : FrameworkElement
    {
        public Brush Stroke { get; set; }

        public double StrokeThickness { get; set; } = 1;

        public PenLineCap StrokeStartLineCap { get; set; }

        public PenLineCap StrokeEndLineCap { get; set; }

        public PenLineJoin StrokeLineJoin { get; set; }

        public PointCollection Points { get; set; } = new PointCollection();
    }
}

namespace System.Windows.Media.Imaging
{
    public abstract class BitmapSource : ImageSource
    {
        /// <summary>
        /// The decoded or drawn picture; null until there is one.
        /// </summary>
        internal SKBitmap Pixels { get; set; }

        public int PixelWidth => Pixels?.Width ?? 0;

        public int PixelHeight => Pixels?.Height ?? 0;
    }

    public class BitmapImage : BitmapSource
    {
        public BitmapImage()
        {
        }

        /// <summary>
        /// A picture the app ships: "/Images/x.png" beside it, "/D02;component/..." inside its DLL.
        /// </summary>
        public BitmapImage(Uri uriSource)
        {
            // The picture at this URI is never loaded in this stub, so Pixels stays null, its
            // pixel size reads 0 and it is not drawn onto a WriteableBitmap, whereas Windows Phone
            // loads it.
            UriSource = uriSource;
        }

        public Uri UriSource { get; }

        public void SetSource(Stream streamSource)
        {
            Pixels = SKBitmap.Decode(streamSource);
        }
    }

    public class WriteableBitmap : BitmapSource
    {
        /// <summary>
        /// Draws the canvas as it shows: its background, then its pictures and strokes in order.
        /// </summary>
        public WriteableBitmap(UIElement element, Transform transform)
        {
            // The transform argument is ignored, and an element that is not a Canvas makes this
            // cast throw; Windows Phone renders any element and applies the transform.
            Canvas canvas = (Canvas)element;
            Pixels = new SKBitmap((int)canvas.Width, (int)canvas.Height);
            using (SKCanvas drawing = new SKCanvas(Pixels))
            {
                drawing.Clear(ToSkia(canvas.Background));
                foreach (UIElement child in canvas.Children)
                {
                    Image image = child as Image;
                    BitmapSource picture = image?.Source as BitmapSource;
                    if (picture?.Pixels != null)
                    {
                        // Every picture is drawn at the canvas origin, so its Canvas.Left and
                        // Canvas.Top are ignored, unlike Windows Phone.
                        drawing.DrawBitmap(picture.Pixels, SKRect.Create((float)image.Width, (float)image.Height));
                    }
                    if (child is Polyline line && line.Points.Count > 0)
                    {
                        using (SKPath path = ToPath(line.Points))
                        using (SKPaint paint = new SKPaint
                        {
                            Color = ToSkia(line.Stroke),
                            StrokeWidth = (float)line.StrokeThickness,
                            Style = SKPaintStyle.Stroke,
                            StrokeCap = SKStrokeCap.Butt,
                            StrokeJoin = SKStrokeJoin.Round,
                            IsAntialias = true
                        })
                        {
                            drawing.DrawPath(path, paint);
                        }
                    }
                }
            }
        }

        private static SKColor ToSkia(Brush brush)
        {
            Color color = (brush as SolidColorBrush)?.Color ?? Colors.Transparent;
            return new SKColor(color.R, color.G, color.B, color.A);
        }

        private static SKPath ToPath(PointCollection points)
        {
            SKPath path = new SKPath();
            path.MoveTo((float)points[0].X, (float)points[0].Y);
            for (int i = 1; i < points.Count; i++)
            {
                path.LineTo((float)points[i].X, (float)points[i].Y);
            }
            return path;
        }
    }

    public static class Extensions
    {
        /// <summary>
        /// Writes the bitmap as a JPEG scaled to targetWidth by targetHeight at the given quality.
        /// </summary>
        public static void SaveJpeg(this WriteableBitmap bitmap, Stream targetStream, int targetWidth, int targetHeight,
            int orientation, int quality)
        {
            using (SKBitmap scaled = bitmap.Pixels.Resize(new SKImageInfo(targetWidth, targetHeight), new SKSamplingOptions(SKFilterMode.Linear)))
            using (SKData data = scaled.Encode(SKEncodedImageFormat.Jpeg, quality))
            {
                data.SaveTo(targetStream);
            }
        }
    }
}
