/*
 * Wraps a list of simple property models as one response object.
 */
using System.Collections.Generic;
using Dranono.Mobile.Services.Property.Models.Domain;

namespace Dranono.Mobile.Services.Property.Models.Response
{
    public class PropertiesResponseModel
    {
        public List<SimplePropertyModel> Properties { get; set; }
    }
}
