/*
 * A titled list of property models that can be used wherever a list is; Title is set at
 * construction and JumpListName is left for callers.
 */
using System.Collections.Generic;
using Dranono.Mobile.Services.Property.Models.Domain.Interface;

namespace Dranono.Mobile.Services.Property.Models.Domain
{
    public class PropertyGroup : List<IPropertyModel>
    {
        public string Title { get; set; }
        public string JumpListName { get; set; }

        public PropertyGroup(string title)
        {
            Title = title;
        }
    }
}
