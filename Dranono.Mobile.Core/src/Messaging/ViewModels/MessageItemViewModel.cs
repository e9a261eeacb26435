/*
 * Presents one chat message for binding, with every property raising change notifications through
 * SetProperty. The model constructor sets MessageId once and then hands off to Refresh, which
 * copies the rest of the model in and derives the ownership flag, a display date string and a read
 * or sent status. Refresh can be called again for the same message to update it in place.
 * FirstInGroup, LastInGroup and DateIsVisible are never set by Refresh, so they keep whatever
 * value they were given separately.
 */
using System;
using Dranono.Mobile.Core.Common.Base;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Messaging.Models.Domain;

namespace Dranono.Mobile.Core.Messaging.ViewModels
{
    public class MessageItemViewModel : ObservableObject
    {
        private int _messageId;
        private bool _isMine;
        private string _authorName;
        private string _text;
        private DateTime _date;
        private string _dateText;
        private bool _dateIsVisible;
        /// <summary>
        /// Both start true, so a message counts as a group of one until something sets them
        /// otherwise.
        /// </summary>
        private bool _firstInGroup = true;
        private bool _lastInGroup = true;
        private bool _isGroupChat;
        private MessageItemViewModelStatus _status;
        private string _cursor;

        public MessageItemViewModel()
        {
        }

        /// <summary>
        /// MessageId is taken from the model only here; Refresh leaves it alone, so refreshing with
        /// another message's model keeps the original id.
        /// </summary>
        public MessageItemViewModel(ConversationMessageModel model, bool isGroupChat = false)
        {
            MessageId = model.MessageId;
            IsGroupChat = isGroupChat;
            Refresh(model, IsGroupChat);
        }

        public int MessageId
        {
            get => _messageId;
            set => SetProperty(ref _messageId, value);
        }

        public bool IsMine
        {
            get => _isMine;
            set => SetProperty(ref _isMine, value);
        }

        public string AuthorName
        {
            get => _authorName;
            set => SetProperty(ref _authorName, value);
        }

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        public DateTime Date
        {
            get => _date;
            set => SetProperty(ref _date, value);
        }

        public string DateText
        {
            get => _dateText;
            set => SetProperty(ref _dateText, value);
        }

        public bool DateIsVisible
        {
            get => _dateIsVisible;
            set => SetProperty(ref _dateIsVisible, value);
        }

        public bool FirstInGroup
        {
            get => _firstInGroup;
            set => SetProperty(ref _firstInGroup, value);
        }

        public bool LastInGroup
        {
            get => _lastInGroup;
            set => SetProperty(ref _lastInGroup, value);
        }

        public bool IsGroupChat
        {
            get => _isGroupChat;
            set => SetProperty(ref _isGroupChat, value);
        }

        public MessageItemViewModelStatus Status
        {
            get => _status;
            set => SetProperty(ref _status, value);
        }

        public string Cursor
        {
            get => _cursor;
            set => SetProperty(ref _cursor, value);
        }

        /// <summary>
        /// isGroupChat defaults to false, so a caller that omits it resets IsGroupChat even when
        /// the constructor set it to true.
        /// </summary>
        public void Refresh(ConversationMessageModel model, bool isGroupChat = false)
        {
            // Inverts IsFromOtherParty, so a message the current user sent gives true.
            IsMine = !model.IsFromOtherParty;
            AuthorName = model.SenderName;
            Text = model.Body;
            Date = model.Date;
            Cursor = model.Cursor;
            IsGroupChat = isGroupChat;

            // Compares calendar dates only: a message at 23:59 yesterday gets the formal date
            // string, while one at 00:01 today gets "Today".
            if (model.Date.Date == DateTime.Today)
            {
                DateText = "Today";
            }
            else
            {
                DateText = model.Date.ToString(DateTimeFormat.FormalDate.ToStringFormat());
            }

            UpdateStatus(model);
        }

        /// <summary>
        /// Read wins whenever the other party has viewed the message; every other case becomes
        /// Sent, so this method yields only these two statuses.
        /// </summary>
        private void UpdateStatus(ConversationMessageModel model)
        {
            if (model.ViewedByOtherParty)
            {
                Status = MessageItemViewModelStatus.Read;
                return;
            }

            Status = MessageItemViewModelStatus.Sent;
        }
    }
}
