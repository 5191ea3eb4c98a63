/*
 * Plain data classes that Newtonsoft.Json fills from Rebrickable JSON. The underscore names match
 * the snake_case keys because Json.NET falls back to case-insensitive name matching. Nested
 * objects and lists start initialised, so a missing key leaves an empty instance instead of null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Rebrickable.Api.Reponses
{
    public class AlternativeSetinfo
    {
        public string Set_Num { get; set; }
        public string Name { get; set; }
        public int Year { get; set; }
        public int Num_Parts { get; set; }
        public string Moc_Img_Url { get; set; }
        public string Moc_Url { get; set; }
    }


    public class PartSetInfo
    {
        public string Id { get; set; }
        public int Quantity { get; set; }
        public string Element_Id { get; set; }
        public string Is_Spare { get; set; }
        /// <summary>
        /// A missing "part" key keeps this empty instance, but an explicit JSON null replaces it
        /// with null under Json.NET's default settings.
        /// </summary>
        public Part Part { get; set; } = new Part();
        public Color Color { get; set; } = new Color();
    }

    public class Part
    {
        public string Part_Num { get; set; }
        public string Name { get; set; }
        public string Part_url { get; set; }
        public string Part_img_url { get; set; }
        /// <summary>
        /// Uses PartExternal_Ids, whose BrickLink holds strings; External_Ids with integer ids is not
        /// referenced by Part.
        /// </summary>
        public PartExternal_Ids External_Ids { get; set; } = new PartExternal_Ids();
    }

    public class Color
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Rgb { get; set; }
        public bool Is_Trans { get; set; }
        /// <summary>
        /// Colors use External_Ids, whose BrickLink entry holds a list of integer ids, unlike the
        /// string ids that parts use.
        /// </summary>
        public External_Ids External_Ids { get; set; } = new External_Ids();
    }

    public class External_Ids
    {
        public BrickLink BrickLink { get; set; } = new BrickLink();
    }

    public class BrickLink
    {
        public List<int> Ext_Ids { get; set; } = new List<int>();
    }

    public class PartExternal_Ids
    {
        public List<string> BrickLink { get; set; } = new List<string>();
    }
}
