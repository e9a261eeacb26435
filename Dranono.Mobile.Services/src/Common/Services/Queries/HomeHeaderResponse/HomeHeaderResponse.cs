using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Common.Services.Queries.HomeHeaderResponse
{
    /// <summary>
    /// Types for the home header query: the user's name, upcoming and requested appointments, and
    /// the properties that decide whether the availability prompt is shown.
    /// </summary>
    public class Contact
    {
        [JsonProperty("forename")]
        public string Forename { get; set; }

        [JsonProperty("fullname")]
        public string Fullname { get; set; }
    }

    public class Address
    {
        [JsonProperty("fullAddress")]
        public string FullAddress { get; set; }
    }

    public class Property
    {
        [JsonProperty("address")]
        public Address Address { get; set; }
    }

    /// <summary>
    /// One appointment; the "__typename" key tells a viewing from a valuation.
    /// </summary>
    public class Node
    {
        [JsonProperty("__typename")]
        public string Typename { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("startTime")]
        public DateTime StartTime { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("property")]
        public Property Property { get; set; }
    }

    public class Edge
    {
        [JsonProperty("node")]
        public Node Node { get; set; }
    }

    public class Appointments
    {
        [JsonProperty("edges")]
        public List<Edge> Edges { get; set; }
    }

    public class PropertyNode
    {
        [JsonProperty("accompaniedViewing")]
        public bool AccompaniedViewing { get; set; }

        [JsonProperty("lastActionCompleted")]
        public string LastActionCompleted { get; set; }
    }

    public class Properties
    {
        [JsonProperty("nodes")]
        public List<PropertyNode> Nodes { get; set; }
    }

    public class User
    {
        [JsonProperty("contact")]
        public Contact Contact { get; set; }

        [JsonProperty("upcomingAppointments")]
        public Appointments UpcomingAppointments { get; set; }

        [JsonProperty("requestedAppointments")]
        public Appointments RequestedAppointments { get; set; }

        [JsonProperty("properties")]
        public Properties Properties { get; set; }
    }

    public class Data
    {
        [JsonProperty("user")]
        public User User { get; set; }
    }
}
