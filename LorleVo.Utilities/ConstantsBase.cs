/*
 * Abstract base that a product subclass fills in with file names, product details and trial
 * length, and that answers licensing questions by delegating to a Trial built over itself. The
 * expiry, install and activation answers all come from the trial and registered files that Trial
 * inspects, so each of these properties reads the file system on every call rather than caching
 * anything. Subclasses only supply values; the date logic lives in Trial.
 */
using System;

namespace LorleVo.Utilities
{
  /// <summary>
  /// Constants manager 
  /// </summary>
  public abstract class ConstantsBase
  {
    #region Private members

    /// <summary>
    /// Constant that handles Trial's expired message.
    /// </summary>
    const string c_TrialExpired = @"The trial period for this product has expired. Enter <a target=""_blank"" href=""http://www.product-vendor.example"">LorleVo</a> site for purchase.";

    #endregion Private members

    /// <summary>
    /// The trial file name given during register and evaluation period calculations.
    /// </summary>
    abstract public String TrialFileName { get; }

    /// <summary>
    /// The registered file name given during activation process.
    /// </summary>
    abstract public String RegisteredFileName { get; }
    
    /// <summary>
    /// The product name. (Caption for MessageBox)
    /// </summary>
    abstract public String ProductName { get; }

    /// <summary>
    /// Product's code
    /// </summary>
    abstract public String ProductCode { get; }

    /// <summary>
    /// Product's version.
    /// </summary>
    abstract public String ProductVersion { get; }

    /// <summary>
    /// Product Build's date.
    /// </summary>
    abstract public String BuildDate { get; }

    /// <summary>
    /// Evaluation days amount of the product.
    /// </summary>
    abstract public int TrialDaysAmount { get; }

    /// <summary>
    /// Trial object that handles date management.
    /// </summary>
    private Trial __Trial = null;

    /// <summary>
    /// Object constructor.
    /// </summary>
    public ConstantsBase()
    {
      // Trial is handed this before any subclass constructor body runs, but here it only stores
      // the reference, so abstract members such as TrialFileName are not read until a property is
      // used.
      __Trial = new Trial(this);
    }

    /// <summary>
    /// Product's expired date.
    /// </summary>
    public DateTime ExpiredDate
    {
      get
      {
        // Recomputed on every read from the trial file's creation time plus TrialDaysAmount, so a
        // rewritten trial file moves this value.
        return __Trial.GetProductExpiredDate();
      }
    }

    /// <summary>
    /// Returns if the product is expired depending on days of evaluation that were set.
    /// </summary>
    public virtual Boolean IsProductExpired
    {
      get
      {
        // A registered product is never expired, whatever the dates. Otherwise it expires only
        // once the expiry moment is strictly before today's midnight: installed at 10:00 on day 1
        // with 30 trial days gives expiry at 10:00 on day 31, which is not before midnight of day
        // 31, so expiry first shows on day 32.
        if (!__Trial.IsProductRegistred())
          return (ExpiredDate.CompareTo(DateTime.Today) < 0);
        else
          return false;
      }
    }

    /// <summary>
    /// Returns if product has been activated.
    /// </summary>
    public virtual Boolean IsProductRegistred
    {
      get
      {
        // True exactly when the registered file exists; its contents are never checked.
        return __Trial.IsProductRegistred();
      }
    }

    /// <summary>
    /// Gets the expired message when product's evaluation days period has ended and product hasn't been activated.
    /// </summary>
    public String TrialExpired
    {
      get
      {
        return c_TrialExpired;
      }
    }

    /// <summary>
    /// Gets the date when product was installed.
    /// </summary>
    public DateTime InstallDate
    {
      get
      {
        // On a failing file system call Trial returns its fixed fallback DateTime instead of
        // throwing.
        return __Trial.GetProductInstallDate();
      }
    }

    /// <summary>
    /// Gets the date when product was activated.
    /// </summary>
    public DateTime ActivationDate
    {
      get
      {
        // Uses the registered file's creation time, with the same fallback on failure.
        return __Trial.GetProductActivationDate();
      }
    }
  }
}
