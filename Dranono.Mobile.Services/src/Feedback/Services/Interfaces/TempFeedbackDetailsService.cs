/*
 * Supplies fixed text that explains feedback scores for the presentation, advert accuracy
 * (suitability) and price ratings, with no network call. GetFeedbackDetails returns an already
 * completed task that wraps a Refit ApiResponse with status 200 and no error. The response holds
 * four dictionaries keyed by the scores 1 to 5: one maps each score to a short title, and the
 * other three map it to a longer explanation for each rating. A caller looks up the entry for a
 * score, so any score outside 1 to 5 has no text. Paragraphs inside each text are separated by two
 * Environment.NewLine values, so the line ending depends on the platform.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Feedback.Models.Response;
using Refit;

namespace Dranono.Mobile.Services.Feedback.Services.Interfaces
{
    /// <summary>
    /// Keeps no fields, so any instance returns the same content, and calls can come in any order
    /// or at the same time. GetFeedbackDetails takes no arguments, so the text never depends on a
    /// property or a user, only on the score the caller looks up. In the price texts, scores 1 to 3
    /// share one advice text (cut the price and add a seller tool), while 4 and 5 say the price
    /// seems fair.
    /// </summary>
    public class TempFeedbackDetailsService : IFeedbackDetailService
    {
        /// <summary>
        /// The completed task wraps a 200 OK message so callers can take the same success path they
        /// would for a live call. The model is built again on every call, so a caller that edits
        /// the dictionaries changes only its own copy.
        /// </summary>
        public Task<ApiResponse<FeedbackDetailsResponse>> GetFeedbackDetails()
        {
            // Scores 1 and 2 share the "lower than average" wording, while 3 and above report the
            // star count. Only 5 adds the price-reduction advice here. A new score key needs an
            // entry in all four dictionaries, or a lookup for that score in the missing one will
            // throw KeyNotFoundException.
            return Task.FromResult(new ApiResponse<FeedbackDetailsResponse>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() },
                new FeedbackDetailsResponse
                {
                    ScoreTitles = new Dictionary<int, string>
                    {
                        {1, "Poor" },
                        {2, "Unsatisfactory" },
                        {3, "Satisfactory" },
                        {4, "Good" },
                        {5, "Excellent" },
                    },
                    PresentationDetails = new Dictionary<int, string>
                    {
                        {1, "This is feedback on how you’ve displayed your property. It’s a good idea to make it as tidy and inviting as possible – prospective buyers need to visualise themselves living there." +
                            System.Environment.NewLine + System.Environment.NewLine + "Your property has scored lower than average for presentation." + System.Environment.NewLine + System.Environment.NewLine +
                            "Want to find out how to make your property more attractive to buyers? You can read these top tips for selling your home."
                        },
                        {2, "This is feedback on how you’ve displayed your property. It’s a good idea to make it as tidy and inviting as possible – prospective buyers need to visualise themselves living there." +
                            System.Environment.NewLine + System.Environment.NewLine + "Your property has scored lower than average for presentation." + System.Environment.NewLine + System.Environment.NewLine +
                            "Want to find out how to make your property more attractive to buyers? You can read these top tips for selling your home."
                        },
                        {3, "This is feedback on how you’ve displayed your property. It’s a good idea to make it as tidy and inviting as possible – prospective buyers need to visualise themselves living there." +
                            System.Environment.NewLine + System.Environment.NewLine + "Your property is currently scoring 3 out of a possible 5 stars – great work!" + System.Environment.NewLine + System.Environment.NewLine +
                            "Want to find out how to make your property more attractive to buyers? You can read these top tips for selling your home."
                        },
                        {4, "This is feedback on how you’ve displayed your property. It’s a good idea to make it as tidy and inviting as possible – prospective buyers need to visualise themselves living there." +
                            System.Environment.NewLine + System.Environment.NewLine + "Your property is currently scoring 4 out of a possible 5 stars – great work!" + System.Environment.NewLine + System.Environment.NewLine +
                            "Want to find out how to make your property more attractive to buyers? You can read these top tips for selling your home."
                        },
                        {5, "This is feedback on how you’ve displayed your property. It’s a good idea to make it as tidy and inviting as possible – prospective buyers need to visualise themselves living there." +
                            System.Environment.NewLine + System.Environment.NewLine + "Your property is currently scoring 5 out of a possible 5 stars – excellent!" + System.Environment.NewLine + System.Environment.NewLine +
                            "But what if you’re still not receiving offers?" + System.Environment.NewLine + System.Environment.NewLine + "You might want to consider reducing the price. Reducing the price by 3% to 5% will " +
                            "place your property into a new price-searching bracket on the websites and will generate more competition. If your property attracts several interested buyers, it could even drive the price back up a little."
                        }
                    },
                    SuitabilityDetails = new Dictionary<int, string>
                    {
                        {1, "This is feedback on how the prospective buyer’s experience of your property matches up to the advert. A detailed, clear advert will give buyers insight into your property, and " +
                            "help them to decide on whether it would be the right fit for them." + System.Environment.NewLine + System.Environment.NewLine + "Your property has scored lower than average for" +
                            " advert accuracy. Why not ask your Local Property Partner to review your advert – they can suggest ways to help your advert better represent your property."
                        },
                        {2, "This is feedback on how the prospective buyer’s experience of your property matches up to the advert. A detailed, clear advert will give buyers insight into your property, and " +
                            "help them to decide on whether it would be the right fit for them." + System.Environment.NewLine + System.Environment.NewLine + "Your property has scored lower than average for" +
                            " advert accuracy. Why not ask your Local Property Partner to review your advert – they can suggest ways to help your advert better represent your property."
                        },
                        {3, "This is feedback on how the prospective buyer’s experience of your property matches up to the advert. A detailed, clear advert will give buyers insight into your property, and " +
                            "help them to decide on whether it would be the right fit for them." + System.Environment.NewLine + System.Environment.NewLine + "Your property is currently scoring 3 out of a possible" +
                            " 5 stars – great work! Why not ask your Local Property Partner to see if any tweaks to your advert will help to better represent your property."
                        },
                        {4, "This is feedback on how the prospective buyer’s experience of your property matches up to the advert. A detailed, clear advert will give buyers insight into your property, and " +
                            "help them to decide on whether it would be the right fit for them." + System.Environment.NewLine + System.Environment.NewLine + "Your property is currently scoring 4 out of a possible " +
                            "5 stars – great work! Why not ask your Local Property Partner to see if any tweaks to your advert will help to better represent your property."
                        },
                        {5, "This is feedback on how the prospective buyer’s experience of your property matches up to the advert. A detailed, clear advert will give buyers insight into your property, and " +
                            "help them to decide on whether it would be the right fit for them." + System.Environment.NewLine + System.Environment.NewLine + "Your property is currently scoring 5 out of a possible " +
                            "5 stars – excellent!" + System.Environment.NewLine + System.Environment.NewLine + "But what if you’re still not receiving offers?" + System.Environment.NewLine + System.Environment.NewLine +
                            "You might want to reduce your price. Reducing the price by 3% to 5% will place your property into a new price-searching bracket on the websites and will generate more competition."
                        }
                    },
                    PriceDetails = new Dictionary<int, string>
                    {
                        {1, "This is feedback on whether the prospective buyer feels your price is fair. It’s one of the most sensitive aspects of a sale." + System.Environment.NewLine + System.Environment.NewLine +
                            "Based on the feedback, you might want to reduce the price of your property. Reducing the price by 3% to 5% will place your property into a new price-searching bracket on the" +
                            " websites and will generate more competition." + System.Environment.NewLine + System.Environment.NewLine + "Want to get the most out of your advert? You could add a seller tool," +
                            " such as an Interactive 3D Tour."
                        },
                        {2, "This is feedback on whether the prospective buyer feels your price is fair. It’s one of the most sensitive aspects of a sale." + System.Environment.NewLine + System.Environment.NewLine +
                            "Based on the feedback, you might want to reduce the price of your property. Reducing the price by 3% to 5% will place your property into a new price-searching bracket on the" +
                            " websites and will generate more competition." + System.Environment.NewLine + System.Environment.NewLine + "Want to get the most out of your advert? You could add a seller tool," +
                            " such as an Interactive 3D Tour."
                        },
                        {3, "This is feedback on whether the prospective buyer feels your price is fair. It’s one of the most sensitive aspects of a sale." + System.Environment.NewLine + System.Environment.NewLine +
                            "Based on the feedback, you might want to reduce the price of your property. Reducing the price by 3% to 5% will place your property into a new price-searching bracket on the" +
                            " websites and will generate more competition." + System.Environment.NewLine + System.Environment.NewLine + "Want to get the most out of your advert? You could add a seller tool," +
                            " such as an Interactive 3D Tour."
                        },
                        {4, "This is feedback on whether the prospective buyer feels your price is fair. It’s one of the most sensitive aspects of a sale." + System.Environment.NewLine + System.Environment.NewLine +
                            "Based on the great feedback, it seems that most buyers feel your price is fair. " + System.Environment.NewLine + System.Environment.NewLine + "If you want to potentially " +
                            "attract more buyers, you might want to reduce your price. Reducing the price by 3% to 5% will place your property into a new price-searching bracket on the" +
                            " websites and will generate more competition."
                        },
                        {5, "This is feedback on whether the prospective buyer feels your price is fair. It’s one of the most sensitive aspects of a sale." + System.Environment.NewLine + System.Environment.NewLine +
                            "Based on the great feedback, it seems that most prospective buyers feel your price is fair." + System.Environment.NewLine + System.Environment.NewLine + "If you want to" +
                            " potentially attract more buyers, you might want to reduce your price. Reducing the price by 3% to 5% will place your property into a new price-searching bracket on the" +
                            " websites and will generate more competition."
                        },
                    }
                }, null));
        }

    }
}
