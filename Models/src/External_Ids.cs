namespace Models
{
    /// <summary>
    /// Wraps a single BrickLink object whose ids are integers, unlike PartExternal_Ids.
    /// </summary>
    public class External_Ids
    {
        public BrickLink BrickLink { get; set; }
    }
}
