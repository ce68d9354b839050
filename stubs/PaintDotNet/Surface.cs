// Stand-in for the host's PaintDotNet types that the plug-in calls: a surface of real 32-bit
// BGRA pixels with a bilinear sampler, the render arguments and the selection region.
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace PaintDotNet
{
    [StructLayout(LayoutKind.Sequential)]
    public struct ColorBgra
    {
        public byte B;
        public byte G;
        public byte R;
        public byte A;
    }

    public unsafe sealed class Surface
    {
        private readonly ColorBgra[] pixels;
        private readonly ColorBgra* scan0;
        private GCHandle handle;

        public Surface(int width, int height)
        {
            Width = width;
            Height = height;
            pixels = new ColorBgra[width * height];
            handle = GCHandle.Alloc(pixels, GCHandleType.Pinned);
            scan0 = (ColorBgra*)handle.AddrOfPinnedObject();
        }

        ~Surface()
        {
            handle.Free();
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public Rectangle Bounds { get { return new Rectangle(0, 0, Width, Height); } }

        public ColorBgra this[int x, int y]
        {
            // No bounds check here: an x of Width reads the first pixel of the next row. The
            // host's Surface instead throws for a point off the surface.
            get { return pixels[y * Width + x]; }
            set { pixels[y * Width + x] = value; }
        }

        public ColorBgra* GetPointAddressUnchecked(int x, int y)
        {
            return scan0 + y * Width + x;
        }

        /// <summary>
        /// Blends the four pixels around (x, y), after clamping the position to the surface.
        /// </summary>
        public ColorBgra GetBilinearSample2Clamped(float x, float y)
        {
            x = Math.Min(Math.Max(x, 0), Width - 1);
            y = Math.Min(Math.Max(y, 0), Height - 1);
            int x0 = (int)x, y0 = (int)y;
            int x1 = Math.Min(x0 + 1, Width - 1), y1 = Math.Min(y0 + 1, Height - 1);
            float fx = x - x0, fy = y - y0;
            ColorBgra p00 = this[x0, y0], p10 = this[x1, y0], p01 = this[x0, y1], p11 = this[x1, y1];
            ColorBgra result;
            result.B = Blend(p00.B, p10.B, p01.B, p11.B, fx, fy);
            result.G = Blend(p00.G, p10.G, p01.G, p11.G, fx, fy);
            result.R = Blend(p00.R, p10.R, p01.R, p11.R, fx, fy);
            result.A = Blend(p00.A, p10.A, p01.A, p11.A, fx, fy);
            return result;
        }

        private static byte Blend(byte p00, byte p10, byte p01, byte p11, float fx, float fy)
        {
            float top = p00 + (p10 - p00) * fx;
            float bottom = p01 + (p11 - p01) * fx;
            return (byte)(top + (bottom - top) * fy + 0.5f);
        }
    }

    public class RenderArgs
    {
        public RenderArgs(Surface surface)
        {
            Surface = surface;
        }

        public Surface Surface { get; private set; }
    }

    public class PdnRegion
    {
        private readonly Rectangle bounds;

        public PdnRegion(Rectangle bounds)
        {
            this.bounds = bounds;
        }

        public Rectangle GetBoundsInt()
        {
            return bounds;
        }
    }
}
