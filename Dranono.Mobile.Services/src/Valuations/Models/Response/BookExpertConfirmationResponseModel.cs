/*
 * Plain data for a confirmed expert booking: the expert's profile, property, listing and booking
 * identifiers, a start date, an end time of day, and whether the listing is for sale or to let.
 */
using Dranono.Mobile.Services.Customer.Enums;
using Dranono.Mobile.Services.Valuations.Models.Domain;
using System;

namespace Dranono.Mobile.Services.Valuations.Models.Response
{
    public class BookExpertConfirmationResponseModel
    {
        public BookExpertProfileModel ExpertProfileViewModel { get; set; }

        public int Id { get; set; }

        public int PropertyId { get; set; }

        public string ListingId { get; set; }

        public int BookingId { get; set; }

        public DateTime StartDate { get; set; }

        public TimeSpan To { get; set; }

        public ListingType SellOrLet { get; set; }
    }
}
