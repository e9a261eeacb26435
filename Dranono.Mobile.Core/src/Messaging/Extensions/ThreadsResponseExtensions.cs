/*
 * Turns a thread-list query response into list-row summaries seen from the logged-in user's side.
 * MapToMessageListItems walks the thread edges. For each thread that has participants and at least
 * one message, it builds a row from the newest message, the property address and the other
 * participants. The helpers all compare against AuthenticationHelper.LoggedInUser, so the mapping
 * returns an empty list when nobody is logged in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dranono.Mobile.Core.Messaging.Models;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Messaging.Models.Domain;
using Dranono.Mobile.Services.Messaging.Services.Queries.ThreadListResponse;
using Dranono.Mobile.Shared.Common.Extensions;

namespace Dranono.Mobile.Core.Messaging.Extensions
{
	public static class ThreadsResponseExtensions
	{
		public static IList<ConversationThreadSummaryModel> MapToMessageListItems(this Data data)
		{
			var summaries = new List<ConversationThreadSummaryModel>();

			// The helpers read LoggedInUser.Id, so this early return keeps them from running
			// without a user.
			if(AuthenticationHelper.LoggedInUser == null)
				return summaries;

			if (data?.User?.Threads?.ThreadEdges == null)
			{
				return summaries;
			}

			var nodes = data.User.Threads.ThreadEdges.Select(threadEdge => threadEdge.Node);

			foreach (var node in nodes)
            {
				if (node != null)
				{
				    // Threads with no participants or no messages produce no row.
				    var latestMessageFromThreadResponse = node.Participants != null ? GetLatestMessageFromThreadResponse(node) : null;
                    if (latestMessageFromThreadResponse != null && node.Participants != null)
                    {
                        // First throws InvalidOperationException if every participant is the
                        // logged-in user. The initials come from "Forename Surname", which becomes
                        // " " when the contact is null.
                        var strippedOutSelf = node.Participants.First(x=>x.UserId!=AuthenticationHelper.LoggedInUser.Id);
                        string otherParticipantsNames = GetOtherParticipantsNames(node.Participants);
                        // A thread counts as a group chat only with three or more participants,
                        // since two means the user plus one other party.
                        summaries.Add(new ConversationThreadSummaryModel
                        {
                            LatestMessage = latestMessageFromThreadResponse,                            
                            PropertyAddressText = GetPropertyAddress(node.Property),
                            OtherPartyInitials = (strippedOutSelf.Contact?.Forename + " " + strippedOutSelf.Contact?.Surname).GetInitials(),
                            IsGroupChat = node.Participants.Count > 2,
                            OtherParticipantsNames = otherParticipantsNames,
                        });
                    }
                }
			}
			return summaries;
		}


		/// <summary>
		/// Produces "Line1, Postcode, Town", or an empty string for a null property; Address itself
		/// is read without a null check.
		/// </summary>
		public static string GetPropertyAddress(this ThreadListResponse.Property property)
		{
			if (property==null)
			{
				return "";
			}
			return property.Address.Line1 + ", " + property.Address.Postcode + ", " + property.Address.Town;
		}

		private static ConversationMessageModel GetLatestMessageFromThreadResponse(Node thread)
		{
			// nodes are in descending order of date so latest should be the first on the list
			if (!thread.Messages.Nodes.Any())
			{
				return null;
			}

			// The message's Read flag becomes HasBeenViewed on the row.
			var first  = thread.Messages.Nodes.First();
		    var hasBeenViewed = first.Read;

			var userId = AuthenticationHelper.LoggedInUser.Id;
			// True when the newest message was sent by someone other than the logged-in user.
			var isFromOtherParty = userId != first.Sender.UserId;
			var otherParticipant =
				thread.Participants.First(x => x.UserId != AuthenticationHelper.LoggedInUser.Id);
			return new ConversationMessageModel
			{
				PropertyId = thread.Property?.Id,
				Date = first.Date,
				OtherPartyName = otherParticipant.Contact?.Forename+ " " + otherParticipant.Contact?.Surname,
				IsFromOtherParty = isFromOtherParty,
				Body = first.Body,
				ThreadId = thread.Id,
				Subject = "",
				MessageId = first.Id,
				OtherPartyId = otherParticipant.UserId,
				RecipientId = first.Recipient.UserId,
				SenderId = first.Sender.UserId,
                SenderName = first.Sender.Contact?.Forename+" "+first.Sender.Contact?.Surname,
				HasBeenViewed = hasBeenViewed
			};
		}

		/// <summary>
		/// Joins the full names of everyone except the logged-in user with ", ". Participants with
		/// a null or empty forename are skipped, so forenames A and B with surnames X and Y give "A
		/// X, B Y".
		/// </summary>
		private static string GetOtherParticipantsNames(List<Participant> participants)
		{
			var sb = new StringBuilder();

			var otherParticipants = participants.Where(x => x.UserId != AuthenticationHelper.LoggedInUser.Id).ToList();

			foreach(var participant in otherParticipants)
			{
				if(participant.Contact?.Forename!=null && !participant.Contact.Forename.Equals(""))
				{	
					// The separator goes in only before the second and later names.
					sb.Append(sb.Length == 0 ? "" : ", ");
					sb.Append(participant.Contact.Forename+ " " + participant.Contact.Surname);
				}			
			}
			return sb.ToString();
		}
	}
}
