using System;

namespace LanviVio.Norvitra.Effects
{
    /// <summary>
    /// Two-dimensional gradient (Perlin) noise over a fixed permutation, so the same position
    /// gives the same value on every run.
    /// </summary>
    public static class PerlinNoise
    {
        private static readonly int[] permutation = MakePermutation();

        private static int[] MakePermutation()
        {
            int[] p = new int[512];
            for (int i = 0; i < 256; i++)
            {
                p[i] = i;
            }
            // Shuffled by a fixed linear congruential sequence; the table is then repeated so
            // that lookups of up to 511 need no wrap.
            uint state = 12345;
            for (int i = 255; i > 0; i--)
            {
                state = state * 1664525 + 1013904223;
                int j = (int)((state >> 8) % (uint)(i + 1));
                int swap = p[i];
                p[i] = p[j];
                p[j] = swap;
            }
            Array.Copy(p, 0, p, 256, 256);
            return p;
        }

        /// <summary>
        /// Smooth noise within -1 to 1, zero on whole-number lattice points.
        /// </summary>
        public static double GetNoise2D(double x, double y)
        {
            double floorX = Math.Floor(x);
            double floorY = Math.Floor(y);
            int ix = (int)floorX & 255;
            int iy = (int)floorY & 255;
            x -= floorX;
            y -= floorY;
            double u = Fade(x);
            double v = Fade(y);

            int a = permutation[ix] + iy;
            int b = permutation[ix + 1] + iy;
            double bottom = Lerp(u, Gradient(permutation[a], x, y), Gradient(permutation[b], x - 1, y));
            double top = Lerp(u, Gradient(permutation[a + 1], x, y - 1), Gradient(permutation[b + 1], x - 1, y - 1));
            return Lerp(v, bottom, top);
        }

        private static double Fade(double t)
        {
            return t * t * t * (t * (t * 6 - 15) + 10);
        }

        private static double Lerp(double t, double a, double b)
        {
            return a + t * (b - a);
        }

        // Dot product of the offset with one of eight gradients picked by the hash.
        private static double Gradient(int hash, double x, double y)
        {
            switch (hash & 7)
            {
                case 0: return x + y;
                case 1: return -x + y;
                case 2: return x - y;
                case 3: return -x - y;
                case 4: return x;
                case 5: return -x;
                case 6: return y;
                default: return -y;
            }
        }
    }
}
