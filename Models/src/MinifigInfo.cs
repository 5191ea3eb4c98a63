/*
 * Carries the set number, name, part count, and image and page URLs for one minifigure.
 */
namespace Models
{
    public class MinifigInfo
    {
        public string SetNumber { get; set; }
        public string Name { get; set; }
        public int NumberOfParts { get; set; }
        public string ImageUrl { get; set; }
        public string Url { get; set; }
    }
}
