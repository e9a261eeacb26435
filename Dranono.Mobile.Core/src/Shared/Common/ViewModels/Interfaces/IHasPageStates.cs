using Dranono.Mobile.Services.Common.Enums;

namespace Dranono.Mobile.Shared.Common.ViewModels.Interfaces
{
    /// <summary>
    /// A page's view model whose state drives what the page shows.
    /// </summary>
    public interface IHasPageStates
    {
        PageState PageState { get; }
    }
}
