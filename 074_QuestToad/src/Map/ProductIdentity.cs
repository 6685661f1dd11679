/*
 * Supplies one process-wide product identity, created on first use. It uses the facility whose
 * name matches the current platform, else the facility marked default, else a plain base instance.
 * The base class gives do-nothing startup hooks, an empty data directory and a copy method that
 * throws, so variants override what they need.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quest.Toad.Util;

namespace Quest.Toad.Map
{
  public class ProductIdentity
  {
    private const string NOT_IMPL_TEXT = "Not implemented in the base class, override this in your descendent classes";

    #region get instance singleton

    private static ProductIdentity _instance = null;
    private static readonly object _lockThis = new object();

    public static ProductIdentity Instance
    {
      get
      {
        // The lookup runs inside the lock, so concurrent first callers share one instance; if
        // creation throws, the field stays null and the next access retries.
        lock (_lockThis)
        {
          if (_instance == null)
          {
            var name = GetPlatformName();
            var facilities = FacilityFactory.GetFacilities("Identity/Identity");

            var facility = facilities.Where(f => f.Name == name).FirstOrDefault();
            if (facility == null)
            {
              facility = facilities.Where(f => f.Default).FirstOrDefault();
            }

            if (facility != null)
            {
              _instance = (ProductIdentity)facility.CreateInstance();
            }
            else
            {
              _instance = new ProductIdentity();
            }
          }
          return _instance;
        }
      }
    }
    
    /// <summary>
    /// Any unlisted platform value yields a fallback name, which then needs a facility of that name
    /// or the default one.
    /// </summary>
    private static string GetPlatformName()
    {
      switch (MapValidation.ApplicationPlatformType)
      {
        case ApplicationPlatformType.Analyst:
          return "Analyst";
        case ApplicationPlatformType.DB2:
          return "DB2";
        case ApplicationPlatformType.MySQL:
          return "MySQL";
        case ApplicationPlatformType.Oracle:
          return "Oracle";
        case ApplicationPlatformType.SqlServer:
          return "SQLServer";
        case ApplicationPlatformType.ToadForCloud:
          return "CloudDB";
        case ApplicationPlatformType.ToadForSybase:
          return "Sybase";
        case ApplicationPlatformType.ToadStudio:
          return "Studio";
        default:
          return "Other";
      }
    }
    #endregion


    public virtual string InternalDatabaseDataDirectory
    {
      get { return String.Empty; }
    }

    public virtual void FirstRun()
    {
      //Executes when user run any TOAD for the first time
    }

    public virtual void MainFormShownAtStartup()
    {
    }

    public virtual void CopyInternalDatabaseDataFiles()
    {
      // The fallback base instance throws here, so this call needs an overriding descendant.
      throw new NotImplementedException(Global.GetString(typeof(ProductIdentity), "{0}", NOT_IMPL_TEXT));
    }

    /// <summary>
    /// Returns facilities specific to the current product
    /// </summary>
    public virtual IEnumerable<Facility> GetProductSpecificFacilitys(params object[] parameters)
    {
      // Callers must check for null before enumerating.
      return null;
    }
  }
}
