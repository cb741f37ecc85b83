using DotNetNuke.Entities.Modules;

namespace DotNetNuke.Modules.ElvoDor
{
    /// <summary>
    /// Base control of the ElvoDor modules
    /// </summary>
    public class ElvoDorModuleBase : PortalModuleBase
    {
    }
}
