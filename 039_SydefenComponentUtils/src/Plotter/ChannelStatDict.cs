/*
 * Keeps count, minimum, maximum, mean and standard deviation for named data series, with MongoDB
 * BSON mapping attributes. ChannelStatDict maps a series key to its SeriesStatistics. A
 * SeriesStatistics is filled in one of two ways. Update(DateTime, double, double) folds each value
 * into the running mean and standard deviation without keeping earlier samples.
 * Update(IEnumerable<double>, ...) recomputes the figures from a whole list. Both multiply every
 * value by the given factor first.
 */
namespace Sydefen.ComponentUtils.Plotter {

    using MongoDB.Bson;
    using MongoDB.Bson.Serialization.Attributes;
    using MongoDB.Bson.Serialization.Options;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class ChannelStatDict {
        /// <summary>
        /// Datenbank Id
        /// </summary>
        [BsonId]
        public ObjectId Id { get; set; }
        /// <summary>
        /// ArrayOfArrays writes each entry as a two-element [key, value] array, so the keys are not
        /// used as BSON element names.
        /// </summary>
        [BsonDictionaryOptions(DictionaryRepresentation.ArrayOfArrays)]
        public Dictionary<string, SeriesStatistics> dict { get; set; }
    }

    public class DateTimeRange {
        public DateTime DtFrom { get; set; } = DateTime.MinValue;
        public DateTime DtTo { get; set; } = DateTime.MinValue;

        public DateTimeRange() { }
        public DateTimeRange(DateTime DtFrom, DateTime DtTo) {
            this.DtFrom = DtFrom;
            this.DtTo = DtTo;
        }
    }


    public class SeriesStatistics {
        /// <summary>
        /// Datenbank Id
        /// </summary>
        [BsonId, BsonIgnoreIfDefault]
        public ObjectId Id { get; set; }
        [BsonElement()]
        public double Count { get; set; }
        [BsonElement()]
        public double Maximum { get; set; }
        [BsonElement()]
        public double Minimum { get; set; }
        /// <summary>
        /// Derived from StandardDeviation and not stored; a standard deviation of 2 gives 4.
        /// </summary>
        [BsonIgnore]
        public double Variance {
            get {
                return this.StandardDeviation * this.StandardDeviation;
            }
        }
        [BsonElement()]
        public double Mean { get; set; }
        [BsonElement()]
        public double StandardDeviation { get; set; }
        [BsonElement()]
        public double Skewness { get; set; }

        /// <summary>
        /// Maximum and Minimum are compared with their current values, which are 0 on a new
        /// instance.
        /// </summary>
        public void Update(DateTime dt, double value, double dFactor) {
            var dFactval = value * dFactor;
            if (dFactval > this.Maximum) {
                this.Maximum = dFactval;
            }
            if (dFactval < this.Minimum) {
                this.Minimum = dFactval;
            }
 
            // True whenever Count is above 0; with Count 0 the std-dev step divides by zero, so
            // the first sample only sets the mean.
            if (this.Count + 1 > 1) {
                // The old mean is kept because the standard-deviation step needs both means.
                // Example: Count 1, Mean 2, StandardDeviation 0 and value 4 give Mean 3 and
                // StandardDeviation sqrt(0 + (4-3)*(4-2)) = 1.414, the sample standard deviation
                // of 2 and 4.
                double dMeanAlt = this.Mean;
                this.Mean = GetNewMeanFromOldMean(this.Count, this.Mean, dFactval);
                this.StandardDeviation = GetStdDevNeuFromStdDevAlt(this.Count, this.Variance, this.Mean, dMeanAlt, dFactval);
            } else {
                this.Mean = dFactval;
            }
            this.TimeRange.DtTo = dt;
            // Count goes up last so both formulas above see the number of samples before this one.
            this.Count += 1;
        }

        public DateTimeRange TimeRange { get; set; } = new DateTimeRange(DateTime.MinValue, DateTime.MaxValue);

        /// <summary>
        /// Replaces Count, Maximum, Minimum, StandardDeviation and Mean with the figures MathNet
        /// computes over the whole scaled list; earlier values play no part.
        /// </summary>
        public void Update(IEnumerable<double> vList, double Factor, DateTime dtFrom, DateTime dtTo) {
            var vFactorList = vList.Select(value => value * Factor).ToList();

            var ds = new MathNet.Numerics.Statistics.DescriptiveStatistics(vFactorList);
            this.Count = ds.Count;
            this.Maximum = ds.Maximum;
            this.Minimum = ds.Minimum;
            this.StandardDeviation = ds.StandardDeviation;
            this.Mean = ds.Mean;
        }


        /// <summary>
        /// Mean of n+1 values from the mean of the first n; n 2, mean 3 and new value 6 give
        /// (6+6)/3 = 4.
        /// </summary>
        private double GetNewMeanFromOldMean(double n, double meanOld, double xNeu) {
            return (n * meanOld + xNeu) / (n + 1);
        }
        /// <summary>
        /// Sample standard deviation after adding xNeu, from the sample variance of the first n
        /// values; n must be at least 1.
        /// </summary>
        private double GetStdDevNeuFromStdDevAlt(double n, double varOld, double meanNeu, double meanOld, double xNeu) {
            return Math.Sqrt((n - 1) / n * varOld + 1 / n * (xNeu - meanNeu) * (xNeu - meanOld));
        }

    }
}
