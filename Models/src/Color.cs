/*
 * Describes a color by id, name, RGB value, transparency and external ids, and derives display
 * strings from the name and RGB value.
 */
namespace Models
{
    public class Color
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Rgb { get; set; }
        public bool IsTransparent { get; set; }
        public External_Ids External_Ids { get; set; }

        public string RgbDisplay
        {
            get
            {
                return "#" + Rgb;
            }
        }

        public string NameDisplay
        {
            get
            {
                // Any name beginning with "[No Color" collapses to the short label "[No Color]".
                if (Name.StartsWith("[No Color"))
                    return "[No Color]";

                return Name;
            }
        }
    }
}
