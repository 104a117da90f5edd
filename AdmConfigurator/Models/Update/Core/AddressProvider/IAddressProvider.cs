/*
 * Gives the update server and company site addresses, and builds update request strings from a
 * path with an optional device flag.
 */
namespace AdmConfigurator.Models.Update.Core.AddressProvider
{
    interface IAddressProvider
    {
        string UpdateServerAddress { get; }
        string CompanyWebSiteAddress { get; }

        string CreateUpdateRequestString(string path, bool isDevice = false);
    }
}
