namespace Dranono.Mobile.Services
{
    /// <summary>
    /// Target server environments.
    /// </summary>
    public enum PbEnvironment { Development, QA, Hotfix, Production }
}
