/*
 * A stored health state or exercise, with a timestamp, a title and an integer Effect. The class
 * defines four values for Type, including COMBO and NONE, although the column accepts any string.
 */
using System;
using SQLite;

namespace Telvimex.AccuChekConnect.Core.Persistence.Model
{

    public class HealthStatesExercisesDbItem : IDbItem
    {
        public const string HealthState = "HEALTH_STATE";
        public const string Exercise = "EXERCISE";
        public const string Combo = "COMBO";
        public const string None = "NONE";
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public long Timestamp { get; set; }

        public string Type { get; set; }

        public string Title { get; set; }

        public int Effect { get; set; }
    }
}
