/*
 * Contracts for a configuration's name and GUID, extended by a flag that marks one configuration
 * as the default.
 */
namespace Tallenex.CommonInterfaces.Repositories.Interfaces
{
    public interface IConfiguration : IConfigurationBase
    {
        bool IsDefaultConfiguration { get; set; }
    }

    public interface IConfigurationBase
    {
        string ConfigurationName { get; set; }
        string GUID { get; set; }
    }
}
