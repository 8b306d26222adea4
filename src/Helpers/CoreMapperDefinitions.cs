/*
 * Registers the AutoMapper conversions that the core layer uses between backend DTOs and client
 * models. The constructor runs one helper per area, and each helper only adds maps to this
 * profile. Nothing is converted until a mapper built from the configuration is asked to map.
 * Response DTOs are mapped into models, and models are mapped into request DTOs, each in one
 * direction only, since no map calls ReverseMap. A few maps carry custom logic: date conversion,
 * JSON token unwrapping, enum value remapping, merged registration fields and type-driven UI
 * settings deserialisation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Velranex.Core.Models.General;
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.Logging;
using Velranex.Core.Models.Bases;
using Velranex.Core.Models.Bases.Eeszt;
using Velranex.Core.Models.Bases.Neak;
using Velranex.Core.Models.Authentication;
using Velranex.Core.Models.Eeszt;
using Velranex.Core.Models.Neak;
using Velranex.Core.Models.User;
using Velranex.Core.Models.User.Registration;
using Velranex.Core.Models.UserCreationPackage;
using Velranex.Core.Models.UserRelationship;
using Velranex.Core.Models.User.Profile;
using Velranex.Core.Models.User.Profile.EesztElements;
using Velranex.Core.Models.User.Profile.MedicalProfileElements;
using Velranex.Core.Models.User.Profile.PersonalProfileElements;
using Velranex.Core.Models.User.Preferences;
using Velranex.Core.Models.UI;
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.User;
using Velranex.Core.Dtos.User.Request;
using Velranex.Core.Dtos.User.Response;
using Velranex.Core.Interfaces.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velranex.Core.Dtos.UI;
using Velranex.Core.Dtos.User.Response.EesztElements;
using Velranex.Core.Dtos.Base;
using Velranex.Core.Dtos.Base.Eeszt;
using Velranex.Core.Dtos.Base.Neak;
using Velranex.Core.Dtos.General;
using Velranex.Core.Dtos.Authentication;
using Velranex.Core.Dtos.Logging;
using Velranex.Core.Dtos.User;
using Velranex.Core.Dtos.UserCreationPackage.Response;
using Velranex.Core.Dtos.UserCreationPackage.Request;
using Velranex.Core.Dtos.Neak;
using AutoMapper.Extensions.EnumMapping;
using Velranex.Core.Dtos.Eeszt;
using Velranex.Core.Dtos.UserRelationship;

namespace Velranex.Core.Implementations.Helpers
{
    public class CoreMapperDefinitions : Profile
    {
        /// <summary>
        /// CoreMapperDefinitions constructor - is initialized in automapper
        /// </summary>
        public CoreMapperDefinitions()
        {
            // Each helper adds maps for type pairs that no other helper registers, so these calls
            // can be reordered without changing any conversion.
            GeneralDefinitions();
            AuthDefinitions();
            BaseDefinitions();
            LoggingDefinitions();
            UserDefinitions();
            UISettingsDefinitions();
            UserRelationship();
        }

        private void UserRelationship()
        {
            // Response types become models and models become request types; no map goes the other
            // way, so mapping a model back into a response type throws at run time.
            CreateMap<UserRelationshipResponse, UserRelationship>();
            CreateMap<UserRelationshipTypeResponse, UserRelationshipType>();
            CreateMap<UserRelationship, UserRelationshipRequest>();
            CreateMap<UserRelationshipType, UserRelationshipTypeRequest>();
        }


        /// <summary>
        /// Definitions for general classes
        /// </summary>
        private void GeneralDefinitions()
        {
            // LocalDateTime shifts the instant into the time zone of the machine running the code
            // and drops the offset; for example 10:00 at +02:00 becomes 08:00 with Kind Local on a
            // machine set to UTC.
            CreateMap<DateTimeOffset, DateTime>().ConvertUsing(x => x.LocalDateTime);
            // The DateTimeOffset constructor takes the offset from Kind: a Utc value gets offset
            // zero, while Local and Unspecified values get the machine's local offset, so an
            // Unspecified time is treated as local.
            CreateMap<DateTime, DateTimeOffset>().ConvertUsing(x => new DateTimeOffset(x));

            // A null token maps to null, a single JValue is unwrapped to its plain value, and a
            // JArray becomes a List<object> of its elements; any other token, such as an object,
            // is also passed to ToObject<object>.
            CreateMap<JToken, object>().ConvertUsing((src, dst) => {
                if (src == null) return null;
                if (src is JValue) return src.ToObject<object>();
                if (src is JArray) return src.ToObject<List<object>>();
                return src.ToObject<object>();
            });

            CreateMap<BackendResultResponse, BackendResult>();
            // Open generic maps let AutoMapper close the types at run time, so
            // BackendResultResponse<T> maps to BackendResult<T> for any T whose own map exists,
            // with no map written per T; the next two lines also cover mapping between the generic
            // and non-generic forms.
            CreateMap(typeof(BackendResultResponse<>), typeof(BackendResult<>));
            CreateMap(typeof(BackendResultResponse<>), typeof(BackendResult));
            CreateMap(typeof(BackendResultResponse), typeof(BackendResult<>));
            // MapByName(false) matches members by underlying numeric value instead of by name. The
            // MapValue calls then override three members: NotFound becomes error, while NoContent
            // and OK both become success.
            CreateMap<ApiResponseResult, ApiResult>()
                .ConvertUsingEnumMapping(opt => opt
                    .MapByName(false)
                    .MapValue(ApiResponseResult.NotFound, ApiResult.error)
                    .MapValue(ApiResponseResult.NoContent, ApiResult.success)
                    .MapValue(ApiResponseResult.OK, ApiResult.success));
            CreateMap<JsonSyntaxErrorResponse, JsonSyntaxError>();
            CreateMap<AddressResponse, Address>();
            CreateMap<AnnouncementResponse, Announcement>();
            CreateMap<PersonalContactResponse, PersonalContact>();
            CreateMap<DescribedResponseBase, DescribedEntity>();
            CreateMap<ComputedResponseBase, ComputedModel>();

        }
        /// <summary>
        /// Definitions for authentication classes
        /// </summary>
        private void AuthDefinitions()
        {
            CreateMap<LoginTokenResponse, LoginToken>();
            CreateMap<GetEesztTicketResponse, EesztUserToken>();
            CreateMap<NeakLoginResponse, NeakLogin>();
            CreateMap<ReportPurseResponse, ReportPurse>();
            CreateMap<PurseReportTypeResponse, PurseReportType>();
        }
        /// <summary>
        /// Definitions for base classes
        /// </summary>
        private void BaseDefinitions()
        {
            CreateMap<BaseResponse, Models.Bases.Base>();
            CreateMap<DiseaseResponse, Disease>();
            CreateMap<DiseaseGuideResponse, DiseaseGuide>();
            CreateMap<ExerciseResponse, Exercise>();
            // Both the base and the user-response DTO namespaces define MedicineResponse and
            // ProcedureResponse, and two model namespaces define Medicine and Procedure, so the
            // qualified names keep these base maps apart from the medical-profile maps in
            // UserDefinitions.
            CreateMap<Dtos.Base.MedicineResponse, Models.Bases.Medicine>();
            CreateMap<MedicineAgentResponse, MedicineAgent>();
            CreateMap<Dtos.Base.ProcedureResponse, Models.Bases.Procedure>();
            CreateMap<AgeGroupRespoonse, AgeGroup>();
            CreateMap<CountyResponse, County>();
            CreateMap<ZipCodeResponse, ZipCodeBase>();
            CreateMap<SexResponse, Sex>();
            // Eeszt base definitions
            CreateMap<EesztBno10Response, EesztBno10>();
            CreateMap<EesztCountryResponse, EesztCountry>();
            CreateMap<EesztDosageTypeResponse, EesztDosageType>();
            CreateMap<EesztIsoResponse, EesztIso>();
            CreateMap<EesztLegalTypeResponse, EesztLegalType>();
            CreateMap<EesztMedicalDeviceResponse, EesztMedicalDevice>();
            CreateMap<EesztMedicalDeviceFinanceResponse, EesztMedicalDeviceFinance>();
            CreateMap<EesztMedicalDeviceSubsidizationResponse, EesztMedicalDeviceSubsidization>();
            CreateMap<EesztMedicalDeviceSubsidizationCategoryResponse, EesztMedicalDeviceSubsidizationCategory>();
            CreateMap<EesztPatientIdentifierTypeResponse, EesztPatientIdentifierType>();
            CreateMap<EesztPrescriptionCategoryResponse, EesztPrescriptionCategory>();
            CreateMap<EesztPrescriptionTypeResponse, EesztPrescriptionType>();
            CreateMap<EesztProductTypeResponse, EesztProductType>();
            CreateMap<EesztSexResponse, EesztSex>();
            CreateMap<EesztLicensedHealthCareOrganisationResponse, EesztLicensedHealthCareOrganisation>();
            CreateMap<EesztPublicDoctorResponse, EesztPublicDoctor>();
            CreateMap<EesztPuphaxDoctorResponse, EesztPuphaxDoctor>();
            // Neak base definitions
            CreateMap<NeakDocumentCodeResponse, NeakDocumentCode>();
            CreateMap<NeakFinancialCodeResponse, NeakFinancialCode>();
            CreateMap<NeakLegalTypeResponse, NeakLegalType>();
            CreateMap<NeakMagistralFeeClassResponse, NeakMagistralFeeClass>();
            CreateMap<NeakOrganizationResponse, NeakOrganization>();
        }
        /// <summary>
        /// Definitions for user classes
        /// </summary>
        private void UserDefinitions()
        {
            CreateMap<UserBaseDataResponse, UserBaseData>();
            // RegistrationFields is built by casting both field collections to
            // Dictionary<UserCreationField, Object> and concatenating them, required fields first.
            // A runtime type other than that dictionary throws InvalidCastException, and a null
            // collection makes Concat throw ArgumentNullException. A key present in both
            // collections appears twice in the sequence.
            CreateMap<SelfRegistration, RegistrationRequest>()
                .ForMember(dst => dst.RegistrationFields, opt => opt.MapFrom((src, dst) =>
                        ((Dictionary<UserCreationField, Object>)src.RequiredRegistrationFields)
                        .Concat((Dictionary<UserCreationField, Object>)src.OptionalRegistrationFields))
                );
            CreateMap<RegistrationPackageFieldResponse, RegistrationPackageField>();
            CreateMap<UserResponse, User>();
            CreateMap<PasswordChange, PasswordChangeRequest>();
            CreateMap<UserProfileResponse, UserProfile>();
            CreateMap<PersonalProfileResponse, PersonalProfile>();
            CreateMap<EmergencyContactResponse, EmergencyContact>();
            CreateMap<MedicalProfileResponse, MedicalProfile>();
            CreateMap<AllergyResponse, Allergy>();
            CreateMap<DiseaseDiagnosisResponse, DiseaseDiagnosis>();
            CreateMap<DrugSensitivityResponse, DrugSensitivity>();
            CreateMap<FamilyAnamnesisResponse, FamilyAnamnesis>();
            CreateMap<ImplantResponse, Implant>();
            CreateMap<Dtos.User.Response.MedicineResponse, Models.User.Profile.MedicalProfileElements.Medicine>();
            CreateMap<PregnancyResponse, Pregnancy>();
            CreateMap<Dtos.User.Response.ProcedureResponse, Models.User.Profile.MedicalProfileElements.Procedure>();
            CreateMap<VaccinationResponse, Vaccination>();
            CreateMap<HealthProfessionalProfileResponse, HealthProfessionalProfile>();
            CreateMap<PartnerProfileResponse, PartnerProfile>();
            CreateMap<EesztProfileResponse, EesztProfile>();
            CreateMap<EesztOrganizationAndUnitResponse, EesztOrganizationAndUnit>();
            CreateMap<UserPreferencesResponse, UserPreferences>();
            CreateMap<ChartSettingsResponse, ChartSettings>();
            CreateMap<ModuleSettingsResponse, ModuleSettings>();
            CreateMap<UserRoleResponse, UserRole>();
            CreateMap<UserCreationPackageResponse, UserCreationPackage>();
            CreateMap<UserCreationRelationshipPackageResponse, UserCreationRelationshipPackage>();
            CreateMap<ResetPasswordResponse, ResetPassword>();

            // From here on, models are mapped into request DTOs, the opposite direction to the
            // response maps above.
            CreateMap<CreateUser, UserRequest>();
            CreateMap<UserDoctorPatientRelationship, UserDoctorPatientRelationshipRequest>();
            CreateMap<NewUserToProject, NewUserToProjectRequest>();
            CreateMap<UserRole, UserRoleRequest>();
            CreateMap<UserRegistration, UserRegistrationRequest>();

            CreateMap<UserCreationPackage, UserCreationPackageRequest>();
            CreateMap<UserCreationRelationshipPackage, UserCreationRelationshipPackageRequest>();
        }
        /// <summary>
        /// Definitions for UISettings related classes
        /// </summary>
        private void UISettingsDefinitions()
        {
            CreateMap<ScopeSummaryResponse, ScopeSummary>();
            // Each module settings entry is deserialised into the IUiService.ModelTypes type whose
            // short Name equals the key, compared case-sensitively. A key with no matching type
            // yields UiSettingsModel.Empty instead of an error, and if several types share that
            // Name the first one wins. A matched type that does not derive from UiSettingsModel
            // makes the cast throw InvalidCastException.
            CreateMap<UiSettingsResponse, UiSettings>()
                .ForMember(dst => dst.ModuleSettings, opt => opt.MapFrom((src, dst) => src.ModuleSettings
                    .ToDictionary(x => x.Key, x => {
                        if (!IUiService.ModelTypes.Any(t => t.Name == x.Key))
                            return UiSettingsModel.Empty;
                        return (UiSettingsModel)x.Value.ToObject(IUiService.ModelTypes.First(t => t.Name == x.Key));
                    }))
                );
            // Uses the same per-key conversion as the ModuleSettings member above, registered for
            // a bare Dictionary<String, JToken>; both lambdas must be changed together or the two
            // paths will deserialise settings differently.
            CreateMap<Dictionary<String, JToken>, Dictionary<String, UiSettingsModel>>().ConvertUsing((src, dst) => src
                    .ToDictionary(x => x.Key, x => {
                        if (!IUiService.ModelTypes.Any(t => t.Name == x.Key))
                            return UiSettingsModel.Empty;
                        return (UiSettingsModel)x.Value.ToObject(IUiService.ModelTypes.First(t => t.Name == x.Key));
                    }));
        }
        /// <summary>
        /// Definitions for logging classes
        /// </summary>
        private void LoggingDefinitions()
        {
            // Event log entries from the backend become BackendEventLogEntry models; this is the
            // only logging map.
            CreateMap<EventLogEntryResponse, BackendEventLogEntry>();
        }
    }
}
