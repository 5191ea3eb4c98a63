/*
 * Classes that the catalogue's JSON replies are read into, with properties named after the web
 * API's fields, for example Set_Num for set_num. The three list responses keep only the results
 * array of a paged reply and drop its count and next link.
 */
using System.Collections.Generic;

namespace Rebrickable.Api.Reponses
{
    public class GetSetResponse
    {
        public string Set_Num { get; set; }
        public string Name { get; set; }
        public int Year { get; set; }
        public int Num_Parts { get; set; }
        public string Set_Img_Url { get; set; }
    }

    public class GetPartsBySetResponse
    {
        public List<PartSetInfo> Results { get; set; }
    }

    public class GetMinifigsBySetResponse
    {
        public List<MinifigSetInfo> Results { get; set; }
    }

    public class GetAlternativeBuildsResponse
    {
        public List<AlternativeSetinfo> Results { get; set; }
    }

    public class MinifigSetInfo
    {
        public string Set_Num { get; set; }
        public string Name { get; set; }
        public int Num_Parts { get; set; }
        public string Set_Img_Url { get; set; }
        public string Set_Url { get; set; }
    }
}
