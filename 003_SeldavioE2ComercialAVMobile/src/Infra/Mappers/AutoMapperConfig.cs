/*
 * Configures AutoMapper's static Mapper with eight profiles, one per direction for four type
 * pairs, so each DTO or domain type maps to its model type and back. Each profile holds a single
 * CreateMap with no member settings, so members are copied by AutoMapper's name-matching
 * convention. RegisterMappings has to run before any Mapper.Map call on these types, otherwise
 * those maps are not configured.
 */
using AutoMapper;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Mappers
{
    public class AutoMapperConfig
    {

        public static void RegisterMappings()
        {
            // All profiles are added in this one Initialize call, so the configuration is built
            // from this list alone; a type pair not listed here has no map.
            Mapper.Initialize(x =>
            {
                x.AddProfile<DomainToModelInserirLoginUcDto>();
                x.AddProfile<ModelToDomainInserirLoginUcDto>(); 

                x.AddProfile<DomainToModelUC>();
                x.AddProfile<ModelToDomainUC>();

                x.AddProfile<DomainToModelLogin>();
                x.AddProfile<ModelToDomainLogin>();

                x.AddProfile<DomainToModelDadosCadUC>();
                x.AddProfile<ModelToDomainDadosCadUC>();
            });
        }

    }

    class DomainToModelDadosCadUC : Profile
    {
        /// <summary>
        /// Gives the profile a fixed name within the configuration; every profile in this file
        /// returns its own class name.
        /// </summary>
        public override string ProfileName
        {
            get { return "DomainToModelDadosCadUC"; }
        }

        public DomainToModelDadosCadUC()
        {
            // The reverse direction is in ModelToDomainDadosCadUC, so a new member needs the same
            // name on both types to be copied both ways.
            CreateMap<DadosCadastraisUcDTO, DadosCadastraisUcModel>();
        }
    }

    class DomainToModelInserirLoginUcDto : Profile
    {
        public override string ProfileName
        {
            get { return "DomainToModelInserirLoginUcDto"; }
        }

        public DomainToModelInserirLoginUcDto()
        {
            CreateMap<InserirLoginUcDto, InserirLoginUcDtoModel>();

        }
    }

    class DomainToModelLogin : Profile
    {
        public override string ProfileName
        {
            get { return "DomainToModelLogin"; }
        }

        public DomainToModelLogin()
        {
            CreateMap<Logins, LoginsModel>();
        }
    }

    class DomainToModelUC : Profile
    {
        public override string ProfileName
        {
            get { return "DomainToModelUC"; }
        }

        public DomainToModelUC()
        {
            CreateMap<Uc, UcModel>();
        }
    }


    class ModelToDomainDadosCadUC : Profile
    {
        public override string ProfileName
        {
            get { return "ModelToDomainDadosCadUC"; }
        }

        public ModelToDomainDadosCadUC()
        {
            CreateMap<DadosCadastraisUcModel, DadosCadastraisUcDTO>();
        }
    }

    class ModelToDomainInserirLoginUcDto : Profile
    {
        public override string ProfileName
        {
            get { return "ModelToDomainInserirLoginUcDto"; }
        }

        public ModelToDomainInserirLoginUcDto()
        {
            CreateMap<InserirLoginUcDtoModel, InserirLoginUcDto>();
        }
    }

    class ModelToDomainLogin : Profile
    {
        public override string ProfileName
        {
            get { return "ModelToDomainLogin"; }
        }

        public ModelToDomainLogin()
        {
            CreateMap<LoginsModel, Logins>();
        }
    }

    class ModelToDomainUC : Profile
    {
        public override string ProfileName
        {
            get { return "ModelToDomainUC"; }
        }

        public ModelToDomainUC()
        {
            CreateMap<UcModel, Uc>();
        }
    }
}
