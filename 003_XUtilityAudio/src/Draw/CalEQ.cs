/*
 * Fills the curve array of an SEQ band with points for drawing its response: for each array index
 * it gets a frequency, evaluates a biquad filter built from the band's gain, frequency and Q at
 * that frequency, and writes either the log10 magnitude or the phase in degrees, depending on the
 * band's slope type. The array length sets the number of points, and an empty array leaves nothing
 * to do.
 */
using System;

using XUtility.Audio.Struct;

namespace XUtility.Audio.Draw {
    /// <summary>
    /// 计算滤波器曲线
    /// </summary>
    class CalEQ {
        public static void CalPoint (SEQ eq) {
            int dataSize = eq.纵坐标值d.Length;
            // A = 10^(Gain/40), so A² = 10^(Gain/20) is the linear peak or shelf gain; for Gain =
            // 6, A ≈ 1.41 and A² ≈ 2.
            double A = Math.Pow (10, eq.Gain.Value / 40), G, Fs = SConst.FS;
            double w0 = 2 * Math.PI * eq.Frequency.Value / Fs;
            double alpha = Math.Sin (w0) / (2 * eq.QValue.Value);
            // Multiplies every a coefficient and so scales the computed magnitude directly; at 1
            // it changes nothing.
            double A0 = 1;

            double b0, b1, b2, a0, a1, a2;
            double w, phi;
            double re_a, re_b, im_a, im_b;
            switch (eq.Slope.SlopeEQ) {
                #region PEQ
                case ESlopeEQ.PEQ:
                    // Peaking coefficients with the cutoff-side set named b and the boost-side set
                    // named a, so the a set forms the numerator of the response below.
                    b0 = 1 + alpha / A;
                    b1 = -2 * Math.Cos (w0);
                    b2 = 1 - alpha / A;
                    a0 = (1 + alpha * A) * A0;
                    a1 = -2 * Math.Cos (w0) * A0;
                    a2 = (1 - alpha * A) * A0;
                    for (int i = 0 ; i < dataSize ; i++) {
                        G = SConst.Int2Fc (i , dataSize);
                        w = 2 * Math.PI * G / Fs;
                        // Evaluates both quadratic polynomials at e^(-jw): re_b/im_b from the a
                        // set, re_a/im_a from the b set.
                        re_b = a0 + a1 * Math.Cos (w) + a2 * Math.Cos (2 * w);
                        im_b = -a1 * Math.Sin (w) - a2 * Math.Sin (2 * w);
                        re_a = b0 + b1 * Math.Cos (w) + b2 * Math.Cos (2 * w);
                        im_a = -b1 * Math.Sin (w) - b2 * Math.Sin (2 * w);
                        // Magnitude ratio |a-polynomial| / |b-polynomial|; at w = w0 it reaches
                        // A², so the stored log10 equals Gain/20, e.g. 0.3 for Gain = 6.
                        phi = Math.Sqrt ((Math.Pow (re_b, 2) + Math.Pow (im_b, 2)) /
                             (Math.Pow (re_a, 2) + Math.Pow (im_a, 2)));
                        eq.纵坐标值d[i] = Math.Log10 (phi);
                    }
                    break;
                #endregion
                #region Pol
                case ESlopeEQ.Pol:
                    b0 = 1 + alpha / A;
                    b1 = -2 * Math.Cos (w0);
                    b2 = 1 - alpha / A;
                    a0 = (1 + alpha * A) * A0;
                    a1 = -2 * Math.Cos (w0) * A0;
                    a2 = (1 - alpha * A) * A0;
                    for (int i = 0 ; i < dataSize ; i++) {
                        G = SConst.Int2Fc (i , dataSize);
                        w = 2 * Math.PI * G / Fs;
                        re_b = a0 + a1 * Math.Cos (w) + a2 * Math.Cos (2 * w);
                        im_b = -a1 * Math.Sin (w) - a2 * Math.Sin (2 * w);
                        re_a = b0 + b1 * Math.Cos (w) + b2 * Math.Cos (2 * w);
                        im_a = -b1 * Math.Sin (w) - b2 * Math.Sin (2 * w);
                        // Uses the same peaking coefficients as the PEQ case but stores phase
                        // instead of magnitude.
                        double  单 , 双;
                        // 双 and 单 are the real and imaginary parts of (re_b + j·im_b)·conj(re_a +
                        // j·im_a), whose angle is the phase of the ratio.
                        单 = (re_a * im_b - im_a * re_b);
                        双 = (re_a * re_b + im_a * im_b);
                        // Math.Atan of the quotient, converted to degrees, gives values only in
                        // -90 to 90; a zero 双 makes the quotient infinite and the result ±90.
                        eq.纵坐标值d[i] = 180 * Math.Atan (单 / 双) / Math.PI;
                    }
                    break;
                #endregion
                #region LoSlv
                case ESlopeEQ.LoSlv:

                    // Low-shelf coefficients, again with numerator and denominator names
                    // exchanged; at w = 0 the ratio reaches A², so low frequencies approach
                    // Gain/20.
                    b0 = (A + 1) + (A - 1) * Math.Cos (w0) + 2 * Math.Sqrt (A) * alpha;
                    b1 = -2 * ((A - 1) + (A + 1) * Math.Cos (w0));
                    b2 = (A + 1) + (A - 1) * Math.Cos (w0) - 2 * Math.Sqrt (A) * alpha;
                    a0 = A * ((A + 1) - (A - 1) * Math.Cos (w0) + 2 * Math.Sqrt (A) * alpha) * A0;
                    a1 = 2 * A * ((A - 1) - (A + 1) * Math.Cos (w0)) * A0;
                    a2 = A * ((A + 1) - (A - 1) * Math.Cos (w0) - 2 * Math.Sqrt (A) * alpha) * A0;

                    for (int i = 0 ; i < dataSize ; i++) {
                        G = SConst.Int2Fc (i , dataSize);
                        w = 2 * Math.PI * G / Fs;
                        re_b = a0 + a1 * Math.Cos (w) + a2 * Math.Cos (2 * w);
                        im_b = -a1 * Math.Sin (w) - a2 * Math.Sin (2 * w);
                        re_a = b0 + b1 * Math.Cos (w) + b2 * Math.Cos (2 * w);
                        im_a = -b1 * Math.Sin (w) - b2 * Math.Sin (2 * w);
                        phi = Math.Sqrt ((Math.Pow (re_b, 2) + Math.Pow (im_b, 2)) /
                             (Math.Pow (re_a, 2) + Math.Pow (im_a, 2)));
                        eq.纵坐标值d[i] = Math.Log10 (phi);
                    }
                    break;
                #endregion
                #region HiSlv
                case ESlopeEQ.HiSlv:

                    // High-shelf coefficients mirror the low shelf with the sign of the cosine
                    // terms flipped, so the A² gain appears toward high frequencies.
                    b0 = (A + 1) - (A - 1) * Math.Cos (w0) + 2 * Math.Sqrt (A) * alpha;
                    b1 = 2 * ((A - 1) - (A + 1) * Math.Cos (w0));
                    b2 = (A + 1) - (A - 1) * Math.Cos (w0) - 2 * Math.Sqrt (A) * alpha;
                    a0 = A * ((A + 1) + (A - 1) * Math.Cos (w0) + 2 * Math.Sqrt (A) * alpha) * A0;
                    a1 = -2 * A * ((A - 1) + (A + 1) * Math.Cos (w0)) * A0;
                    a2 = A * ((A + 1) + (A - 1) * Math.Cos (w0) - 2 * Math.Sqrt (A) * alpha) * A0;

                    for (int i = 0 ; i < dataSize ; i++) {
                        G = SConst.Int2Fc (i , dataSize);
                        w = 2 * Math.PI * G / Fs;
                        re_b = a0 + a1 * Math.Cos (w) + a2 * Math.Cos (2 * w);
                        im_b = -a1 * Math.Sin (w) - a2 * Math.Sin (2 * w);
                        re_a = b0 + b1 * Math.Cos (w) + b2 * Math.Cos (2 * w);
                        im_a = -b1 * Math.Sin (w) - b2 * Math.Sin (2 * w);
                        phi = Math.Sqrt ((Math.Pow (re_b, 2) + Math.Pow (im_b, 2)) /
                             (Math.Pow (re_a, 2) + Math.Pow (im_a, 2)));
                        eq.纵坐标值d[i] = Math.Log10 (phi);
                    }
                    break;
                #endregion
                // Other slope types get a flat curve: 0 is log10 of a gain of 1.
                default:
                    for (int i = 0 ; i < dataSize ; i++) {
                        eq.纵坐标值d[i] = 0;
                    }
                    break;
            }
        }


    }
}
