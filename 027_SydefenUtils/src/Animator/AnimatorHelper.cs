/*
 * Maps a value in a min–max range to a signed speed, a direction and a timer interval. The
 * midpoint of the range means speed zero. Values above it give positive speeds and Forward, values
 * below it give negative speeds and Backward, and the range ends give ±MaxSpeed. Setting MinValue
 * or MaxValue recomputes the step and the midpoint, while setting MaxSpeed recomputes only the
 * step; MinSpeed is only stored. CalculateIntervalFromValue chains CalculateSpeed and
 * SpeedToInterval, and the first of these also updates Direction.
 */
using System;
using Sydefen.DataPackets.Animator;


namespace Sydefen.Utils.Animator
{
    public class AnimatorHelper
    {
        #region Private Variables

		/// <summary>
		/// Milliseconds per speed step in SpeedToInterval.
		/// </summary>
		private double _Ticks = 100;
        private double _MaxSpeed = 10;
        private double _MinSpeed = -10;
        /// <summary>
        /// Value units per speed unit; the default 1 matches the default range and MaxSpeed: 20 /
        /// (2 * 10).
        /// </summary>
        private double _Step = 1;
        private double _MinValue = -10;
        private double _MaxValue = 10;
        /// <summary>
        /// Midpoint of the range, where the speed is zero; it is 0 until a range is set, which
        /// matches the default range.
        /// </summary>
        private double _NullValue;

        #endregion

        #region Public Properties

        public double Ticks
        {
            set { _Ticks = value; }
            get { return _Ticks; }
        }

        public double MaxSpeed
        {
            set 
            {
                _MaxSpeed = value;
                SetStep();           
            }
            get { return _MaxSpeed; }
        }

        public double MinSpeed
        {
            set { _MinSpeed = value; }
            get { return _MinSpeed; }
        }

        public double MinValue
        {
            set 
            {
                _MinValue = value;
                SetStep();
                SetNullValue();
            }
            get { return _MinValue; }
        }

        public double MaxValue
        {
            set
            {
                _MaxValue = value;
                SetStep();
                SetNullValue();
            }
            get { return _MaxValue; }
        }

        public AnimationDirection Direction { get; set; }

        #endregion

        /// <summary>
        /// Keeps the field defaults: range -10 to 10, MaxSpeed 10, step 1, midpoint 0, Ticks 100.
        /// </summary>
        public AnimatorHelper()
        {
        } 
        
        public AnimatorHelper(double Ticks, double MaxSpeed, double MinSpeed, double MinValue, double MaxValue)
        {
            _Ticks = Ticks;
            _MaxSpeed = MaxSpeed;
            _MinSpeed = MinSpeed;
            _MinValue = MinValue;
            _MaxValue = MaxValue;
            
            SetNullValue();
            SetStep();
        }

        /// <summary>
        /// Half the range per MaxSpeed, so either end of the range maps to a speed of ±MaxSpeed.
        /// Example: range 0 to 10 and MaxSpeed 5 give 10 / 10 = 1. With MaxSpeed 0 and a non-empty
        /// range, the double division gives infinity instead of throwing, so every speed comes out
        /// as 0.
        /// </summary>
        private void SetStep()
        {
            try
            {
                _Step = ((double)(_MaxValue - _MinValue) / (2.0 * _MaxSpeed));
            }
            catch(Exception ex)
            {
                _Step = Double.NaN;
            }           
        }

        private void SetNullValue()
        {
            // The null point is where speed is zero. Min -10, Max 10 gives (10+(-10))/2 = 0; Min 0,
            // Max 10 gives (10+0)/2 = 5.
            _NullValue = (_MaxValue + _MinValue) / 2;
        }

        /// <summary>
        /// Calculate timer interval depending on value
        /// </summary>
        /// <param name="value">value where interval should be get</param>
        /// <returns>timer interval in ms</returns>
        public double CalculateIntervalFromValue(double value)
        {
            double d = CalculateSpeed(value);
            double Interval = SpeedToInterval(d);
            return Interval;
        }

        /// <summary>
        /// calculate speed from given value
        /// </summary>
        /// <param name="Value"></param>
        /// <returns>speed</returns>
        public double CalculateSpeed(double Value)
        {
            // Example: range 0 to 10 and MaxSpeed 5 give midpoint 5 and step 1, so value 8 gives
            // speed 3 Forward and value 0 gives -5 Backward.
            double Speed = Double.NaN;

            try
            {   // Zero ausnehmen
                if ((double)Value == _NullValue)
                {
                    // At the midpoint Direction is not touched and keeps its previous value.
                    Speed = 0;
                }
                else
                {
                    // getting speed from Value
                    Speed = ((double)((double)Value - _NullValue) / _Step);
                    Direction = Speed < 0 ? AnimationDirection.Backward : AnimationDirection.Forward;
                }
            }
            catch (Exception ex)
            {
                Speed = Double.NaN;
            }

            return Speed;
        }

        /// <summary>
        /// convert Speed to timer interval
        /// i.e. -1 --> (10 + 1 -1) * 100 = 1000 (Backward)
        /// i.e. 1 --> (10 + 1 -1) * 100 = 1000 (Forward)
        /// i.e. 10 --> (10 + 1 -10) * 100 = 100 (Forward)
        /// i.e. -10 --> (10 + 1 -10) * 100 = 100 (Backward)
        /// i.e. -5 --> (10 + 1 -5) * 100 = 600 (Backward)
        /// i.e. 5 --> (10 + 1 -5) * 100 = 600 (Forward)
        /// </summary>
        /// <param name="dSpeed">Speed between -10 and 10</param>
        /// <returns>TimerInterval</returns>
        public double SpeedToInterval(double dSpeed)
        {
            try
            {
                if (dSpeed == 0)
                {
                    return 0;// return Timer.Interval 0 means stopped
                }
                else
                {
                    // A value outside the range gives a |speed| above MaxSpeed and an interval
                    // below Ticks; e.g. MaxSpeed 10 and speed 12 give (10 + 1 - 12) * 100 = -100.
                    return (MaxSpeed + 1 - Math.Abs(dSpeed)) * Ticks;
                }
            }
            catch (Exception ex)
            {
                return Double.NaN;
            }
        }
    }
}
