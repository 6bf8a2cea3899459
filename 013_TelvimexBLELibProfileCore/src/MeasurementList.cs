/*
 * Wraps a list of measurements as IData; the parameterless constructor starts with an empty
 * List<T>, and the other keeps the given list.
 */
using System.Collections.Generic;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
    public class MeasurementList<T> : IData
    {
        public MeasurementList() : base()
        {
            this.Measurements = new List<T>();
        }

        public MeasurementList(IList<T> measurements)
        {
            this.Measurements = measurements;
        }

        public IList<T> Measurements { get; set; }
    }
}
