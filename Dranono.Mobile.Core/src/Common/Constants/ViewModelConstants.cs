namespace Dranono.Mobile.Core.Common.Constants
{
    /// <summary>
    /// Names of the navigation parameters that view models read.
    /// </summary>
    public static class ViewModelConstants
    {
        public const string SelectedTabIndex = nameof(SelectedTabIndex);
    }
}
