using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;

namespace LorleVo.Utilities.Resources
{
  /// <summary>
  /// Class that handles resource management
  /// </summary>
  public class ResourceReader
  {
    /// <summary>
    /// Resource Manager
    /// </summary>
    protected System.Resources.ResourceManager _ResourceManager = null;

    /// <summary>
    /// Culture of currect information.
    /// </summary>
    private CultureInfo _CultureInfo = null;

    /// <summary>
    /// Class constructor.
    /// </summary>
    /// <param name="resourcesTypeName">Fully qualified type name of resource.</param>
    /// <param name="callingAssembly">Calling assembly.</param>
    public ResourceReader(string resourcesTypeName, Assembly callingAssembly)
    {
      _CultureInfo = Thread.CurrentThread.CurrentUICulture;
      _ResourceManager = new ResourceManager(resourcesTypeName, callingAssembly);
    }


    /// <summary>
    /// Class constructor.
    /// </summary>
    /// <param name="resourcesTypeName">Fully qualified type name of resource.</param>
    /// <param name="callingAssembly">Calling assembly.</param>
    public ResourceReader(string resourcesTypeName, Assembly callingAssembly, int LCID)
    {
      _CultureInfo = new CultureInfo(LCID);
      Thread.CurrentThread.CurrentUICulture = _CultureInfo;
      _ResourceManager = new ResourceManager(resourcesTypeName, callingAssembly);
    }

    /// <summary>
    /// Gets a String value.
    /// </summary>
    /// <param name="key">Key identifier in the resource</param>
    /// <returns>String value for the key or empty string if not exist.</returns>
    public string GetString(string key)
    {
      try
      {
        string retvar = _ResourceManager.GetString(key, _CultureInfo);
        if (retvar == null)
          return string.Empty;

        return retvar;
      }
      catch
      {
        return string.Empty;
      }
    }
  }
}
