/*
 * Configures AutoMapper to turn the catalogue's response types, named after the web API's
 * snake-case fields, into the app's models. Members whose names differ are mapped explicitly, and
 * same-named members map by themselves. Each nested type gets its own map, so a part entry carries
 * its part, color and external ids across as a whole. ViewModelInstaller adds this profile to the
 * one shared mapper.
 */
using AutoMapper;
using Models;
using Rebrickable.Api.Reponses;
using Xamarin.Essentials;

namespace BrickManager.Services
{
    /// <summary>
    /// Maps the catalogue's responses onto the app's models, field by field.
    /// </summary>
    public class RebrickableProfile : Profile
    {
        public RebrickableProfile()
        {
            // A set looked up now records the build that created it; exporting checks it.
            CreateMap<GetSetResponse, SetInfo>()
                .ForMember(d => d.Number, o => o.MapFrom(s => s.Set_Num))
                .ForMember(d => d.Description, o => o.MapFrom(s => s.Name))
                .ForMember(d => d.ImageUrl, o => o.MapFrom(s => s.Set_Img_Url))
                .ForMember(d => d.PartCount, o => o.MapFrom(s => s.Num_Parts))
                .ForMember(d => d.CreatedWithBuildNumber, o => o.MapFrom(s => int.Parse(VersionTracking.CurrentBuild)));

            // Both namespaces declare PartSetInfo, Part, Color and the id types, so every name
            // here is written out in full.
            CreateMap<Rebrickable.Api.Reponses.PartSetInfo, Models.PartSetInfo>()
                .ForMember(d => d.ElementId, o => o.MapFrom(s => s.Element_Id))
                .ForMember(d => d.IsSpare, o => o.MapFrom(s => s.Is_Spare));
            CreateMap<Rebrickable.Api.Reponses.Part, Models.Part>()
                .ForMember(d => d.Number, o => o.MapFrom(s => s.Part_Num))
                .ForMember(d => d.ImageUrl, o => o.MapFrom(s => s.Part_img_url));
            // Maps without options rely on the two types having members with matching names.
            CreateMap<Rebrickable.Api.Reponses.PartExternal_Ids, Models.PartExternal_Ids>();
            CreateMap<Rebrickable.Api.Reponses.Color, Models.Color>()
                .ForMember(d => d.IsTransparent, o => o.MapFrom(s => s.Is_Trans));
            CreateMap<Rebrickable.Api.Reponses.External_Ids, Models.External_Ids>();
            CreateMap<Rebrickable.Api.Reponses.BrickLink, Models.BrickLink>();

            // Minifigs and alternate builds go to separate models. MOCs take their image and link
            // from the Moc_ fields instead of the Set_ ones.
            CreateMap<MinifigSetInfo, MinifigInfo>()
                .ForMember(d => d.SetNumber, o => o.MapFrom(s => s.Set_Num))
                .ForMember(d => d.NumberOfParts, o => o.MapFrom(s => s.Num_Parts))
                .ForMember(d => d.ImageUrl, o => o.MapFrom(s => s.Set_Img_Url))
                .ForMember(d => d.Url, o => o.MapFrom(s => s.Set_Url));
            CreateMap<AlternativeSetinfo, MocInfo>()
                .ForMember(d => d.SetNumber, o => o.MapFrom(s => s.Set_Num))
                .ForMember(d => d.NumberOfParts, o => o.MapFrom(s => s.Num_Parts))
                .ForMember(d => d.ImageUrl, o => o.MapFrom(s => s.Moc_Img_Url))
                .ForMember(d => d.Url, o => o.MapFrom(s => s.Moc_Url));
        }
    }
}
