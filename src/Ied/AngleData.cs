/*
 * Derives six angles, in radians, from one set of first-harmonic measurements. Three are angles
 * between phase voltage vectors, found by the law of cosines from phase and line magnitudes. The
 * other three are current-to-voltage angles, taken from each phase's power factor and signed by
 * its reactive power. Calculate builds a fresh AngleData and returns it unfilled, with
 * IsCalculated false, when any input is missing. Otherwise it writes all six quantities, replacing
 * any NaN or infinite intermediate angle with a fallback so that every stored value is finite.
 */
using System;






namespace Ied
{
	/// <summary>
	/// Хранит и вычисляет значения углов для панели УгВнутр
	/// </summary>
	public class AngleData : QuantityCollection
	{		
		/// <summary>
		/// Radian constants: Rad180 is π and Rad360 is 2π. They serve as the π fallback for a
		/// current angle and as the full turn that closes the three voltage angles.
		/// </summary>
		private static float Rad180 = (float)System.Math.PI;
		private static float Rad90 = 0.5F * Rad180;
		private static float Rad360 = 2 * Rad180;		

        /// <summary>
        /// Были ли значения рассчитаны
        /// </summary>
        public bool IsCalculated { get; private set; }

        /// <summary>
        /// Угол между линейным напряжением UAB и фазным напряжением UA
        /// </summary>
        public Quantity ABVoltageAngle { get; private set; }

        /// <summary>
        /// Угол между линейным напряжением UCA и фазным напряжением UA
        /// </summary>
        public Quantity ACVoltageAngle { get; private set; }

        /// <summary>
        ///  Угол между линейным напряжением UBC и фазным напряжением UB
        /// </summary>
        public Quantity BCVoltageAngle { get; private set; }

        /// <summary>
        /// Угол между фазным током Ia и фазным напряжением UA
        /// </summary>
        public Quantity AVoltageCurrentAngle { get; private set; }

        /// <summary>
        /// Угол между фазным током Ib и фазным напряжением UB
        /// </summary>
        public Quantity BVoltageCurrentAngle { get; private set; }

        /// <summary>
        /// Угол между фазным током Ic и фазным напряжением UC
        /// </summary>
        public Quantity CVoltageCurrentAngle { get; private set; }

        public AngleData()
        {
            // Each property gets its own Quantity; ACVoltageAngle is built from
            // QuantityDefinition.CAVoltageAngle.
            ABVoltageAngle = new Quantity(QuantityDefinition.ABVoltageAngle);
            ACVoltageAngle = new Quantity(QuantityDefinition.CAVoltageAngle);
            BCVoltageAngle = new Quantity(QuantityDefinition.BCVoltageAngle);
            AVoltageCurrentAngle = new Quantity(QuantityDefinition.AVoltageCurrentAngle);
            BVoltageCurrentAngle = new Quantity(QuantityDefinition.BVoltageCurrentAngle);
            CVoltageCurrentAngle = new Quantity(QuantityDefinition.CVoltageCurrentAngle);
            
            // Fills the inherited items array with the same objects the properties return, in the
            // fixed order AB, CA, BC voltage angles, then A, B, C current angles.
            items = new[]
            {
                ABVoltageAngle, ACVoltageAngle, BCVoltageAngle,
                AVoltageCurrentAngle, BVoltageCurrentAngle, CVoltageCurrentAngle,
            };
        }

        /// <summary>
		/// Возвращает углы вычисленные на основе измерений
		/// </summary>
		/// <param name="m"></param>
		/// <returns></returns>
		public static AngleData Calculate(MeasurementData m)
		{
			// A new instance is built on every call, so results never share Quantity objects with
			// earlier calls.
			AngleData ret = new AngleData();

			// Any missing input ends the calculation early, and no angle value is written. Line
			// voltage AB is not checked, because the AB angle is derived from the other two.
			if (!AreValuesSet(m.FirstHarmonicPhaseAVoltage, m.FirstHarmonicPhaseBVoltage, m.FirstHarmonicPhaseCVoltage,
                               m.LineVoltageAC, m.LineVoltageBC,
                               m.FirstHarmonicPhaseAActivePower, m.FirstHarmonicPhaseBActivePower, m.FirstHarmonicPhaseCActivePower,
                               m.FirstHarmonicPhaseAReactivePower, m.FirstHarmonicPhaseBReactivePower, m.FirstHarmonicPhaseCReactivePower,
                               m.PhaseAPowerFactor, m.PhaseBPowerFactor, m.PhaseCPowerFactor,
                               m.FirstHarmonicPhaseACurrent, m.FirstHarmonicPhaseBCurrent, m.FirstHarmonicPhaseCCurrent))
			{
				return ret;
			}

            var ia = (float)m.FirstHarmonicPhaseACurrent.Value;
            var ib = (float)m.FirstHarmonicPhaseBCurrent.Value;
            var ic = (float)m.FirstHarmonicPhaseCCurrent.Value;

            var ua = (float)m.FirstHarmonicPhaseAVoltage.Value;
            var ub = (float)m.FirstHarmonicPhaseBVoltage.Value;
            var uc = (float)m.FirstHarmonicPhaseCVoltage.Value;

            var uac = (float)m.LineVoltageAC.Value;
            var ubc = (float)m.LineVoltageBC.Value;

            var pa = (float)m.FirstHarmonicPhaseAActivePower.Value;
            var pb = (float)m.FirstHarmonicPhaseBActivePower.Value;
            var pc = (float)m.FirstHarmonicPhaseCActivePower.Value;

            var qa = (float)m.FirstHarmonicPhaseAReactivePower.Value;
            var qb = (float)m.FirstHarmonicPhaseBReactivePower.Value;
            var qc = (float)m.FirstHarmonicPhaseCReactivePower.Value;

            var kpa = (float)m.PhaseAPowerFactor.Value;
            var kpb = (float)m.PhaseBPowerFactor.Value;
            var kpc = (float)m.PhaseCPowerFactor.Value;

			// Balanced example: ua = uc = 100 and uac = 173.2 give cos = (10000 + 10000 − 30000) /
			// 20000 = −0.5, so uacAngle ≈ 2.094 rad (120°).
			float uacAngle = CalcLineLineVoltageAngle(uc, ua, uac);
			float ubcAngle = CalcLineLineVoltageAngle(ub, uc, ubc);
			float uabAngle=0;
			float iaUaAngle=0;
            float ibUbAngle = 0;
            float icUcAngle = 0;
			
            // A zero phase voltage or a cosine left outside −1..1 comes back as NaN, and the angle
            // then falls back to 0.
            if(IsInfinityOrNaN(uacAngle))
            {
                uacAngle = 0;
            }

            if(IsInfinityOrNaN(ubcAngle))
            {
                ubcAngle = 0;
            }
			// The three angles around the neutral sum to 2π, so AB is the remainder: 6.283 − 2.094
			// − 2.094 ≈ 2.094. If either angle fell back to 0, AB stays 0 instead of absorbing the
			// missing value.
			if (uacAngle != 0 && ubcAngle != 0)
			{
				uabAngle = Rad360 - uacAngle - ubcAngle;
			}
			
			// Computed only when both voltage and current are nonzero; otherwise the angle stays 0
			// through the later steps. Acos maps the power factor to 0..π, so kpa = 0.5 gives
			// 1.047 rad.
			if(ua != 0 && ia != 0)
			{
				iaUaAngle = (float)System.Math.Acos(kpa);
			}

            if (ub != 0 && ib != 0)
            {
                ibUbAngle = (float)System.Math.Acos(kpb);
            }
            if (uc != 0 && ic != 0)
            {
                icUcAngle = (float)System.Math.Acos(kpc);
            }

		   // A power factor outside −1..1 makes Acos return NaN, and the angle is then taken as 0
		   // for positive active power and π otherwise. A valid angle turns negative when reactive
		   // power is negative, so kpa = 0.5 with qa = −200 yields −1.047, while qa = 0 leaves it
		   // positive.
		   if(IsInfinityOrNaN(iaUaAngle))
		   {
		       iaUaAngle = pa > 0  ? 0 : Rad180;
		   }
		   else if(qa != 0)
		   {
		       iaUaAngle *= System.Math.Sign(qa);
		   }

            if (IsInfinityOrNaN(ibUbAngle))
            {
                ibUbAngle = pb > 0 ? 0 : Rad180;
            }
            else if (qb != 0)
            {
                ibUbAngle *= System.Math.Sign(qb);
            }

            if (IsInfinityOrNaN(icUcAngle))
            {
                icUcAngle = pc > 0 ? 0 : Rad180;
            }
            else if (qc != 0)
            {
                icUcAngle *= System.Math.Sign(qc);
            }

		   ret.ABVoltageAngle.Value = uabAngle;
		   ret.BCVoltageAngle.Value = ubcAngle;
		   ret.ACVoltageAngle.Value = uacAngle;
		   ret.AVoltageCurrentAngle.Value = iaUaAngle;
           ret.BVoltageCurrentAngle.Value = ibUbAngle;
           ret.CVoltageCurrentAngle.Value = icUcAngle;  
		   
		   // Set only after all six values are written.
		   ret.IsCalculated = true;

		   return ret;
		}

	    /// <summary>
	    /// Stops at the first quantity whose Value is null; an empty argument list counts as all
	    /// set.
	    /// </summary>
	    private static bool AreValuesSet(params Quantity[] measurements)
		{
			foreach (var m in measurements)
			{
				if (m.Value == null)
				{
					return false;
				}
			}
			return true;
		}

        /// <summary>
        /// Solves cos = (L1N² + L2N² − L1L2²) / (2·L1N·L2N) for the angle between the two phase
        /// voltages. A zero phase voltage makes the divisor zero, and the result is then NaN.
        /// </summary>
        private static float CalcLineLineVoltageAngle(float L1NVoltage, float L2NVoltage, float L1L2Voltage)
        {
             double l1NVotSqr = System.Math.Pow(L1NVoltage, 2);
             double l2NVotSqr = System.Math.Pow(L2NVoltage, 2);
             double l1l2VotSqr = System.Math.Pow(L1L2Voltage, 2);
            
            var value =  0.5 * (l1NVotSqr + l2NVotSqr - l1l2VotSqr) / (L1NVoltage * L2NVoltage);
            
            //Данное округление необходимо т.к. поступает прямоугольное напряжение(постоянка в системе)
            if (value > 1 && System.Math.Round(value) == 1)
            {
                // Reached for cosines above 1 but below 1.5, since Math.Round rounds half to even
                // and sends 1.5 to 2. The clamp gives an angle of 0 instead of NaN.
                value = 1;
            }
            else if (value < -1 && System.Math.Round(value) == -1)
            {
                // Mirror case, from −1.5 up to −1, giving π.
                value = -1;
            }

            // Cosines beyond those ranges still reach Acos and return NaN, which Calculate
            // replaces with 0.
            return (float)System.Math.Acos(value);

        }

        private static bool IsInfinityOrNaN(float value)
        {
            return float.IsNaN(value) || float.IsInfinity(value);
        }
	}
}
