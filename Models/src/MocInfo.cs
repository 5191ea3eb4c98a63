/*
 * Holds listing data for one MOC and formats its name, year and part count into display strings.
 */
namespace Models
{
    public class MocInfo
    {
        public string SetNumber { get; set; }

        public string Name { get; set; }

        public int Year { get; set; }

        public int NumberOfParts { get; set; }

        public string ImageUrl { get; set; }

        public string Url { get; set; }

        public string NameAndYearDisplay
        {
            get
            {
                // Produces "Name (Year)"; Year is an int, so an unset year shows as 0.
                return string.Format("{0} ({1})", Name, Year);
            }
        }

        public string BrickCountDisplay
        {
            get
            {
                return string.Format("Number of bricks: {0}", NumberOfParts);
            }
        }
    }
}
