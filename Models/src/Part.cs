/*
 * A catalogue part as the app holds it; External_Ids starts as an empty object rather than null.
 */
namespace Models
{
    public class Part
    {
        public string Number { get; set; }
        public string Name { get; set; }
        public string ImageUrl { get; set; }
        public PartExternal_Ids External_Ids { get; set; } = new PartExternal_Ids();
    }
}
