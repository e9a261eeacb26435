/*
 * Maps the thread-list query response, nested as Data, User, Threads, ThreadEdge and Node. Each
 * thread node has its property with an address, its participants with contacts, and a list of
 * message previews. These types mirror the MessagesResponse classes but are distinct, so values
 * must be copied between the two.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Messaging.Services.Queries.ThreadListResponse
{
    public class Address
    {
        [JsonProperty("line1")]
        public string Line1 { get; set; }

        [JsonProperty("town")]
        public string Town { get; set; }

        [JsonProperty("postcode")]
        public string Postcode { get; set; }
    }

    public class Property
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("address")]
        public Address Address { get; set; }
    }

    public class Contact
    {
        [JsonProperty("forename")]
        public string Forename { get; set; }

        [JsonProperty("surname")]
        public string Surname { get; set; }
    }

    public class Participant
    {
        [JsonProperty("userId")]
        public int UserId { get; set; }

        [JsonProperty("contact")]
        public Contact Contact { get; set; }
    }


    public class Sender
    {
        [JsonProperty("userId")]
        public int UserId { get; set; }

        [JsonProperty("contact")]
        public Contact Contact { get; set; }
    }

    /// <summary>
    /// Holds only a user id, with no contact. Recipient names for a thread must come from its
    /// participants.
    /// </summary>
    public class Recipient
    {
        [JsonProperty("userId")]
        public int UserId { get; set; }
    }

    /// <summary>
    /// A message preview inside a thread. The demo service keeps exactly one, the latest sent,
    /// after a send.
    /// </summary>
    public class Node2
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
    /// Maps the nodes list, not edges, so previews carry no cursors.
    /// </summary>
    public class Messages
    {
        [JsonProperty("nodes")]
        public List<Node2> Nodes { get; set; }
    }

    /// <summary>
    /// Thread Id is a string, matching the keys the demo message store is looked up by.
    /// </summary>
    public class Node
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("property")]
        public Property Property { get; set; }

        [JsonProperty("participants")]
        public List<Participant> Participants { get; set; }

        [JsonProperty("messages")]
        public Messages Messages { get; set; }
    }

    public class ThreadEdge
    {
        [JsonProperty("cursor")]
        public string Cursor { get; set; }

        [JsonProperty("node")]
        public Node Node { get; set; }
    }

    /// <summary>
    /// Unlike the messages PageInfo, this reports both directions.
    /// </summary>
    public class PageInfo
    {
        [JsonProperty("hasPreviousPage")]
        public bool HasPreviousPage { get; set; }

        [JsonProperty("hasNextPage")]
        public bool HasNextPage { get; set; }
    }

    public class Threads
    {
        [JsonProperty("threadEdges")]
        public List<ThreadEdge> ThreadEdges { get; set; }

        [JsonProperty("pageInfo")]
        public PageInfo PageInfo { get; set; }
    }

    /// <summary>
    /// UserId is the viewing user. The demo service fills it from the logged-in user.
    /// </summary>
    public class User
    {
        [JsonProperty("userId")]
        public int UserId { get; set; }

        [JsonProperty("threads")]
        public Threads Threads { get; set; }
    }

    public class Data
    {
        [JsonProperty("user")]
        public User User { get; set; }
    }
}
