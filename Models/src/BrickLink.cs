/*
 * Holds integer BrickLink ids in a list that starts out empty.
 */
using System.Collections.Generic;

namespace Models
{
    public class BrickLink
    {
        public List<int> Ext_Ids { get; set; } = new List<int>();
    }
}
