/*
 * A mutable complex number with addition, subtraction, multiplication, a magnitude and a text form
 * that writes the imaginary part with j. Each operator builds a new instance and leaves both
 * operands unchanged. ComplexFft composes its twiddle factors and butterflies from these
 * operators.
 */
using System;

namespace Fennemex.Utilities
{
    public class Complex
    {
        public Complex()
            : this(0, 0)
        { }

        public Complex(double real)
            : this(real, 0)
        { }

        public Complex(double real, double imag)
        {
            this.real = real;
            this.imag = imag;
        }

        private double  real;

        public double Real
        {
            get { return  real; }
            set {
                real = value; 
                }
        }

        private double imag;

        public double Imag
        {
            get { return imag; }
            set { imag = value; }
        }

        public static Complex operator+(Complex c1, Complex c2)
        {
            return  new Complex(c1.real+c2.real,c1.imag+c2.imag);
        }
        
        public static Complex operator-(Complex c1, Complex c2)
        {
            return new Complex(c1.real - c2.real, c1.imag - c2.imag);
        }

        public static Complex operator *(Complex c1, Complex c2)
        {
            // (a+jb)(c+jd) = (ac−bd) + j(bc+ad), so (1+j2)(3+j4) gives -5+j10.
            return new Complex(c1.real *c2.real - c1.imag*c2.imag, c1.imag*c2.real+c1.real*c2.imag);
        }

        /// <summary>
        /// The magnitude comes from the real and imaginary parts, so 3+j4 gives 5.
        /// </summary>
        public double ToModul()
        {
            return Math.Sqrt(real*real+imag*imag);
        }

        /// <summary>
        /// Imaginary parts of exactly ±1 print as a bare capital J. Any other imaginary part prints
        /// as j followed by its absolute value, so 2-3j gives "2-j3".
        /// </summary>
        public override string ToString()
        {
            if (Real == 0)
            {
                if(Imag == 0)
                {
                    return string.Format("{0}", 0);
                }
                // With Real 0 and Imag ±1, control falls through to the ±1 branches below, which
                // give "J" or "-J". Here Imag -2 gives "j-2", with the sign kept after the j.
                if (Imag != 1 && Imag != -1)
                {
                    return string.Format("j{0}", Imag);
                }
            }

            if (Imag == 0)
            {
                return string.Format("{0}" , Real);
            }
            else if(Imag == 1)
            {
                return Real == 0 ? "J" : string.Format("{0}+J", Real);
            }
            else if (Imag == -1)
            {
                return Real == 0 ? "-J" : string.Format("{0}-J", Real);
            }
            else if (Imag < 0 )
            {
                return string.Format("{0}-j{1}", Real,-Imag);
            }
            else
            {
                return string.Format("{0}+j{1}", Real, Imag);
            }
        }
    }
}
