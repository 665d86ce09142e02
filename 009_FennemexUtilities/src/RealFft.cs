/*
 * Radix-2 FFT on parallel arrays of real and imaginary doubles, both changed in place. The
 * constructor checks the size and fills half-length cosine and sine tables for e^(-j2πi/n).
 * Transform reorders both arrays into bit-reversed order, then runs m butterfly stages that read
 * those tables. The tables depend only on n, so one instance can serve repeated transforms of that
 * size.
 */
using System;

namespace Fennemex.Utilities
{
    /// <summary>
    /// In-place radix-2 FFT on separate real and imaginary arrays. Both must hold at least n
    /// values, and n must be a power of two; otherwise the constructor throws.
    /// </summary>
    public class RealFft
    {
        private int n;
        int m;
        private double[] cos;
        private double[] sin;
        public RealFft(int n)
        {
            int i;

            this.n = n;
            // m is log2(n) truncated. For n=8, m is 3 and 1<<3 matches; for n=6, m is 2 and 4≠6,
            // so the constructor throws.
            m = (int)(Math.Log(n) / Math.Log(2));

            if (n != 1 << m)
            {
                Console.Out.WriteLine("FFT变换中作变换的数据点的数目应该是2的次幂!");
                throw new ArgumentException("n must be a power of two.", nameof(n));
            }

            cos = new double[n / 2];
            sin = new double[n / 2];

            for (i = 0; i < n / 2; i++)
            {
                cos[i] = Math.Cos(-2.0f * Math.PI * i / n);
                sin[i] = Math.Sin(-2.0f * Math.PI * i / n);
            }

        }

        public void Transform(double[] x, double[] y)
        {
            int i, j, k, l, it;
            double xt, yt, wr, wi;

            j = 0;   

            // j is incremented in reversed bit order. For n=8: i=1 gives j=4 (swap), i=2 gives j=2
            // (no swap) and i=3 gives j=6 (swap). Testing i<j swaps each pair only once.
            for (i = 1; i < n - 1; i++)
            {
                k = n / 2;

                while (k <= j)
                {
                    j = j - k;
                    k /= 2;  
                }

                j = j + k;

                if (i < j)
                {
                    xt = x[j];
                    x[j] = x[i];
                    x[i] = xt;

                    yt = y[j];
                    y[j] = y[i];
                    y[i] = yt;
                }
            }

            long L = 1;
            long tempL;

            // In each stage, k is the butterfly half-span and L the group span, doubling from 2 up
            // to n.
            for (l = 0; l < m; l++)
            {
                k = (int)L;
                L = L * 2;
                it = 0;

                for (j = 0; j < k; j++)
                {
                    wr = cos[it];
                    wi = sin[it];
                    // The table index steps by n/(2k). For n=8 at l=0 only it=0 is used; at l=2 it
                    // runs 0 to 3.
                    it += 1 << (m - l - 1);

                    for (i = j; i < n; i += (int)L)
                    {
                        // The butterfly multiplies the lower element by the twiddle (wr, wi), then
                        // stores the difference at i+k and the sum at i.
                        tempL = i + k;
                        xt = wr * x[tempL] - wi * y[tempL];
                        yt = wi * x[tempL] + wr * y[tempL];

                        x[tempL] = x[i] - xt;
                        y[tempL] = y[i] - yt;

                        x[i] = x[i] + xt;
                        y[i] = y[i] + yt;
                    }
                }
            }
        }
    }
}
