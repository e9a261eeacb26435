/*
 * Holds a labelled property filter and a comparer that treats two filters as equal when their
 * property ids match, whatever their descriptions, so lists checked with it keep one filter per
 * id.
 */
using System.Collections.Generic;

namespace Dranono.Mobile.Core.Messaging.Helpers
{
    public class MessageFilter
    {
        public MessageFilter(string description, int propertyId)
        {
            Description = description;
            PropertyId = propertyId;
        }

        public string Description { get; private set; }
        public int PropertyId { get; private set; }

        public override string ToString()
        {
            return Description;
        }
    }

    public class MessageFilterComparer : IEqualityComparer<MessageFilter>
    {
        /// <summary>
        /// Only PropertyId is compared, so "General messages" and any other filter with id 0 count
        /// as the same entry.
        /// </summary>
        public bool Equals(MessageFilter x, MessageFilter y)
        {
            return x.PropertyId == y.PropertyId;
        }

        public int GetHashCode(MessageFilter obj)
        {
            return obj.PropertyId.GetHashCode();
        }
    }
}
