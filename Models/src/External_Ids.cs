namespace Models
{
    /// <summary>
    /// Wraps a single BrickLink object whose ids are integers, unlike External_Ids2.
    /// </summary>
    public class External_Ids
    {
        public BrickLink BrickLink { get; set; }
    }
}
