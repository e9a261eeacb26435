using System;

namespace Dranono.Mobile.Shared.Common.Attributes
{
    /// <summary>
    /// Marks a command property whose CanExecute follows the connection: it is re-queried when the
    /// device goes on or offline.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class WatchConnectionAttribute : Attribute
    {
    }
}
