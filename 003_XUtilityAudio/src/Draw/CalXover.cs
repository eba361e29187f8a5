/*
 * Draws the gain or phase curve of a low-pass or high-pass filter by building it as a cascade of
 * first- and second-order digital sections. CalPoint picks each section's coefficients from the
 * corner frequency, the pass type and the slope, using a pre-warped bilinear mapping of analog
 * sections. It then calls mk once per section. mk evaluates one section at every point of the
 * curve and writes either log10 of the gain or the phase in degrees. Because log gains and phases
 * of cascaded sections add, CalPoint sums the section curves into pf.纵坐标值d and, in gain mode,
 * truncates each sum to ten decimal places.
 */
using System;

using XUtility.Audio.Struct;

namespace XUtility.Audio.Draw
{
	/// <summary>
	/// 分频器曲线计算类
	/// </summary>
	class CalXover
	{
		#region 高低通滤波
		/// <summary>
		/// 计算点击高低通的坐标
		/// </summary>
		public static void CalPoint(SHLpf pf, EIndexHLpf index, bool ispol = false)
		{
			// CalPoint fills pf.纵坐标值d in place, with gain values when ispol is false and phase
			// values when it is true, so that array must already exist: every section curve takes
			// its length. pcs is the scale for truncating to ten decimal places via (long)(x *
			// pcs) / pcs, which cuts toward zero. For example, 0.12345678901234 becomes
			// 1234567890.1234, then 1234567890, then 0.123456789, and -0.30000000000009 becomes
			// -0.3.
			double pcs = Math.Pow(10, 10);
			// Holds one coefficient per section: the middle-term factor of a second-order section,
			// or the corner scale of a first-order one. Four slots cover the largest cascades,
			// which have four sections.
			double[] d = new double[4];
			// Each of these arrays holds one polynomial in z^-1 as its [z^0, z^-1, z^-2] terms.
			// Each section uses one array as numerator and its partner as denominator, and which
			// letter plays which role changes between cases. The mk calls always pass the
			// denominator first, so follow their argument order. First-order sections keep element
			// 2 at zero.
			double[] paFs = new double[3];
			double[] pbFs = new double[3];
			double[] pcFs = new double[3];
			double[] pdFs = new double[3];
			double[] peFs = new double[3];
			double[] pfFs = new double[3];
			double[] pgFs = new double[3];
			double[] phFs = new double[3];
			double KSpd;
			// These are the per-section result curves. Each case allocates them to the length of
			// pf.纵坐标值d, so mk can write one value per point before they are summed.
			double[] psFs;
			double[] ptFs;
			double[] pvFs;
			double[] pwFs;
			// Gives the corner in radians per sample: 2π times the ratio of pf.Frequency.Value to
			// SConst.FS. A corner at a quarter of SConst.FS gives π/2.
			KSpd = 2 * Math.PI * pf.Frequency.Value / SConst.FS;

			// Gives the pre-warped analog corner for the bilinear mapping s = 2(1 - z^-1)/(1 +
			// z^-1) with unit sample period. The tangent makes each digital section reach its
			// analog corner gain exactly at w = KSpd. With KSpd = π/2, tan(π/4) = 1, so Qpd = 2.
			// Qpd grows without bound as the corner nears half of SConst.FS.
			double Qpd = 2 * Math.Tan(KSpd / 2);

			// Equals Qpd squared over two, because Qpd = 2·tan(KSpd/2). Only the high-pass
			// formulas use it; with Qpd = 2 it is also 2.
			double Qpde = Qpd * Math.Tan(KSpd / 2);
			//低通
			if (index == EIndexHLpf.LowPass)
			{
				// Low-pass cascades. The slope suffix 06, 12, 18, 24, 36 or 48 maps to one, two,
				// three, four, six or eight poles, split into sections of at most two poles each.
				// A slope with no case here leaves pf.纵坐标值d unchanged.
				switch (pf.Slope.SlopeHLpf)
				{
					// Bworth06 and Bessel06 share one first-order section, Qpd/(s + Qpd) under the
					// bilinear mapping. Its numerator is Qpd/(2 + Qpd) on both z^0 and z^-1, and
					// its denominator is [1, (Qpd - 2)/(2 + Qpd)]. With Qpd = 2 this gives
					// numerator [0.5, 0.5, 0] and denominator [1, 0, 0], so the gain at zero
					// frequency is 1 and mk writes log10(1) = 0 there.
					case ESlopeHLpf.Bworth06:
					case ESlopeHLpf.Bessel06:
						paFs[0] = Qpd / (2 + Qpd);
						paFs[1] = paFs[0];
						paFs[2] = 0;
						pbFs[0] = 1;
						pbFs[1] = (Qpd - 2) / (2 + Qpd);
						pbFs[2] = 0;
						// With a single section, mk writes straight into the output curve, with
						// the denominator array passed first.
						mk(pf.Frequency.Value, pbFs, paFs, pf.纵坐标值d, ispol);
						// Only gain values are truncated; phase values from mk are kept as
						// computed.
						if (!ispol)
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = (long)(pf.纵坐标值d[i] * pcs) / pcs;
							}
						}
						break;
					case ESlopeHLpf.Bworth12:
						// A second-order section Qpd²/(s² + d·Qpd·s + Qpd²) maps to numerator
						// Qpd²·[1, 2, 1] over denominator [4 + 2dQpd + Qpd², 2Qpd² - 8, 4 - 2dQpd
						// + Qpd²]. Every term is divided by the first denominator term, so pbFs[0]
						// is 1. With Qpd = 2 and d = 1.41421356237309 that term is 4 + 5.657 + 4 =
						// 13.657, which gives paFs ≈ [0.2929, 0.5858, 0.2929] and pbFs ≈ [1, 0,
						// 0.1716].
						d[0] = 1.41421356237309;
						paFs[0] = Qpd * Qpd / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						paFs[1] = 2 * paFs[0];
						paFs[2] = paFs[0];
						pbFs[0] = 1;
						pbFs[1] = 2 * (Qpd * Qpd - 4) / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						pbFs[2] = (4 - 2 * d[0] * Qpd + Qpd * Qpd) / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						// For any Qpd and d, the numerator and denominator coefficient sums are
						// both 4Qpd² over the first denominator term; in the example above both
						// are 1.1716. So every low-pass second-order section gives log10 gain 0 at
						// zero frequency.
						mk(pf.Frequency.Value, pbFs, paFs, pf.纵坐标值d, ispol);
						if (!ispol)
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = (long)(pf.纵坐标值d[i] * pcs) / pcs;
							}
						}
						break;
					// Three poles: a second-order section with middle factor d[0] and a
					// first-order section with corner d[1]·Qpd. Both d values are 1 here, so the
					// first-order part equals the Bworth06 section.
					case ESlopeHLpf.Bworth18:
						d[0] = 1;
						d[1] = 1;
						paFs[0] = Qpd * Qpd / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						paFs[1] = 2 * paFs[0];
						paFs[2] = paFs[0];
						pbFs[0] = 1;
						pbFs[1] = 2 * (Qpd * Qpd - 4) / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						pbFs[2] = (4 - 2 * d[0] * Qpd + Qpd * Qpd) / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						pcFs[0] = d[1] * Qpd / (2 + d[1] * Qpd);
						pcFs[1] = pcFs[0];
						pcFs[2] = 0;
						pdFs[0] = 1;
						pdFs[1] = (d[1] * Qpd - 2) / (2 + d[1] * Qpd);
						pdFs[2] = 0;
						// Sections are evaluated separately and then summed. A cascade's gain is
						// the product of its section gains, so their log10 values add, and its
						// phase is the sum of the section phases.
						psFs = new double[pf.纵坐标值d.Length];
						ptFs = new double[pf.纵坐标值d.Length];
						mk(pf.Frequency.Value, pbFs, paFs, psFs, ispol);
						mk(pf.Frequency.Value, pdFs, pcFs, ptFs, ispol);
						if (!ispol)
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								// The truncation is applied to the summed gain, not to each
								// section, so each point is rounded once.
								pf.纵坐标值d[i] = (long)((psFs[i] + ptFs[i]) * pcs) / pcs;
							}
						}
						else
						{
							// Phase sums are not wrapped back into -180..180. Each section term
							// lies in (-180, 180], so two sections can total anything in (-360,
							// 360].
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = psFs[i] + ptFs[i];
							}
						}
						break;
					// Four poles as two second-order sections, d[0] for paFs over pbFs and d[1]
					// for pcFs over pdFs. Each uses the Bworth12 formula with its own middle
					// factor.
					case ESlopeHLpf.Bworth24:
						d[0] = 0.76536686473018;
						d[1] = 1.84775906502257;
						paFs[0] = Qpd * Qpd / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						paFs[1] = 2 * paFs[0];
						paFs[2] = paFs[0];
						pbFs[0] = 1;
						pbFs[1] = 2 * (Qpd * Qpd - 4) / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						pbFs[2] = (4 - 2 * d[0] * Qpd + Qpd * Qpd) / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						pcFs[0] = Qpd * Qpd / (4 + 2 * d[1] * Qpd + Qpd * Qpd);
						pcFs[1] = 2 * pcFs[0];
						pcFs[2] = pcFs[0];
						pdFs[0] = 1;
						pdFs[1] = 2 * (Qpd * Qpd - 4) / (4 + 2 * d[1] * Qpd + Qpd * Qpd);
						pdFs[2] = (4 - 2 * d[1] * Qpd + Qpd * Qpd) / (4 + 2 * d[1] * Qpd + Qpd * Qpd);
						psFs = new double[pf.纵坐标值d.Length];
						ptFs = new double[pf.纵坐标值d.Length];
						mk(pf.Frequency.Value, pbFs, paFs, psFs, ispol);
						mk(pf.Frequency.Value, pdFs, pcFs, ptFs, ispol);
						if (!ispol)
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = (long)((psFs[i] + ptFs[i]) * pcs) / pcs;
							}
						}
						else
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = psFs[i] + ptFs[i];
							}
						}
						break;
					// Six poles as three second-order sections. The third puts its numerator in
					// pgFs and its denominator in phFs, matching the argument order of its mk call
					// below.
					case ESlopeHLpf.Bworth36:
						d[0] = 0.51763809020504;
						d[1] = 1.41421356237309;
						d[2] = 1.93185165257814;
						paFs[0] = Qpd * Qpd / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						paFs[1] = 2 * paFs[0];
						paFs[2] = paFs[0];
						pbFs[0] = 1;
						pbFs[1] = 2 * (Qpd * Qpd - 4) / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						pbFs[2] = (4 - 2 * d[0] * Qpd + Qpd * Qpd) / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						pcFs[0] = Qpd * Qpd / (4 + 2 * d[1] * Qpd + Qpd * Qpd);
						pcFs[1] = 2 * pcFs[0];
						pcFs[2] = pcFs[0];
						pdFs[0] = 1;
						pdFs[1] = 2 * (Qpd * Qpd - 4) / (4 + 2 * d[1] * Qpd + Qpd * Qpd);
						pdFs[2] = (4 - 2 * d[1] * Qpd + Qpd * Qpd) / (4 + 2 * d[1] * Qpd + Qpd * Qpd);
						pgFs[0] = Qpd * Qpd / (4 + 2 * d[2] * Qpd + Qpd * Qpd);
						pgFs[1] = 2 * pgFs[0];
						pgFs[2] = pgFs[0];
						phFs[0] = 1;
						phFs[1] = 2 * (Qpd * Qpd - 4) / (4 + 2 * d[2] * Qpd + Qpd * Qpd);
						phFs[2] = (4 - 2 * d[2] * Qpd + Qpd * Qpd) / (4 + 2 * d[2] * Qpd + Qpd * Qpd);
						psFs = new double[pf.纵坐标值d.Length];
						ptFs = new double[pf.纵坐标值d.Length];
						pvFs = new double[pf.纵坐标值d.Length];
						mk(pf.Frequency.Value, pbFs, paFs, psFs, ispol);
						mk(pf.Frequency.Value, pdFs, pcFs, ptFs, ispol);
						mk(pf.Frequency.Value, phFs, pgFs, pvFs, ispol);
						if (!ispol)
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = (long)((psFs[i] + ptFs[i] + pvFs[i]) * pcs) / pcs;
							}
						}
						else
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = psFs[i] + ptFs[i] + pvFs[i];
							}
						}
						break;
					// Eight poles as four second-order sections. The fourth section's numerator
					// sits in pfFs and its denominator in peFs.
					case ESlopeHLpf.Bworth48:
						d[0] = 0.39018064403226;
						d[1] = 1.1111404660392;
						d[2] = 1.66293922460509;
						d[3] = 1.96157056080646;
						paFs[0] = Qpd * Qpd / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						paFs[1] = 2 * paFs[0];
						paFs[2] = paFs[0];
						pbFs[0] = 1;
						pbFs[1] = 2 * (Qpd * Qpd - 4) / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						pbFs[2] = (4 - 2 * d[0] * Qpd + Qpd * Qpd) / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						pcFs[0] = Qpd * Qpd / (4 + 2 * d[1] * Qpd + Qpd * Qpd);
						pcFs[1] = 2 * pcFs[0];
						pcFs[2] = pcFs[0];
						pdFs[0] = 1;
						pdFs[1] = 2 * (Qpd * Qpd - 4) / (4 + 2 * d[1] * Qpd + Qpd * Qpd);
						pdFs[2] = (4 - 2 * d[1] * Qpd + Qpd * Qpd) / (4 + 2 * d[1] * Qpd + Qpd * Qpd);
						pgFs[0] = Qpd * Qpd / (4 + 2 * d[2] * Qpd + Qpd * Qpd);
						pgFs[1] = 2 * pgFs[0];
						pgFs[2] = pgFs[0];
						phFs[0] = 1;
						phFs[1] = 2 * (Qpd * Qpd - 4) / (4 + 2 * d[2] * Qpd + Qpd * Qpd);
						phFs[2] = (4 - 2 * d[2] * Qpd + Qpd * Qpd) / (4 + 2 * d[2] * Qpd + Qpd * Qpd);
						pfFs[0] = Qpd * Qpd / (4 + 2 * d[3] * Qpd + Qpd * Qpd);
						pfFs[1] = 2 * pfFs[0];
						pfFs[2] = pfFs[0];
						peFs[0] = 1;
						peFs[1] = 2 * (Qpd * Qpd - 4) / (4 + 2 * d[3] * Qpd + Qpd * Qpd);
						peFs[2] = (4 - 2 * d[3] * Qpd + Qpd * Qpd) / (4 + 2 * d[3] * Qpd + Qpd * Qpd);
						psFs = new double[pf.纵坐标值d.Length];
						ptFs = new double[pf.纵坐标值d.Length];
						pvFs = new double[pf.纵坐标值d.Length];
						pwFs = new double[pf.纵坐标值d.Length];
						mk(pf.Frequency.Value, pbFs, paFs, psFs, ispol);
						mk(pf.Frequency.Value, pdFs, pcFs, ptFs, ispol);
						mk(pf.Frequency.Value, phFs, pgFs, pvFs, ispol);
						mk(pf.Frequency.Value, peFs, pfFs, pwFs, ispol);
						if (!ispol)
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = (long)((psFs[i] + ptFs[i] + pvFs[i] + pwFs[i]) * pcs) / pcs;
							}
						}
						else
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = psFs[i] + ptFs[i] + pvFs[i] + pwFs[i];
							}
						}
						break;
					// Bessel12 is one second-order section with middle factor d[0]. Unlike the
					// other single-section cases it has no truncation pass, so its gain values
					// reach pf.纵坐标值d at full precision.
					case ESlopeHLpf.Bessel12:
						d[0] = 1.73205080756888;
						paFs[0] = Qpd * Qpd / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						paFs[1] = 2 * paFs[0];
						paFs[2] = paFs[0];
						pbFs[0] = 1;
						pbFs[1] = 2 * (Qpd * Qpd - 4) / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						pbFs[2] = (4 - 2 * d[0] * Qpd + Qpd * Qpd) / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						mk(pf.Frequency.Value, pbFs, paFs, pf.纵坐标值d, ispol);
						break;
					// Three poles: a second-order section with d[0] and a first-order section
					// built from the Bworth06 formula with Qpd replaced by d[1]·Qpd. That moves
					// this section's pre-warped corner by the factor d[1] relative to the
					// requested corner.
					case ESlopeHLpf.Bessel18:
						d[0] = 1.49128077169616;
						d[1] = 0.94160002653321;
						paFs[0] = Qpd * Qpd / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						paFs[1] = 2 * paFs[0];
						paFs[2] = paFs[0];
						pbFs[0] = 1;
						pbFs[1] = 2 * (Qpd * Qpd - 4) / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						pbFs[2] = (4 - 2 * d[0] * Qpd + Qpd * Qpd) / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						pcFs[0] = d[1] * Qpd / (2 + d[1] * Qpd);
						pcFs[1] = pcFs[0];
						pcFs[2] = 0;
						pdFs[0] = 1;
						pdFs[1] = (d[1] * Qpd - 2) / (2 + d[1] * Qpd);
						pdFs[2] = 0;
						psFs = new double[pf.纵坐标值d.Length];
						ptFs = new double[pf.纵坐标值d.Length];
						mk(pf.Frequency.Value, pbFs, paFs, psFs, ispol);
						mk(pf.Frequency.Value, pdFs, pcFs, ptFs, ispol);
						if (!ispol)
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = (long)((psFs[i] + ptFs[i]) * pcs) / pcs;
							}
						}
						else
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = psFs[i] + ptFs[i];
							}
						}
						break;
					// Four poles as two second-order sections with middle factors d[0] and d[1].
					case ESlopeHLpf.Bessel24:
						d[0] = 1.31442234334377;
						d[1] = 1.80951759357649;
						paFs[0] = Qpd * Qpd / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						paFs[1] = 2 * paFs[0];
						paFs[2] = paFs[0];
						pbFs[0] = 1;
						pbFs[1] = 2 * (Qpd * Qpd - 4) / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						pbFs[2] = (4 - 2 * d[0] * Qpd + Qpd * Qpd) / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						pcFs[0] = Qpd * Qpd / (4 + 2 * d[1] * Qpd + Qpd * Qpd);
						pcFs[1] = 2 * pcFs[0];
						pcFs[2] = pcFs[0];
						pdFs[0] = 1;
						pdFs[1] = 2 * (Qpd * Qpd - 4) / (4 + 2 * d[1] * Qpd + Qpd * Qpd);
						pdFs[2] = (4 - 2 * d[1] * Qpd + Qpd * Qpd) / (4 + 2 * d[1] * Qpd + Qpd * Qpd);
						psFs = new double[pf.纵坐标值d.Length];
						ptFs = new double[pf.纵坐标值d.Length];
						mk(pf.Frequency.Value, pbFs, paFs, psFs, ispol);
						mk(pf.Frequency.Value, pdFs, pcFs, ptFs, ispol);
						if (!ispol)
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = (long)((psFs[i] + ptFs[i]) * pcs) / pcs;
							}
						}
						else
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = psFs[i] + ptFs[i];
							}
						}
						break;
					// Six poles as three second-order sections. Here the third section's numerator
					// is phFs and its denominator pgFs, the reverse of the low-pass Bworth36 case;
					// its mk call passes pgFs first to match.
					case ESlopeHLpf.Bessel36:
						d[0] = 1.81878136609445;
						d[1] = 1.59930837166566;
						d[2] = 1.07710536333862;
						paFs[0] = Qpd * Qpd / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						paFs[1] = 2 * paFs[0];
						paFs[2] = paFs[0];
						pbFs[0] = 1;
						pbFs[1] = 2 * (Qpd * Qpd - 4) / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						pbFs[2] = (4 - 2 * d[0] * Qpd + Qpd * Qpd) / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						pcFs[0] = Qpd * Qpd / (4 + 2 * d[1] * Qpd + Qpd * Qpd);
						pcFs[1] = 2 * pcFs[0];
						pcFs[2] = pcFs[0];
						pdFs[0] = 1;
						pdFs[1] = 2 * (Qpd * Qpd - 4) / (4 + 2 * d[1] * Qpd + Qpd * Qpd);
						pdFs[2] = (4 - 2 * d[1] * Qpd + Qpd * Qpd) / (4 + 2 * d[1] * Qpd + Qpd * Qpd);
						phFs[0] = Qpd * Qpd / (4 + 2 * d[2] * Qpd + Qpd * Qpd);
						phFs[1] = 2 * phFs[0];
						phFs[2] = phFs[0];
						pgFs[0] = 1;
						pgFs[1] = 2 * (Qpd * Qpd - 4) / (4 + 2 * d[2] * Qpd + Qpd * Qpd);
						pgFs[2] = (4 - 2 * d[2] * Qpd + Qpd * Qpd) / (4 + 2 * d[2] * Qpd + Qpd * Qpd);
						psFs = new double[pf.纵坐标值d.Length];
						ptFs = new double[pf.纵坐标值d.Length];
						pvFs = new double[pf.纵坐标值d.Length];
						mk(pf.Frequency.Value, pbFs, paFs, psFs, ispol);
						mk(pf.Frequency.Value, pdFs, pcFs, ptFs, ispol);
						mk(pf.Frequency.Value, pgFs, phFs, pvFs, ispol);
						if (!ispol)
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = (long)((psFs[i] + ptFs[i] + pvFs[i]) * pcs) / pcs;
							}
						}
						else
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = psFs[i] + ptFs[i] + pvFs[i];
							}
						}
						break;
					// Eight poles as four second-order sections. The last two pair phFs over pgFs
					// and pfFs over peFs, the same layout as Bessel36 extended by one section.
					case ESlopeHLpf.Bessel48:
						d[0] = 1.81936630933058;
						d[1] = 1.69465016047187;
						d[2] = 1.42227636169708;
						d[3] = 0.92434808250642;
						paFs[0] = Qpd * Qpd / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						paFs[1] = 2 * paFs[0];
						paFs[2] = paFs[0];
						pbFs[0] = 1;
						pbFs[1] = 2 * (Qpd * Qpd - 4) / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						pbFs[2] = (4 - 2 * d[0] * Qpd + Qpd * Qpd) / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						pcFs[0] = Qpd * Qpd / (4 + 2 * d[1] * Qpd + Qpd * Qpd);
						pcFs[1] = 2 * pcFs[0];
						pcFs[2] = pcFs[0];
						pdFs[0] = 1;
						pdFs[1] = 2 * (Qpd * Qpd - 4) / (4 + 2 * d[1] * Qpd + Qpd * Qpd);
						pdFs[2] = (4 - 2 * d[1] * Qpd + Qpd * Qpd) / (4 + 2 * d[1] * Qpd + Qpd * Qpd);
						phFs[0] = Qpd * Qpd / (4 + 2 * d[2] * Qpd + Qpd * Qpd);
						phFs[1] = 2 * phFs[0];
						phFs[2] = phFs[0];
						pgFs[0] = 1;
						pgFs[1] = 2 * (Qpd * Qpd - 4) / (4 + 2 * d[2] * Qpd + Qpd * Qpd);
						pgFs[2] = (4 - 2 * d[2] * Qpd + Qpd * Qpd) / (4 + 2 * d[2] * Qpd + Qpd * Qpd);
						pfFs[0] = Qpd * Qpd / (4 + 2 * d[3] * Qpd + Qpd * Qpd);
						pfFs[1] = 2 * pfFs[0];
						pfFs[2] = pfFs[0];
						peFs[0] = 1;
						peFs[1] = 2 * (Qpd * Qpd - 4) / (4 + 2 * d[3] * Qpd + Qpd * Qpd);
						peFs[2] = (4 - 2 * d[3] * Qpd + Qpd * Qpd) / (4 + 2 * d[3] * Qpd + Qpd * Qpd);
						psFs = new double[pf.纵坐标值d.Length];
						ptFs = new double[pf.纵坐标值d.Length];
						pvFs = new double[pf.纵坐标值d.Length];
						pwFs = new double[pf.纵坐标值d.Length];
						mk(pf.Frequency.Value, pbFs, paFs, psFs, ispol);
						mk(pf.Frequency.Value, pdFs, pcFs, ptFs, ispol);
						mk(pf.Frequency.Value, pgFs, phFs, pvFs, ispol);
						mk(pf.Frequency.Value, peFs, pfFs, pwFs, ispol);
						if (!ispol)
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = (long)((psFs[i] + ptFs[i] + pvFs[i] + pwFs[i]) * pcs) / pcs;
							}
						}
						else
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = psFs[i] + ptFs[i] + pvFs[i] + pwFs[i];
							}
						}
						break;
					// Two identical first-order sections: pcFs and pdFs copy paFs and pbFs, so the
					// summed gain is twice one section's log gain. At w = KSpd a first-order
					// section has gain 1/√2, or log10 ≈ -0.1505. The sum is then ≈ -0.301, which
					// is a gain of 0.5.
					case ESlopeHLpf.Lnkwtz12:
						paFs[0] = Qpd / (2 + Qpd);
						paFs[1] = paFs[0];
						paFs[2] = 0;
						pbFs[0] = 1;
						pbFs[1] = (Qpd - 2) / (2 + Qpd);
						pbFs[2] = 0;
						pcFs[0] = paFs[0];
						pcFs[1] = paFs[1];
						pcFs[2] = paFs[2];
						pdFs[0] = pbFs[0];
						pdFs[1] = pbFs[1];
						pdFs[2] = pbFs[2];
						psFs = new double[pf.纵坐标值d.Length];
						ptFs = new double[pf.纵坐标值d.Length];
						mk(pf.Frequency.Value, pbFs, paFs, psFs, ispol);
						mk(pf.Frequency.Value, pdFs, pcFs, ptFs, ispol);
						if (!ispol)
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = (long)((psFs[i] + ptFs[i]) * pcs) / pcs;
							}
						}
						else
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = psFs[i] + ptFs[i];
							}
						}
						break;
					// Two identical second-order sections with middle factor 1.41421356237309. At
					// w = KSpd each section's gain is 1/d ≈ 0.7071, so the summed log gain is
					// about -0.301, again a gain of 0.5.
					case ESlopeHLpf.Lnkwtz24:
						d[0] = 1.41421356237309;
						paFs[0] = Qpd * Qpd / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						paFs[1] = 2 * paFs[0];
						paFs[2] = paFs[0];
						pbFs[0] = 1;
						pbFs[1] = 2 * (Qpd * Qpd - 4) / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						pbFs[2] = (4 - 2 * d[0] * Qpd + Qpd * Qpd) / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						pcFs[0] = paFs[0];
						pcFs[1] = paFs[1];
						pcFs[2] = paFs[2];
						pdFs[0] = pbFs[0];
						pdFs[1] = pbFs[1];
						pdFs[2] = pbFs[2];
						psFs = new double[pf.纵坐标值d.Length];
						ptFs = new double[pf.纵坐标值d.Length];
						mk(pf.Frequency.Value, pbFs, paFs, psFs, ispol);
						mk(pf.Frequency.Value, pdFs, pcFs, ptFs, ispol);
						if (!ispol)
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = (long)((psFs[i] + ptFs[i]) * pcs) / pcs;
							}
						}
						else
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = psFs[i] + ptFs[i];
							}
						}
						break;
					// Six poles: the two sections of Bworth24 with the same d[0] and d[1],
					// followed by a third section whose middle factor equals the one in Bworth12
					// and Lnkwtz24.
					case ESlopeHLpf.Lnkwtz36:
						d[0] = 0.76536686473018;
						d[1] = 1.84775906502257;
						d[2] = 1.41421356237309;
						paFs[0] = Qpd * Qpd / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						paFs[1] = 2 * paFs[0];
						paFs[2] = paFs[0];
						pbFs[0] = 1;
						pbFs[1] = 2 * (Qpd * Qpd - 4) / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						pbFs[2] = (4 - 2 * d[0] * Qpd + Qpd * Qpd) / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						pcFs[0] = Qpd * Qpd / (4 + 2 * d[1] * Qpd + Qpd * Qpd);
						pcFs[1] = 2 * pcFs[0];
						pcFs[2] = pcFs[0];
						pdFs[0] = 1;
						pdFs[1] = 2 * (Qpd * Qpd - 4) / (4 + 2 * d[1] * Qpd + Qpd * Qpd);
						pdFs[2] = (4 - 2 * d[1] * Qpd + Qpd * Qpd) / (4 + 2 * d[1] * Qpd + Qpd * Qpd);
						phFs[0] = Qpd * Qpd / (4 + 2 * d[2] * Qpd + Qpd * Qpd);
						phFs[1] = 2 * phFs[0];
						phFs[2] = phFs[0];
						pgFs[0] = 1;
						pgFs[1] = 2 * (Qpd * Qpd - 4) / (4 + 2 * d[2] * Qpd + Qpd * Qpd);
						pgFs[2] = (4 - 2 * d[2] * Qpd + Qpd * Qpd) / (4 + 2 * d[2] * Qpd + Qpd * Qpd);
						psFs = new double[pf.纵坐标值d.Length];
						ptFs = new double[pf.纵坐标值d.Length];
						pvFs = new double[pf.纵坐标值d.Length];
						mk(pf.Frequency.Value, pbFs, paFs, psFs, ispol);
						mk(pf.Frequency.Value, pdFs, pcFs, ptFs, ispol);
						mk(pf.Frequency.Value, pgFs, phFs, pvFs, ispol);
						if (!ispol)
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = (long)((psFs[i] + ptFs[i] + pvFs[i]) * pcs) / pcs;
							}
						}
						else
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = psFs[i] + ptFs[i] + pvFs[i];
							}
						}
						break;
					// Eight poles: the Bworth24 pair of sections used twice. Only the first two
					// sections are computed; the block below copies them into the third and fourth
					// slots.
					case ESlopeHLpf.Lnkwtz48:
						d[0] = 0.76536686473018;
						d[1] = 1.84775906502257;
						paFs[0] = Qpd * Qpd / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						paFs[1] = 2 * paFs[0];
						paFs[2] = paFs[0];
						pbFs[0] = 1;
						pbFs[1] = 2 * (Qpd * Qpd - 4) / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						pbFs[2] = (4 - 2 * d[0] * Qpd + Qpd * Qpd) / (4 + 2 * d[0] * Qpd + Qpd * Qpd);
						pcFs[0] = Qpd * Qpd / (4 + 2 * d[1] * Qpd + Qpd * Qpd);
						pcFs[1] = 2 * pcFs[0];
						pcFs[2] = pcFs[0];
						pdFs[0] = 1;
						pdFs[1] = 2 * (Qpd * Qpd - 4) / (4 + 2 * d[1] * Qpd + Qpd * Qpd);
						pdFs[2] = (4 - 2 * d[1] * Qpd + Qpd * Qpd) / (4 + 2 * d[1] * Qpd + Qpd * Qpd);
						// phFs and pgFs duplicate paFs and pbFs, and pfFs and peFs duplicate pcFs
						// and pdFs. The mk calls pass pgFs and peFs first because those now hold
						// the denominators.
						phFs[0] = paFs[0];
						phFs[1] = paFs[1];
						phFs[2] = paFs[2];
						pgFs[0] = pbFs[0];
						pgFs[1] = pbFs[1];
						pgFs[2] = pbFs[2];
						pfFs[0] = pcFs[0];
						pfFs[1] = pcFs[1];
						pfFs[2] = pcFs[2];
						peFs[0] = pdFs[0];
						peFs[1] = pdFs[1];
						peFs[2] = pdFs[2];
						psFs = new double[pf.纵坐标值d.Length];
						ptFs = new double[pf.纵坐标值d.Length];
						pvFs = new double[pf.纵坐标值d.Length];
						pwFs = new double[pf.纵坐标值d.Length];
						mk(pf.Frequency.Value, pbFs, paFs, psFs, ispol);
						mk(pf.Frequency.Value, pdFs, pcFs, ptFs, ispol);
						mk(pf.Frequency.Value, pgFs, phFs, pvFs, ispol);
						mk(pf.Frequency.Value, peFs, pfFs, pwFs, ispol);
						if (!ispol)
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = (long)((psFs[i] + ptFs[i] + pvFs[i] + pwFs[i]) * pcs) / pcs;
							}
						}
						else
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = psFs[i] + ptFs[i] + pvFs[i] + pwFs[i];
							}
						}
						break;
				}
			}
			else
			{
				// High-pass cascades, taken for every index other than EIndexHLpf.LowPass. Each
				// slope keeps the section layout and d values of its low-pass case; only the
				// coefficient formulas change. A slope with no case again leaves the curve
				// unchanged.
				switch (pf.Slope.SlopeHLpf)
				{
					// First-order section s/(s + Qpd). Its usual bilinear terms 2/(2 + Qpd) and
					// (Qpd - 2)/(2 + Qpd) appear here with numerator and denominator both
					// multiplied by Qpd/2, which brings in Qpde. With Qpd = Qpde = 2 this gives
					// paFs = [0.5, -0.5, 0] and pbFs = [1, 0, 0], so the gain is 0 at zero
					// frequency.
					case ESlopeHLpf.Bworth06:
					case ESlopeHLpf.Bessel06:
						d[0] = 1;
						paFs[0] = Qpd / (Qpde + d[0] * Qpd);
						paFs[1] = -paFs[0];
						paFs[2] = 0;
						pbFs[0] = 1;
						pbFs[1] = -(d[0] * Qpd - Qpde) / (Qpde + d[0] * Qpd);
						pbFs[2] = 0;
						mk(pf.Frequency.Value, pbFs, paFs, pf.纵坐标值d, ispol);
						if (!ispol)
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = (long)(pf.纵坐标值d[i] * pcs) / pcs;
							}
						}
						break;
					// Second-order section s²/(s² + d·Qpd·s + Qpd²). Its usual bilinear form,
					// 4·[1, -2, 1] over [4 + 2dQpd + Qpd², 2Qpd² - 8, 4 - 2dQpd + Qpd²], is
					// multiplied through by Qpd²/4, which produces the Qpde terms. With Qpd = Qpde
					// = 2 and d = 1.41421356237309, paFs ≈ [0.2929, -0.5858, 0.2929] and pbFs ≈
					// [1, 0, 0.1716], the same denominator as the matching low-pass section.
					case ESlopeHLpf.Bworth12:
						d[0] = 1.41421356237309;
						paFs[0] = Qpd * Qpd / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						paFs[1] = -2 * paFs[0];
						paFs[2] = paFs[0];
						pbFs[0] = 1;
						pbFs[1] = -2 * (Qpd * Qpd - Qpde * Qpde) / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						pbFs[2] = (Qpde * Qpde - Qpde * d[0] * Qpd + Qpd * Qpd) / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						mk(pf.Frequency.Value, pbFs, paFs, pf.纵坐标值d, ispol);
						if (!ispol)
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = (long)(pf.纵坐标值d[i] * pcs) / pcs;
							}
						}
						break;
					// Three poles: a second-order section with d[0] and a first-order section with
					// d[1], both 1.
					case ESlopeHLpf.Bworth18:
						d[0] = 1;
						d[1] = 1;
						paFs[0] = Qpd * Qpd / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						paFs[1] = -2 * paFs[0];
						paFs[2] = paFs[0];
						pbFs[0] = 1;
						pbFs[1] = -2 * (Qpd * Qpd - Qpde * Qpde) / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						pbFs[2] = (Qpde * Qpde - Qpde * d[0] * Qpd + Qpd * Qpd) / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);

						// Dividing through shows this is the first-order high-pass formula with
						// its corner at Qpd/d[1]. With d[1] = 1 it equals the Bworth06 high-pass
						// section.
						pcFs[0] = d[1] * Qpd / (Qpde + d[1] * Qpd);
						pcFs[1] = -pcFs[0];
						pcFs[2] = 0;
						pdFs[0] = 1;
						pdFs[1] = -(d[1] * Qpd - Qpde) / (Qpde + d[1] * Qpd);
						pdFs[2] = 0;
						psFs = new double[pf.纵坐标值d.Length];
						ptFs = new double[pf.纵坐标值d.Length];
						mk(pf.Frequency.Value, pbFs, paFs, psFs, ispol);
						mk(pf.Frequency.Value, pdFs, pcFs, ptFs, ispol);
						if (!ispol)
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = (long)((psFs[i] + ptFs[i]) * pcs) / pcs;
							}
						}
						else
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = psFs[i] + ptFs[i];
							}
						}
						break;
					// Four poles as two second-order sections with middle factors d[0] and d[1].
					case ESlopeHLpf.Bworth24:
						d[0] = 0.76536686473018;
						d[1] = 1.84775906502257;
						paFs[0] = Qpd * Qpd / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						paFs[1] = -2 * paFs[0];
						paFs[2] = paFs[0];
						pbFs[0] = 1;
						pbFs[1] = -2 * (Qpd * Qpd - Qpde * Qpde) / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						pbFs[2] = (Qpde * Qpde - Qpde * d[0] * Qpd + Qpd * Qpd) / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						pcFs[0] = Qpd * Qpd / (Qpde * Qpde + Qpde * d[1] * Qpd + Qpd * Qpd);
						pcFs[1] = -2 * pcFs[0];
						pcFs[2] = pcFs[0];
						pdFs[0] = 1;
						pdFs[1] = -2 * (Qpd * Qpd - Qpde * Qpde) / (Qpde * Qpde + Qpde * d[1] * Qpd + Qpd * Qpd);
						pdFs[2] = (Qpde * Qpde - Qpde * d[1] * Qpd + Qpd * Qpd) / (Qpde * Qpde + Qpde * d[1] * Qpd + Qpd * Qpd);
						psFs = new double[pf.纵坐标值d.Length];
						ptFs = new double[pf.纵坐标值d.Length];
						mk(pf.Frequency.Value, pbFs, paFs, psFs, ispol);
						mk(pf.Frequency.Value, pdFs, pcFs, ptFs, ispol);
						if (!ispol)
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = (long)((psFs[i] + ptFs[i]) * pcs) / pcs;
							}
						}
						else
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = psFs[i] + ptFs[i];
							}
						}
						break;
					// Six poles as three second-order sections. Unlike the low-pass Bworth36 case,
					// the third puts its numerator in phFs and its denominator in pgFs, and its mk
					// call passes pgFs first.
					case ESlopeHLpf.Bworth36:
						d[0] = 0.51763809020504;
						d[1] = 1.41421356237309;
						d[2] = 1.93185165257814;
						paFs[0] = Qpd * Qpd / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						paFs[1] = -2 * paFs[0];
						paFs[2] = paFs[0];
						pbFs[0] = 1;
						pbFs[1] = -2 * (Qpd * Qpd - Qpde * Qpde) / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						pbFs[2] = (Qpde * Qpde - Qpde * d[0] * Qpd + Qpd * Qpd) / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						pcFs[0] = Qpd * Qpd / (Qpde * Qpde + Qpde * d[1] * Qpd + Qpd * Qpd);
						pcFs[1] = -2 * pcFs[0];
						pcFs[2] = pcFs[0];
						pdFs[0] = 1;
						pdFs[1] = -2 * (Qpd * Qpd - Qpde * Qpde) / (Qpde * Qpde + Qpde * d[1] * Qpd + Qpd * Qpd);
						pdFs[2] = (Qpde * Qpde - Qpde * d[1] * Qpd + Qpd * Qpd) / (Qpde * Qpde + Qpde * d[1] * Qpd + Qpd * Qpd);
						phFs[0] = Qpd * Qpd / (Qpde * Qpde + Qpde * d[2] * Qpd + Qpd * Qpd);
						phFs[1] = -2 * phFs[0];
						phFs[2] = phFs[0];
						pgFs[0] = 1;
						pgFs[1] = -2 * (Qpd * Qpd - Qpde * Qpde) / (Qpde * Qpde + Qpde * d[2] * Qpd + Qpd * Qpd);
						pgFs[2] = (Qpde * Qpde - Qpde * d[2] * Qpd + Qpd * Qpd) / (Qpde * Qpde + Qpde * d[2] * Qpd + Qpd * Qpd);
						psFs = new double[pf.纵坐标值d.Length];
						ptFs = new double[pf.纵坐标值d.Length];
						pvFs = new double[pf.纵坐标值d.Length];
						mk(pf.Frequency.Value, pbFs, paFs, psFs, ispol);
						mk(pf.Frequency.Value, pdFs, pcFs, ptFs, ispol);
						mk(pf.Frequency.Value, pgFs, phFs, pvFs, ispol);
						if (!ispol)
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = (long)((psFs[i] + ptFs[i] + pvFs[i]) * pcs) / pcs;
							}
						}
						else
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = psFs[i] + ptFs[i] + pvFs[i];
							}
						}
						break;
					// Eight poles as four second-order sections. The last two pair phFs over pgFs
					// and pfFs over peFs.
					case ESlopeHLpf.Bworth48:
						d[0] = 0.39018064403226;
						d[1] = 1.1111404660392;
						d[2] = 1.66293922460509;
						d[3] = 1.96157056080646;
						paFs[0] = Qpd * Qpd / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						paFs[1] = -2 * paFs[0];
						paFs[2] = paFs[0];
						pbFs[0] = 1;
						pbFs[1] = -2 * (Qpd * Qpd - Qpde * Qpde) / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						pbFs[2] = (Qpde * Qpde - Qpde * d[0] * Qpd + Qpd * Qpd) / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						pcFs[0] = Qpd * Qpd / (Qpde * Qpde + Qpde * d[1] * Qpd + Qpd * Qpd);
						pcFs[1] = -2 * pcFs[0];
						pcFs[2] = pcFs[0];
						pdFs[0] = 1;
						pdFs[1] = -2 * (Qpd * Qpd - Qpde * Qpde) / (Qpde * Qpde + Qpde * d[1] * Qpd + Qpd * Qpd);
						pdFs[2] = (Qpde * Qpde - Qpde * d[1] * Qpd + Qpd * Qpd) / (Qpde * Qpde + Qpde * d[1] * Qpd + Qpd * Qpd);
						phFs[0] = Qpd * Qpd / (Qpde * Qpde + Qpde * d[2] * Qpd + Qpd * Qpd);
						phFs[1] = -2 * phFs[0];
						phFs[2] = phFs[0];
						pgFs[0] = 1;
						pgFs[1] = -2 * (Qpd * Qpd - Qpde * Qpde) / (Qpde * Qpde + Qpde * d[2] * Qpd + Qpd * Qpd);
						pgFs[2] = (Qpde * Qpde - Qpde * d[2] * Qpd + Qpd * Qpd) / (Qpde * Qpde + Qpde * d[2] * Qpd + Qpd * Qpd);
						pfFs[0] = Qpd * Qpd / (Qpde * Qpde + Qpde * d[3] * Qpd + Qpd * Qpd);
						pfFs[1] = -2 * pfFs[0];
						pfFs[2] = pfFs[0];
						peFs[0] = 1;
						peFs[1] = -2 * (Qpd * Qpd - Qpde * Qpde) / (Qpde * Qpde + Qpde * d[3] * Qpd + Qpd * Qpd);
						peFs[2] = (Qpde * Qpde - Qpde * d[3] * Qpd + Qpd * Qpd) / (Qpde * Qpde + Qpde * d[3] * Qpd + Qpd * Qpd);
						psFs = new double[pf.纵坐标值d.Length];
						ptFs = new double[pf.纵坐标值d.Length];
						pvFs = new double[pf.纵坐标值d.Length];
						pwFs = new double[pf.纵坐标值d.Length];
						mk(pf.Frequency.Value, pbFs, paFs, psFs, ispol);
						mk(pf.Frequency.Value, pdFs, pcFs, ptFs, ispol);
						mk(pf.Frequency.Value, pgFs, phFs, pvFs, ispol);
						mk(pf.Frequency.Value, peFs, pfFs, pwFs, ispol);
						if (!ispol)
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = (long)((psFs[i] + ptFs[i] + pvFs[i] + pwFs[i]) * pcs) / pcs;
							}
						}
						else
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = psFs[i] + ptFs[i] + pvFs[i] + pwFs[i];
							}
						}
						break;
					// One second-order section with no truncation pass, as in the low-pass
					// Bessel12 case.
					case ESlopeHLpf.Bessel12:
						d[0] = 1.73205080756888;
						paFs[0] = Qpd * Qpd / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						paFs[1] = -2 * paFs[0];
						paFs[2] = paFs[0];
						pbFs[0] = 1;
						pbFs[1] = -2 * (Qpd * Qpd - Qpde * Qpde) / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						pbFs[2] = (Qpde * Qpde - Qpde * d[0] * Qpd + Qpd * Qpd) / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						mk(pf.Frequency.Value, pbFs, paFs, pf.纵坐标值d, ispol);
						break;
					// Three poles: a second-order section with d[0] plus a first-order section
					// scaled by d[1].
					case ESlopeHLpf.Bessel18:
						d[0] = 1.49128077169616;
						d[1] = 0.94160002653321;
						paFs[0] = Qpd * Qpd / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						paFs[1] = -2 * paFs[0];
						paFs[2] = paFs[0];
						pbFs[0] = 1;
						pbFs[1] = -2 * (Qpd * Qpd - Qpde * Qpde) / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						pbFs[2] = (Qpde * Qpde - Qpde * d[0] * Qpd + Qpd * Qpd) / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						// This reduces to 2/(2 + Qpd/d[1]), so this first-order section's corner
						// sits at Qpd/d[1]. The low-pass Bessel18 first-order section uses
						// d[1]·Qpd instead, moving its corner the opposite way.
						pcFs[0] = d[1] * Qpd / (Qpde + d[1] * Qpd);
						pcFs[1] = -pcFs[0];
						pcFs[2] = 0;
						pdFs[0] = 1;
						pdFs[1] = -(d[1] * Qpd - Qpde) / (Qpde + d[1] * Qpd);
						pdFs[2] = 0;
						psFs = new double[pf.纵坐标值d.Length];
						ptFs = new double[pf.纵坐标值d.Length];
						mk(pf.Frequency.Value, pbFs, paFs, psFs, ispol);
						mk(pf.Frequency.Value, pdFs, pcFs, ptFs, ispol);
						if (!ispol)
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = (long)((psFs[i] + ptFs[i]) * pcs) / pcs;
							}
						}
						else
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = psFs[i] + ptFs[i];
							}
						}
						break;
					// Four poles as two second-order sections with middle factors d[0] and d[1].
					case ESlopeHLpf.Bessel24:
						d[0] = 1.31442234334377;
						d[1] = 1.80951759357649;
						paFs[0] = Qpd * Qpd / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						paFs[1] = -2 * paFs[0];
						paFs[2] = paFs[0];
						pbFs[0] = 1;
						pbFs[1] = -2 * (Qpd * Qpd - Qpde * Qpde) / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						pbFs[2] = (Qpde * Qpde - Qpde * d[0] * Qpd + Qpd * Qpd) / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						pcFs[0] = Qpd * Qpd / (Qpde * Qpde + Qpde * d[1] * Qpd + Qpd * Qpd);
						pcFs[1] = -2 * pcFs[0];
						pcFs[2] = pcFs[0];
						pdFs[0] = 1;
						pdFs[1] = -2 * (Qpd * Qpd - Qpde * Qpde) / (Qpde * Qpde + Qpde * d[1] * Qpd + Qpd * Qpd);
						pdFs[2] = (Qpde * Qpde - Qpde * d[1] * Qpd + Qpd * Qpd) / (Qpde * Qpde + Qpde * d[1] * Qpd + Qpd * Qpd);
						psFs = new double[pf.纵坐标值d.Length];
						ptFs = new double[pf.纵坐标值d.Length];
						mk(pf.Frequency.Value, pbFs, paFs, psFs, ispol);
						mk(pf.Frequency.Value, pdFs, pcFs, ptFs, ispol);
						if (!ispol)
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = (long)((psFs[i] + ptFs[i]) * pcs) / pcs;
							}
						}
						else
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = psFs[i] + ptFs[i];
							}
						}
						break;
					// Six poles as three second-order sections; the third pairs phFs over pgFs.
					case ESlopeHLpf.Bessel36:
						d[0] = 1.81878136609445;
						d[1] = 1.59930837166566;
						d[2] = 1.07710536333862;
						paFs[0] = Qpd * Qpd / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						paFs[1] = -2 * paFs[0];
						paFs[2] = paFs[0];
						pbFs[0] = 1;
						pbFs[1] = -2 * (Qpd * Qpd - Qpde * Qpde) / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						pbFs[2] = (Qpde * Qpde - Qpde * d[0] * Qpd + Qpd * Qpd) / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						pcFs[0] = Qpd * Qpd / (Qpde * Qpde + Qpde * d[1] * Qpd + Qpd * Qpd);
						pcFs[1] = -2 * pcFs[0];
						pcFs[2] = pcFs[0];
						pdFs[0] = 1;
						pdFs[1] = -2 * (Qpd * Qpd - Qpde * Qpde) / (Qpde * Qpde + Qpde * d[1] * Qpd + Qpd * Qpd);
						pdFs[2] = (Qpde * Qpde - Qpde * d[1] * Qpd + Qpd * Qpd) / (Qpde * Qpde + Qpde * d[1] * Qpd + Qpd * Qpd);
						phFs[0] = Qpd * Qpd / (Qpde * Qpde + Qpde * d[2] * Qpd + Qpd * Qpd);
						phFs[1] = -2 * phFs[0];
						phFs[2] = phFs[0];
						pgFs[0] = 1;
						pgFs[1] = -2 * (Qpd * Qpd - Qpde * Qpde) / (Qpde * Qpde + Qpde * d[2] * Qpd + Qpd * Qpd);
						pgFs[2] = (Qpde * Qpde - Qpde * d[2] * Qpd + Qpd * Qpd) / (Qpde * Qpde + Qpde * d[2] * Qpd + Qpd * Qpd);
						psFs = new double[pf.纵坐标值d.Length];
						ptFs = new double[pf.纵坐标值d.Length];
						pvFs = new double[pf.纵坐标值d.Length];
						mk(pf.Frequency.Value, pbFs, paFs, psFs, ispol);
						mk(pf.Frequency.Value, pdFs, pcFs, ptFs, ispol);
						mk(pf.Frequency.Value, pgFs, phFs, pvFs, ispol);
						if (!ispol)
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = (long)((psFs[i] + ptFs[i] + pvFs[i]) * pcs) / pcs;
							}
						}
						else
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = psFs[i] + ptFs[i] + pvFs[i];
							}
						}
						break;
					// Eight poles as four second-order sections; the third and fourth pair phFs
					// over pgFs and pfFs over peFs.
					case ESlopeHLpf.Bessel48:
						d[0] = 1.81936630933058;
						d[1] = 1.69465016047187;
						d[2] = 1.42227636169708;
						d[3] = 0.92434808250642;
						paFs[0] = Qpd * Qpd / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						paFs[1] = -2 * paFs[0];
						paFs[2] = paFs[0];
						pbFs[0] = 1;
						pbFs[1] = -2 * (Qpd * Qpd - Qpde * Qpde) / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						pbFs[2] = (Qpde * Qpde - Qpde * d[0] * Qpd + Qpd * Qpd) / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						pcFs[0] = Qpd * Qpd / (Qpde * Qpde + Qpde * d[1] * Qpd + Qpd * Qpd);
						pcFs[1] = -2 * pcFs[0];
						pcFs[2] = pcFs[0];
						pdFs[0] = 1;
						pdFs[1] = -2 * (Qpd * Qpd - Qpde * Qpde) / (Qpde * Qpde + Qpde * d[1] * Qpd + Qpd * Qpd);
						pdFs[2] = (Qpde * Qpde - Qpde * d[1] * Qpd + Qpd * Qpd) / (Qpde * Qpde + Qpde * d[1] * Qpd + Qpd * Qpd);
						phFs[0] = Qpd * Qpd / (Qpde * Qpde + Qpde * d[2] * Qpd + Qpd * Qpd);
						phFs[1] = -2 * phFs[0];
						phFs[2] = phFs[0];
						pgFs[0] = 1;
						pgFs[1] = -2 * (Qpd * Qpd - Qpde * Qpde) / (Qpde * Qpde + Qpde * d[2] * Qpd + Qpd * Qpd);
						pgFs[2] = (Qpde * Qpde - Qpde * d[2] * Qpd + Qpd * Qpd) / (Qpde * Qpde + Qpde * d[2] * Qpd + Qpd * Qpd);
						pfFs[0] = Qpd * Qpd / (Qpde * Qpde + Qpde * d[3] * Qpd + Qpd * Qpd);
						pfFs[1] = -2 * pfFs[0];
						pfFs[2] = pfFs[0];
						peFs[0] = 1;
						peFs[1] = -2 * (Qpd * Qpd - Qpde * Qpde) / (Qpde * Qpde + Qpde * d[3] * Qpd + Qpd * Qpd);
						peFs[2] = (Qpde * Qpde - Qpde * d[3] * Qpd + Qpd * Qpd) / (Qpde * Qpde + Qpde * d[3] * Qpd + Qpd * Qpd);
						psFs = new double[pf.纵坐标值d.Length];
						ptFs = new double[pf.纵坐标值d.Length];
						pvFs = new double[pf.纵坐标值d.Length];
						pwFs = new double[pf.纵坐标值d.Length];
						mk(pf.Frequency.Value, pbFs, paFs, psFs, ispol);
						mk(pf.Frequency.Value, pdFs, pcFs, ptFs, ispol);
						mk(pf.Frequency.Value, pgFs, phFs, pvFs, ispol);
						mk(pf.Frequency.Value, peFs, pfFs, pwFs, ispol);
						if (!ispol)
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = (long)((psFs[i] + ptFs[i] + pvFs[i] + pwFs[i]) * pcs) / pcs;
							}
						}
						else
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = psFs[i] + ptFs[i] + pvFs[i] + pwFs[i];
							}
						}
						break;
					// Two identical first-order sections with a factor of 1 folded in, so pcFs and
					// pdFs copy paFs and pbFs. At w = KSpd each has gain 1/√2, so the summed log
					// gain is about -0.301.
					case ESlopeHLpf.Lnkwtz12:
						paFs[0] = Qpd / (Qpde + Qpd);
						paFs[1] = -paFs[0];
						paFs[2] = 0;
						pbFs[0] = 1;
						pbFs[1] = -(Qpd - Qpde) / (Qpde + Qpd);
						pbFs[2] = 0;
						pcFs[0] = paFs[0];
						pcFs[1] = paFs[1];
						pcFs[2] = paFs[2];
						pdFs[0] = pbFs[0];
						pdFs[1] = pbFs[1];
						pdFs[2] = pbFs[2];
						psFs = new double[pf.纵坐标值d.Length];
						ptFs = new double[pf.纵坐标值d.Length];
						mk(pf.Frequency.Value, pbFs, paFs, psFs, ispol);
						mk(pf.Frequency.Value, pdFs, pcFs, ptFs, ispol);
						if (!ispol)
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = (long)((psFs[i] + ptFs[i]) * pcs) / pcs;
							}
						}
						else
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = psFs[i] + ptFs[i];
							}
						}
						break;
					// Two identical second-order sections with middle factor 1.41421356237309. At
					// w = KSpd each has gain 1/d, so the summed log gain is again about -0.301.
					case ESlopeHLpf.Lnkwtz24:
						d[0] = 1.41421356237309;
						paFs[0] = Qpd * Qpd / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						paFs[1] = -2 * paFs[0];
						paFs[2] = paFs[0];
						pbFs[0] = 1;
						pbFs[1] = -2 * (Qpd * Qpd - Qpde * Qpde) / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						pbFs[2] = (Qpde * Qpde - Qpde * d[0] * Qpd + Qpd * Qpd) / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						pcFs[0] = paFs[0];
						pcFs[1] = paFs[1];
						pcFs[2] = paFs[2];
						pdFs[0] = pbFs[0];
						pdFs[1] = pbFs[1];
						pdFs[2] = pbFs[2];
						psFs = new double[pf.纵坐标值d.Length];
						ptFs = new double[pf.纵坐标值d.Length];
						mk(pf.Frequency.Value, pbFs, paFs, psFs, ispol);
						mk(pf.Frequency.Value, pdFs, pcFs, ptFs, ispol);
						if (!ispol)
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = (long)((psFs[i] + ptFs[i]) * pcs) / pcs;
							}
						}
						else
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = psFs[i] + ptFs[i];
							}
						}
						break;
					// Six poles: the two Bworth24 high-pass sections plus a third section with the
					// Bworth12 middle factor.
					case ESlopeHLpf.Lnkwtz36:
						d[0] = 0.76536686473018;
						d[1] = 1.84775906502257;
						d[2] = 1.41421356237309;
						paFs[0] = Qpd * Qpd / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						paFs[1] = -2 * paFs[0];
						paFs[2] = paFs[0];
						pbFs[0] = 1;
						pbFs[1] = -2 * (Qpd * Qpd - Qpde * Qpde) / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						pbFs[2] = (Qpde * Qpde - Qpde * d[0] * Qpd + Qpd * Qpd) / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						pcFs[0] = Qpd * Qpd / (Qpde * Qpde + Qpde * d[1] * Qpd + Qpd * Qpd);
						pcFs[1] = -2 * pcFs[0];
						pcFs[2] = pcFs[0];
						pdFs[0] = 1;
						pdFs[1] = -2 * (Qpd * Qpd - Qpde * Qpde) / (Qpde * Qpde + Qpde * d[1] * Qpd + Qpd * Qpd);
						pdFs[2] = (Qpde * Qpde - Qpde * d[1] * Qpd + Qpd * Qpd) / (Qpde * Qpde + Qpde * d[1] * Qpd + Qpd * Qpd);
						phFs[0] = Qpd * Qpd / (Qpde * Qpde + Qpde * d[2] * Qpd + Qpd * Qpd);
						phFs[1] = -2 * phFs[0];
						phFs[2] = phFs[0];
						pgFs[0] = 1;
						pgFs[1] = -2 * (Qpd * Qpd - Qpde * Qpde) / (Qpde * Qpde + Qpde * d[2] * Qpd + Qpd * Qpd);
						pgFs[2] = (Qpde * Qpde - Qpde * d[2] * Qpd + Qpd * Qpd) / (Qpde * Qpde + Qpde * d[2] * Qpd + Qpd * Qpd);
						psFs = new double[pf.纵坐标值d.Length];
						ptFs = new double[pf.纵坐标值d.Length];
						pvFs = new double[pf.纵坐标值d.Length];
						mk(pf.Frequency.Value, pbFs, paFs, psFs, ispol);
						mk(pf.Frequency.Value, pdFs, pcFs, ptFs, ispol);
						mk(pf.Frequency.Value, pgFs, phFs, pvFs, ispol);
						if (!ispol)
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = (long)((psFs[i] + ptFs[i] + pvFs[i]) * pcs) / pcs;
							}
						}
						else
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = psFs[i] + ptFs[i] + pvFs[i];
							}
						}
						break;
					// Eight poles: the Bworth24 high-pass pair, computed once and then copied into
					// the third and fourth slots.
					case ESlopeHLpf.Lnkwtz48:
						d[0] = 0.76536686473018;
						d[1] = 1.84775906502257;
						paFs[0] = Qpd * Qpd / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						paFs[1] = -2 * paFs[0];
						paFs[2] = paFs[0];
						pbFs[0] = 1;
						pbFs[1] = -2 * (Qpd * Qpd - Qpde * Qpde) / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						pbFs[2] = (Qpde * Qpde - Qpde * d[0] * Qpd + Qpd * Qpd) / (Qpde * Qpde + Qpde * d[0] * Qpd + Qpd * Qpd);
						pcFs[0] = Qpd * Qpd / (Qpde * Qpde + Qpde * d[1] * Qpd + Qpd * Qpd);
						pcFs[1] = -2 * pcFs[0];
						pcFs[2] = pcFs[0];
						pdFs[0] = 1;
						pdFs[1] = -2 * (Qpd * Qpd - Qpde * Qpde) / (Qpde * Qpde + Qpde * d[1] * Qpd + Qpd * Qpd);
						pdFs[2] = (Qpde * Qpde - Qpde * d[1] * Qpd + Qpd * Qpd) / (Qpde * Qpde + Qpde * d[1] * Qpd + Qpd * Qpd);
						// These copies make phFs over pgFs and pfFs over peFs repeat the first two
						// sections, so the mk calls pass pgFs and peFs first.
						phFs[0] = paFs[0];
						phFs[1] = paFs[1];
						phFs[2] = paFs[2];
						pgFs[0] = pbFs[0];
						pgFs[1] = pbFs[1];
						pgFs[2] = pbFs[2];
						pfFs[0] = pcFs[0];
						pfFs[1] = pcFs[1];
						pfFs[2] = pcFs[2];
						peFs[0] = pdFs[0];
						peFs[1] = pdFs[1];
						peFs[2] = pdFs[2];
						psFs = new double[pf.纵坐标值d.Length];
						ptFs = new double[pf.纵坐标值d.Length];
						pvFs = new double[pf.纵坐标值d.Length];
						pwFs = new double[pf.纵坐标值d.Length];
						mk(pf.Frequency.Value, pbFs, paFs, psFs, ispol);
						mk(pf.Frequency.Value, pdFs, pcFs, ptFs, ispol);
						mk(pf.Frequency.Value, pgFs, phFs, pvFs, ispol);
						mk(pf.Frequency.Value, peFs, pfFs, pwFs, ispol);
						if (!ispol)
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = (long)((psFs[i] + ptFs[i] + pvFs[i] + pwFs[i]) * pcs) / pcs;
							}
						}
						else
						{
							for (int i = 0; i < pf.纵坐标值d.Length; i++)
							{
								pf.纵坐标值d[i] = psFs[i] + ptFs[i] + pvFs[i] + pwFs[i];
							}
						}
						break;
				}
			}
		}

		//计算得到幅频曲线
		private static void mk(double f, double[] a, double[] b, double[] one, bool ispol = false)
		{
			// mk evaluates one section at every point of one, with b as the numerator M and a as
			// the denominator D, each as [z^0, z^-1, z^-2]. It writes log10 of the gain when ispol
			// is false and the phase in degrees when it is true. The point count is the length of
			// one.
			short n = (short)one.Length;
			double f2;
			double w;
			double m_re;
			double m_im;
			double n_re;
			double n_im;
			double z;

			// Gain branch: each polynomial is evaluated at z = e^{jw} by expanding e^{-jkw} into
			// cosine and minus-sine parts.
			if (!ispol)
			{
				for (int i = 0; i < n; i++)
				{
					// The frequency of point i out of n comes from SConst.Int2Fc. It is converted
					// to radians per sample the same way CalPoint converts the corner.
					f2 = SConst.Int2Fc(i, n, 0.0f);
					w = 2 * Math.PI * f2 / SConst.FS;
					// Real and imaginary parts of M = b0 + b1·e^{-jw} + b2·e^{-2jw}. At w = 0 the
					// imaginary part is 0 and the real part is the sum of the coefficients.
					m_re = b[0] + b[1] * Math.Cos(w) + b[2] * Math.Cos(2 * w);
					m_im = -b[1] * Math.Sin(w) - b[2] * Math.Sin(2 * w);
					// Same expansion for the denominator D from a.
					n_re = a[0] + a[1] * Math.Cos(w) + a[2] * Math.Cos(2 * w);
					n_im = -a[1] * Math.Sin(w) - a[2] * Math.Sin(2 * w);
					// Computes |M|/|D| as one square root of the ratio of the squared magnitudes.
					z = Math.Sqrt((Math.Pow(m_re, 2) + Math.Pow(m_im, 2)) / (Math.Pow(n_re, 2) + Math.Pow(n_im, 2)));
					// Stores log10 of the gain, not 20·log10, so each value is the gain in dB
					// divided by 20; a gain of 0.5 gives about -0.301. Adding these values across
					// sections multiplies the section gains.
					one[i] = Math.Log10(z);
				}
			}
			else
			{
				// Phase branch: the same polynomial evaluation, followed by the angle of M/D.
				for (int i = 0; i < n; i++)
				{
					f2 = SConst.Int2Fc(i, n, 0.0f);
					w = 2 * Math.PI * f2 / SConst.FS;
					m_re = b[0] + b[1] * Math.Cos(w) + b[2] * Math.Cos(2 * w);
					m_im = -b[1] * Math.Sin(w) - b[2] * Math.Sin(2 * w);
					n_re = a[0] + a[1] * Math.Cos(w) + a[2] * Math.Cos(2 * w);
					n_im = -a[1] * Math.Sin(w) - a[2] * Math.Sin(2 * w);
					// These are the imaginary and real parts of M·conj(D). Their angle is angle(M)
					// - angle(D), the section phase, found without dividing by |D|².
					double m_che = n_re * m_im - n_im * m_re;
					double n_che = n_re * m_re + n_im * m_im;
					// Atan2 returns radians in (-π, π], which are converted to degrees. For
					// example, M = j and D = 1 give m_che = 1 and n_che = 0, so the result is 90.
					one[i] = 180 * Math.Atan2(m_che, n_che) / Math.PI;
				}
			}
		}
		#endregion
	}
}
