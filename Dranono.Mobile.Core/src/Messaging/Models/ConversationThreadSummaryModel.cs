/*
 * A bindable row model for one conversation thread in a message list. Each setter goes through
 * ObservableObject.SetProperty, so bound views are notified of changes. MapToMessageListItems
 * fills every property except ShowSeparator.
 */
using Dranono.Mobile.Core.Common.Base;
using Dranono.Mobile.Services.Messaging.Models.Domain;

namespace Dranono.Mobile.Core.Messaging.Models
{
    public class ConversationThreadSummaryModel : ObservableObject
    {
        private ConversationMessageModel _latestMessage;
	    private string _propertyAddressText;
	    private bool _showSeparator;
        private string _otherPartyInitials;
	    private bool _isGroupChat;
	    /// <summary>
	    /// Starts as an empty string rather than null, unlike the other text fields, so a binding
	    /// sees "" until a value is set.
	    /// </summary>
	    private string _otherParticipantsNames = "";
		public ConversationMessageModel LatestMessage
	    {
		    get { return _latestMessage; }
		    set { SetProperty(ref _latestMessage, value); }
	    }

	    public string PropertyAddressText
	    {
		    get { return _propertyAddressText; }
		    set { SetProperty(ref _propertyAddressText, value); }
	    }

	    /// <summary>
	    /// The thread mapping never sets this, so it stays false until something else assigns it.
	    /// </summary>
	    public bool ShowSeparator
	    {
		    get { return _showSeparator; }
		    set { SetProperty(ref _showSeparator, value); }
	    }
	    public string OtherPartyInitials
	    {
		    get { return _otherPartyInitials; }
		    set { SetProperty(ref _otherPartyInitials, value); }
	    }

	    public bool IsGroupChat
	    {
		    get { return _isGroupChat; }
		    set { SetProperty(ref _isGroupChat, value); }
	    }
	    public string OtherParticipantsNames
	    {
		    get { return _otherParticipantsNames; }
		    set { SetProperty(ref _otherParticipantsNames, value); }
	    }
    }
}
