/*
 * Converts a pre-active property response into PropertyPreactiveModel by copying its fields one to
 * one. The two nested objects, the DIY validation flags and the expert contact, are rebuilt only
 * when the response holds them; otherwise the model gets null for them.
 */
using Dranono.Mobile.Services.Property.Models.Domain;
using Dranono.Mobile.Services.Property.Models.Response;

namespace Dranono.Mobile.Services.Property.Models.Extensions
{
    public static class PropertyPreactiveResponseModelExtensions
    {
        /// <summary>
        /// Public extension entry point; all the work is done in the private mapper.
        /// </summary>
        public static PropertyPreactiveModel MapToPropertyPreactive(this PropertyPreactiveResponseModel data)
        {
            return MapPropertyPreactiveResponse(data);
        }

        /// <summary>
        /// responseModel itself must be non-null, as its members are read without a check.
        /// </summary>
        private static PropertyPreactiveModel MapPropertyPreactiveResponse(
            PropertyPreactiveResponseModel responseModel)
        {
            // Stays null when the response has no DIY section, so readers of DiyViewModel must
            // allow for null.
            PreactiveDiyViewModel diyViewModel = null;
            if (responseModel.DiyViewModel != null)
            {
                // Only the three validation flags are carried into the new object.
                diyViewModel = new PreactiveDiyViewModel
                {
                    AdvertPhotosValidated = responseModel.DiyViewModel.AdvertPhotosValidated,
                    IdValidated = responseModel.DiyViewModel.IdValidated,
                    TitleDeedValidated = responseModel.DiyViewModel.TitleDeedValidated
                };
            }

            // Same pattern as the DIY section: a missing expert in the response yields a null
            // Expert.
            Expert expert = null;
            if (responseModel.Expert != null)
            {
                expert = new Expert
                {
                    AgentId = responseModel.Expert.AgentId,
                    Forename = responseModel.Expert.Forename,
                    ImageUrl = responseModel.Expert.ImageUrl,
                    PhoneNumber = responseModel.Expert.PhoneNumber,
                    Surname = responseModel.Expert.Surname
                };
            }

            // Every other field is copied straight across with no conversion, so dates and time
            // zone keep the response's values and meaning.
            return new PropertyPreactiveModel
            {
                Id = responseModel.Id,
                Address = responseModel.Address,
                ApproveListingCurrentStep = responseModel.ApproveListingCurrentStep,
                BookExpertDate = responseModel.BookExpertDate,
                BookingId = responseModel.BookingId,
                BookingIsConfirmed = responseModel.BookingIsConfirmed,
                DiyViewModel = diyViewModel,
                Expert = expert,
                HasValuation = responseModel.HasValuation,
                InitialBoardOrdered = responseModel.InitialBoardOrdered,
                InstructDate = responseModel.InstructDate,
                IsDiy = responseModel.IsDiy,
                IsInstantInstruct = responseModel.IsInstantInstruct,
                IsSalesContractAvailable = responseModel.IsSalesContractAvailable,
                LastActionCompleted = responseModel.LastActionCompleted,
                PageToDisplay = responseModel.PageToDisplay,
                PropertiesCount = responseModel.PropertiesCount,
                PropertyTimeZone = responseModel.PropertyTimeZone,
                PublishDate = responseModel.PublishDate,
                RegulatoryCertificateIsBeingValidated = responseModel.RegulatoryCertificateIsBeingValidated,
                RegulatoryCertificateIsOrdered = responseModel.RegulatoryCertificateIsOrdered,
                RegulatoryCertificateType = responseModel.RegulatoryCertificateType,
                ScheduledMarketingDate = responseModel.ScheduledMarketingDate,
                ToLet = responseModel.ToLet,
                ValuationId = responseModel.ValuationId,
                HasOwnershipStatus = responseModel.HasOwnershipStatus,
                ComingSoon = responseModel.ComingSoon
            };
        }
    }
}
