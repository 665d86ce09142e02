/*
 * Radix-2 decimation-in-time FFT on Complex arrays whose length is given to the constructor. The
 * constructor precomputes N twiddle factors. Transform first bit-reverses the array with
 * ReverseOder and then runs log2(N) butterfly stages, overwriting the array's elements in place.
 */
using System;

namespace Fennemex.Utilities
{
    public class ComplexFft
    {
        private int num;
        private Complex[] W;

        public ComplexFft(int N)
        {
            W = initW(N);
            num = N;
        }

        private Complex[] initW(int N)
        {
            int k;
            double y;
            double x;
            Complex[] w = new Complex[N];

            for (k = 0; k < N; k++)
            {
                // Together with y, this gives w[k] = e^(-j2πk/N); for N=4 and k=1 the result is
                // about (0,-1).
                x = System.Math.Cos(-1 * 2 * System.Math.PI * k / N);
                y = -1 * System.Math.Sin(2 * System.Math.PI * k / N);

                w[k] = new Complex(x, y);
            }

            return w;
        }

        public void Transform(ref Complex[] x)
        {
            int l;
            int k, j, n;
            Complex t;
            Complex u;
            ReverseOder(x);
            // For num=8 this runs 3 stages, with butterfly half-spans n of 1, 2 and 4.
            for (l = 0; l < Math.Log((double)num, 2); l++)
            {
                j = 0;  
                n = 1 << l;
                while (j < num)
                {
                    for (k = 0; k < n; k++)
                    {
                        // The twiddle exponent step is num/(2n). For num=8 and n=4, k=3 uses W[3],
                        // and at n=1 every butterfly uses W[0].
                        u = x[j + k + n] * W[(num * k / 2) / n];
                        t = x[j + k] + u;
                        x[j + k + n] = x[j + k] - u;
                        x[j + k] = t;
                    }
                    j = j + 2 * n;
                }
            }
        }

        private void ReverseOder(Complex[] x)
        {
            int j;
            int r, l;
            Complex t;
            for (j = 0; j < num; j++)  
            {
                r = 0;
                l = j;
                double n = Math.Log((double)num, 2);

                while (n-- > 0)
                {
                    r <<= 1;              
                    r |= (l & 1);         
                    l >>= 1;              
                }
                // Swapping only when r>j moves each pair once. For num=8, j=1 gives r=4 and swaps,
                // while j=4 gives r=1 and is skipped.
                if (r <= j)  
                    continue;
                t = x[j];    
                x[j] = x[r];
                x[r] = t;
            }
        }
    }
}
