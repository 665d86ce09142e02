/*
 * Computes an in-place radix-2 discrete Fourier transform of a Complex array. Entries are first
 * reordered by bit-reversed index, then combined in log2(N) butterfly stages using twiddle factors
 * from zq_Wn_i.
 */
using System;

namespace Fennemex.Utilities
{
    public class FastFourierTransform
    {
        public static void ComputeFft(int N, Complex[] f)
        {
            Complex a = new Complex();
            Complex b = new Complex();
            int j = 0;
            int i = 0;
            int m = 0;
            int o = 0;
            int p = 0;
            int r = 0;
            int s = 0;
            int x = 0;
            int y = 0;
            int q = 0;
            int kk = 0;

            // s ends as log2(N), so N = 8 gives 3. N must be a power of two of at least 2.
            j = N;
            s = 1;
            while ((j = j / 2) != 1)
            {
                s++;
            }

            // i tracks the bit-reversed value of j. Swapping only when j < i exchanges each pair
            // once; N = 8 swaps 1 with 4.
            for (j = 1, i = N / 2; j <= N - 2; j++)
            {
                if (j < i)
                {
                    a = f[i];
                    f[i] = f[j];
                    f[j] = a;
                }
                m = N / 2;
                while (m <= i)
                {
                    i -= m;
                    m /= 2;
                }
                i += m;
            }

            for (kk = 1; kk <= s; kk++)
            {
                // Stage kk merges halves of size y into blocks of size x, and r steps by N/x.
                x = (int)Math.Pow(2, kk);
                y = x / 2;
                for (p = 1; p <= y; p++)
                {
                    r = (p - 1) * (int)Math.Pow(2, s - kk);
                    for (o = p - 1; o < N - 1; o += x)
                    {
                        q = o + y;
                        zq_Wn_i(N, r, b, 1);
                        a = f[q] * b;
                        f[q] = f[o] - a;
                        f[o] = f[o] + a;
                    }
                }
            }
        }

        private static void zq_Wn_i(int n, int i, Complex Wn, int flag)
        {
            Wn.Real = Math.Cos(2 * Math.PI * i / n);
            if (flag == 0)
            {
                Wn.Imag = Math.Sin(2 * Math.PI * i / n);
            }
            else if (flag == 1)
            {
                // Flag 1 negates the sine, giving the forward-transform factor e^(-2πi·i/n).
                Wn.Imag = -Math.Sin(2 * Math.PI * i / n);
            }
            return;
        }
    }
}
