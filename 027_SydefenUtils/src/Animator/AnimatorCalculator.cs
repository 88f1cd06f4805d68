using System;
using Sydefen.DataPackets.Animator;

namespace Sydefen.Utils.Animator
{
    /// <summary>
    /// This class is used for calulating the timer interval for animator controls. 
    /// In contrast to the class AnimatorHelper, it expects the timer interval to
    /// be calculated from the max and min value. The speed travel time, does not equal 
    /// to the time from initial point to destination point. When reaching the destination
    /// it slows down.
    /// </summary>
    public class AnimatorCalculator
    {
        /// <summary>
        /// Holds the last speed computed by GetTimerInterval; until the first call it equals
        /// DefaultSpeed.
        /// </summary>
        public double CurrentFramesPerSecond = 0;

        public AnimationDirection Direction
        {
            get { return this._Direction; }
            set { this._Direction = value; }
        }

        public double MaxValue
        {
            get { return this._MaxValue; }
            set
            {
                this._MaxValue = value;
                // Origin is recomputed whenever either bound changes, so it always stays the
                // midpoint of the current range.
                Origin = (this.MinValue + this.MaxValue) / 2;
            }
        }
        public double MinValue
        {
            get { return this._MinValue; }
            set
            {
                this._MinValue = value;
                Origin = (this.MinValue + this.MaxValue) / 2;
            }
        }

        public double MaxSpeed { get; set; }
        public double DefaultSpeed { get; set; }

        private double Origin;

        private AnimationDirection _Direction = AnimationDirection.Forward;
        private double _MaxValue = 10;
        private double _MinValue = -10;

        public AnimatorCalculator(double MinValue, double MaxValue, double MaxSpeed, double DefaultSpeed)
        {
            this.MinValue = MinValue;
            this.MaxValue = MaxValue;
            this.MaxSpeed = MaxSpeed;
            this.DefaultSpeed = DefaultSpeed;

            this.Origin = (this.MinValue + this.MaxValue) / 2;
            this.CurrentFramesPerSecond = DefaultSpeed;
        }

        public double GetTimerInterval(double value)
        {
            double interval = 0;

            // Speed grows with distance from the midpoint. For Min -10, Max 10 and MaxSpeed 20,
            // value 5 gives 5/10*20 = 10 fps, so the interval is 100 ms.
            double speed = Math.Abs(value - Origin) / (MaxValue - Origin) * MaxSpeed;
            // A speed of 0.01 or less returns interval 0 rather than dividing by zero or a
            // near-zero value.
            if (speed > 0.01)
            {
                interval = 1000 / speed;
            }
            else
            {
                interval = 0;
            }
        
            CurrentFramesPerSecond = speed;
            return interval;
        }

        public double GetDefaultTimerInterval()
        {
            // A DefaultSpeed of zero returns 0 instead of dividing by zero.
            if (DefaultSpeed == 0)
                return 0;
            return 1000 / this.DefaultSpeed;
        }

        public AnimationDirection GetDirection(double value)
        {
            AnimationDirection dir = AnimationDirection.None;
            // A value exactly at the midpoint gives None.
            if (value > Origin)
            {
                dir = AnimationDirection.Forward;
            }
            else if (value < Origin)
            {
                dir = AnimationDirection.Backward;
            }
            return dir;
        }
    }
}
