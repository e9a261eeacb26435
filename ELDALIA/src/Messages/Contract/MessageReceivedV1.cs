/*
 * Event contract that carries only the integer id of a message.
 */
namespace ELDALIA.Messages.Contract
{
    public class MessageReceivedV1
    {
        public int MessageId
        {
            get;
            set;
        }
    }
}
