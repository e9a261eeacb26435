/*
 * Deployment targets; several aliases, including Stage and PbUkStaging, equal QA, not Staging.
 */
namespace Dranono.Mobile.Services
{
    public enum PbEnvironment { Development, QA, Hotfix, Production, Staging,
        Dev = Development, Qa = QA, Stage = QA, PbUkStaging = QA, Prod = Production }
}
