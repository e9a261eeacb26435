namespace Dranono.Mobile.Services.Common.Http.Options
{
    public enum HttpClientType
    {
        /// <summary>
        /// The Pb prefix marks the app's own services; ExternalClient marks other hosts.
        /// </summary>
        PbClient,
        PbClientWithoutAuth,
        PbUnAuthenticated,
        ExternalClient,
        /// <summary>
        /// The portal's user API: the same authenticated client as PbClient.
        /// </summary>
        PortalApi = PbClient
    }
}
