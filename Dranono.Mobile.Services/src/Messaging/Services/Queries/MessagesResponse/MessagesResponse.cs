/*
 * Maps the messages query response for one thread, nested as Data, User, Thread, Messages, Edge
 * and Node. Each node carries its sender and recipient with contact names. These classes share
 * names with the ThreadListResponse classes but are separate types, so values must be copied
 * between them field by field.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Messaging.Services.Queries.MessagesResponse
{
    public class Property
    {
        [JsonProperty("id")]
        public int Id { get; set; }
    }

    public class Contact
    {
        [JsonProperty("forename")]
        public string Forename { get; set; }

        [JsonProperty("surname")]
        public string Surname { get; set; }
    }

    public class Sender
    {
        [JsonProperty("userId")]
        public int UserId { get; set; }

        [JsonProperty("contact")]
        public Contact Contact { get; set; }
    }

    public class Recipient
    {
        [JsonProperty("userId")]
        public int UserId { get; set; }

        [JsonProperty("contact")]
        public Contact Contact { get; set; }
    }

    /// <summary>
    /// One message. Id is an int while thread ids are strings. Read feeds HasBeenViewed in the
    /// domain model.
    /// </summary>
    public class Node
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("body")]
        public string Body { get; set; }

        [JsonProperty("date")]
        public DateTime Date { get; set; }

        [JsonProperty("read")]
        public bool Read { get; set; }

        [JsonProperty("sender")]
        public Sender Sender { get; set; }

        [JsonProperty("recipient")]
        public Recipient Recipient { get; set; }
    }

    /// <summary>
    /// Pairs a message with the cursor the mapper keeps for paging.
    /// </summary>
    public class Edge
    {
        [JsonProperty("cursor")]
        public string Cursor { get; set; }
        [JsonProperty("node")]
        public Node Node { get; set; }
    }

    /// <summary>
    /// Reports only whether a further page exists, so paging goes in one direction.
    /// </summary>
    public class PageInfo
    {
        [JsonProperty("hasNextPage")]
        public bool HasNextPage { get; set; }
    }

    public class Messages
    {
        [JsonProperty("edges")]
        public List<Edge> Edges { get; set; }

        [JsonProperty("pageInfo")]
        public PageInfo PageInfo { get; set; }
    }

    public class Participant
    {
        [JsonProperty("userId")]
        public int UserId { get; set; }

        [JsonProperty("contact")]
        public Contact Contact { get; set; }
    }

    /// <summary>
    /// Participants is not read by the mapper in this document, and the demo GetMessages leaves it
    /// null.
    /// </summary>
    public class Thread
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("property")]
        public Property Property { get; set; }

        [JsonProperty("messages")]
        public Messages Messages { get; set; }

        [JsonProperty("participants")]
        public List<Participant> Participants { get; set; }
    }

    public class User
    {
        [JsonProperty("thread")]
        public Thread Thread { get; set; }
    }

    /// <summary>
    /// The root object under the GraphQL response's data.
    /// </summary>
    public class Data
    {
        [JsonProperty("user")]
        public User User { get; set; }
    }
}
