/*
 * Event contract that carries only an integer BookingId.
 */
namespace ELDALIA.Viewing.Feedback.Contract
{
    public class ViewingFeedbackReceivedV1
    {
        public int BookingId
        {
            get;
            set;
        }

    }
}
