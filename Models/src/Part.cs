namespace Models
{
    public class Part
    {
        public string Number { get; set; }
        public string Name { get; set; }
        public string ImageUrl { get; set; }
        public External_Ids2 External_Ids { get; set; } = new External_Ids2();
    }
}
