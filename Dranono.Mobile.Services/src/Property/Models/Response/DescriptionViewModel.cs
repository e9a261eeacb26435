/*
 * Holds a list of title and description pairs, each an instance of the nested Attribute class.
 */
using System.Collections.Generic;

namespace Dranono.Mobile.Services.Property.Models.Response
{
    public class DescriptionViewModel
    {
        public List<Attribute> Attributes { get; set; }

        public class Attribute
        {
            public string Title { get; set; }

            public string Description { get; set; }
        }
    }
}
