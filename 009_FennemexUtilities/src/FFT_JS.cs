/*
 * Computes a discrete Fourier transform of a complex array, scaled by 1/sqrt(N) in both
 * directions, so a transform with invert false followed by one with invert true gives back the
 * input up to rounding. FFT_ZQ sends power-of-two lengths to an in-place radix-2 pass over a
 * bit-reversed array. Other lengths go to a mixed-radix recursion that splits by the smallest odd
 * factor and calls FFT_ZQ again for each sub-transform. With invert false the twiddles are powers
 * of e^{+2πi/N}; with invert true they are powers of e^{-2πi/N}.
 */
using System;
using System.Collections.Generic;

namespace Fennemex.Utilities
{
    #region FFT

    public class FFT_JS
    {
        /// <summary>
        /// Entry point for callers and for the recursion; invert changes only the sign of the
        /// exponent, never the scaling.
        /// </summary>
        public static Complex[] FFT_ZQ(Complex[] input, bool invert)
        {
            // A power of two has one set bit, so n & (n-1) is zero; 12 gives 1100 & 1011 = 1000
            // and recurses, and length 0 also gives zero and goes iterative.
            if ((input.Length & (input.Length - 1)) > 0)
            {
                return FFT_Recursive(input, invert);
            }
            else
            {
                // This path overwrites the caller's array and returns that same array.
                return FFT_2_Iterative(input, invert);
            }
        }

        /// <summary>
        /// Splits the input into p strided subsequences of length m = N/p, transforms each and sums
        /// them with twiddle weights; source itself is not written.
        /// </summary>
        static Complex[] FFT_Recursive(object input, bool invert)
        {
            Complex[] source = (Complex[])input;
            int N = 0;
            N = source.Length;
            if (source.Length == 1) { return new Complex[] { source[0] }; }

            Complex[] X = new Complex[N];
            for (int k = 0; k < X.Length; k++)
            {
                X[k] = new Complex();
            }
            // get lowest odd factor of N
            int p = lowestOddFactor(N);
            // N = 12 gives p = 3 and m = 4; N = 10 has no odd factor up to sqrt(10), so p = 10, m
            // = 1 and the loops become a direct O(N^2) DFT.
            int m = N / p;
            // Each level scales by 1/sqrt(p), and these factors multiply to 1/sqrt(N) over the
            // recursion.
            double norm = 1 / Math.Sqrt(p);

            Complex[] s = new Complex[m];
            for (int c = 0; c < s.Length; c++)
            {
                s[c] = new Complex();
            }
            for (int q = 0; q < p; q++)
            {
                // compute smaller FFTs
                for (int o = 0; o < m; o++)
                {
                    // Subsequence q reads every p-th sample from q, e.g. p = 3, q = 1 reads
                    // indices 1, 4, 7, 10.
                    s[o].Real = source[o * p + q].Real;
                    s[o].Imag = source[o * p + q].Imag;
                }

                if (m > 1)
                {
                    // s is replaced by the returned array, which the next q refills from source
                    // before use.
                    s = FFT_ZQ(s, invert);
                }

                // compute post-multiplied terms
                double cosine = Math.Cos(2 * Math.PI * q / N);
                double d = (invert) ? -1 : 1;
                // alpha + i*beta starts at 1 and is rotated by e^{±2πiq/N} once per k, giving X[k]
                // its weight without a trig call per element.
                double gamma = d * Math.Sin(2 * Math.PI * q / N);
                double alpha = 1;
                double beta = 0;
                for (int k = 0; k < N; k++)
                {
                    // Sub-transform outputs repeat with period m, so k % m covers all N outputs.
                    double re = s[k % m].Real;
                    double im = s[k % m].Imag;
                    X[k].Real += alpha * re - beta * im;
                    X[k].Imag += alpha * im + beta * re;
                    double alpha_ = alpha * cosine - beta * gamma;
                    double beta_ = alpha * gamma + beta * cosine;
                    alpha = alpha_;
                    beta = beta_;
                }
            }

            Complex[] result = new Complex[N];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = new Complex();
            }

            for (int i = 0; i < N; i++)
            {
                result[i].Real = norm * X[i].Real;
                result[i].Imag = norm * X[i].Imag;
            }
            return result;
        }


        /// <summary>
        /// After bit reversal, each stage merges pairs of blocks of size step into blocks of size
        /// 2*step.
        /// </summary>
        static Complex[] FFT_2_Iterative(object input, bool inverse)
        {
            int N = ((Complex[])input).Length;
            Complex[] X = BitReverseComplexArray(input);
            int step, group, flyInd;
            double alpha;
            double evenRe, evenIm, oddRe, oddIm;
            double cosine, sine;

            for (step = 1; step < N; step <<= 1)
            {
                // e^{±iπ/step} is the root of unity for block size 2*step; for step 1 it is -1.
                cosine = Math.Cos(Math.PI / step);
                if (inverse) { alpha = -1; } else { alpha = 1; }
                sine = alpha * Math.Sin(Math.PI / step);

                for (group = 0; group < N / (2 * step); ++group)
                {
                    int mate = group * 2 * step;
                    double wRe = 1;
                    double wIm = 0;

                    for (flyInd = 0; flyInd < step; ++flyInd)
                    {
                        int even = mate + flyInd;
                        int odd = even + step;

                        evenRe = X[even].Real;
                        // A NaN in either part of the even element is read as 0.
                        if (double.IsNaN(evenRe)) { evenRe = 0.0; }
                        evenIm = X[even].Imag;
                        if (double.IsNaN(evenIm)) { evenIm = 0.0; }

                        oddRe = wRe * X[odd].Real - wIm * X[odd].Imag;
                        oddIm = wIm * X[odd].Real + wRe * X[odd].Imag;

                        // sqrt(0.5) per stage over log2 N stages totals 1/sqrt(N), matching the
                        // recursive path.
                        X[even].Real = Math.Sqrt(0.5) * (evenRe + oddRe);
                        X[even].Imag = Math.Sqrt(0.5) * (evenIm + oddIm);
                        X[odd].Real = Math.Sqrt(0.5) * (evenRe - oddRe);
                        X[odd].Imag = Math.Sqrt(0.5) * (evenIm - oddIm);

                        double wRe_ = wRe * cosine - wIm * sine;
                        wIm = wRe * sine + wIm * cosine;
                        wRe = wRe_;
                    }
                }
            }
            return X;
        }

        static int lowestOddFactor(int n)
        {
            double sqr = Math.Sqrt(n);
            int factor = 3;
            while (factor <= sqr && n % factor != 0) factor += 2;
            // Returns the smallest odd divisor from 3 up to sqrt(n), else n itself: n = 12 gives
            // 3, n = 20 gives 20.
            return (factor <= sqr) ? factor : n;
        }

        static Complex[] BitReverseComplexArray(object array)
        {
            Complex[] items = (Complex[])array;
            int n = 0;
            n = items.Length;

            List<int> isReversSwaped = new List<int> { };

            int revIndex;
            for (int i = 0; i < n; i++)
            {
                revIndex = BitReverseIndex(i, n);

                // Indices already moved as a swap partner are skipped: for n = 8, i = 1 swaps with
                // 4, so i = 4 is skipped; 0 and 2 swap with themselves.
                if (isReversSwaped.Contains(i)) { continue; }

                double real = items[i].Real;
                double imag = items[i].Imag;

                items[i].Real = items[revIndex].Real;
                items[revIndex].Real = real;
                items[i].Imag = items[revIndex].Imag;
                items[revIndex].Imag = imag;

                isReversSwaped.Add(revIndex);
            }
            return items;
        }


        /// <summary>
        /// Reverses the low log2(n) bits of index: for n = 8, 1 (001) becomes 4 (100) and 6 (110)
        /// becomes 3 (011).
        /// </summary>
        static int BitReverseIndex(int index, int n)
        {
            int revIndex = 0;
            while (n > 1)
            {
                revIndex <<= 1;
                revIndex += index & 1;
                index >>= 1;
                n >>= 1;
            }
            return revIndex;
        }
    }

    #endregion
}
