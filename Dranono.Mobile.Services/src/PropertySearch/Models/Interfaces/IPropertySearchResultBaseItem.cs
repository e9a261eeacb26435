namespace Dranono.Mobile.Services.PropertySearch.Models.Interfaces
{
    /// <summary>
    /// A row of the search results: a property, or another row shown among them.
    /// </summary>
    public interface IPropertySearchResultBaseItem
    {
    }
}
