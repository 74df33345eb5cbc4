/*
 * Exposes the "PELVELINConfigs" section of the web configuration as a typed static Settings field.
 */
namespace PELVELIN.DAL
{
    using System.Web.Configuration;

    public static class ConfigManager
    {
        /// <summary>
        /// Read once, when the class is first used. A missing section gives null; a section of
        /// another type throws during type initialization.
        /// </summary>
        public static readonly PELVELINConfigSection Settings = (PELVELINConfigSection)WebConfigurationManager.GetSection("PELVELINConfigs");
    }
}
