/*
 * Stores a saved set's summary, comments, progress percentage and change time, with display
 * strings and a completion check derived from Progress; the computed members are left out of
 * Newtonsoft JSON serialization.
 */
using Newtonsoft.Json;
using System;

namespace Models
{
    public class SetInfo : BaseViewModel
    {
        public int CreatedWithBuildNumber { get; set; }

        public string Number { get; set; }

        public string Description { get; set; }

        public string ImageUrl { get; set; }

        [JsonIgnore]
        public string DescriptionAndYearDisplay
        {
            get
            {
                return string.Format("{0} ({1})", Description, Year);
            }
        }

        public string Comments { get; set; }

        public int PartCount { get; set; }

        public int Year { get; set; }

        [JsonIgnore]
        public string ProgressDisplay
        {
            get
            {
                // NaN progress shows as "0%", and other values are floored, so 66.7 shows "66%".
                return string.Format("{0}%", float.IsNaN(Progress) ? 0 : Math.Floor(Progress));
            }
        }

        public float Progress { get; set; }

        public DateTime DateChanged { get; set; }

        [JsonIgnore]
        public bool IsComplete
        {
            get
            {
                // Exact comparison, so 99.9 counts as incomplete.
                return Progress == 100;
            }
        }
    }
}
