/*
 * Holds BrickLink part ids as strings in a list that starts out empty.
 */
using System.Collections.Generic;

namespace Models
{
    public class PartExternal_Ids
    {
        public List<string> BrickLink { get; set; } = new List<string>();
    }
}
