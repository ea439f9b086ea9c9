/*
 * Creates TransactionScope instances and fills in a default timeout where the caller gives none.
 * That default is resolved on every call: the DefaultScopeTimeOut property if it is set, otherwise
 * the value from the transaction scope configuration section, otherwise 20 seconds. Overloads that
 * take an explicit timeout, or TransactionOptions without a true useDefaultTimeOut, pass their
 * arguments straight to the TransactionScope constructor.
 */
using System;
using System.Transactions;
using Beldetor.Base.Utils.Configuration;

namespace Beldetor.Base.Utils
{
  public static class TransactionScopeFactory
  {
    private static TimeSpan fallBackDefaultScopeTimeOut = TimeSpan.FromSeconds(20);

    static TimeSpan? defaultScopeTimeOut = null;

    /// <summary>
    /// Overrides configuration for every scope created here afterwards; setting it back to null
    /// returns to configuration and then the fallback.
    /// </summary>
    public static TimeSpan? DefaultScopeTimeOut
    {
      get;
      set;
    }

    /// <summary>
    /// Example: with the property null and no configured value, the result is 20 seconds. The
    /// configuration section is consulted again on each call while the property is null.
    /// </summary>
    public static TimeSpan GetDefaultScopeTimeOutResolved()
    {
      if (DefaultScopeTimeOut != null)
        return DefaultScopeTimeOut.Value;

      TimeSpan? defaultValueFromConfiguration = TransactionScopeConfigurationSection.GetDefaultScopeTimeOut();

      if (defaultValueFromConfiguration != null)
        return defaultValueFromConfiguration.Value;

      return fallBackDefaultScopeTimeOut;
    }

    /// <summary>
    /// Required joins an ambient transaction if one exists, otherwise it starts a new one.
    /// </summary>
    public static TransactionScope Create()
    {
      return Create(TransactionScopeOption.Required, GetDefaultScopeTimeOutResolved());
    }

    /// <summary>
    /// Makes the given transaction ambient for the scope, using the resolved default timeout.
    /// </summary>
    public static TransactionScope Create(Transaction transactionToUse)
    {
      return Create(transactionToUse, GetDefaultScopeTimeOutResolved());
    }

    public static TransactionScope Create(TransactionScopeOption scopeOption)
    {
      return new TransactionScope(scopeOption, GetDefaultScopeTimeOutResolved());
    }

    public static TransactionScope Create(Transaction transactionToUse, TimeSpan scopeTimeOut)
    {
      return new TransactionScope(transactionToUse, scopeTimeOut);
    }

    public static TransactionScope Create(TransactionScopeOption scopeOption, TimeSpan scopeTimeOut)
    {
      return new TransactionScope(scopeOption, scopeTimeOut);
    }

    public static TransactionScope Create(TransactionScopeOption scopeOption, TransactionOptions transactionOptions)
    {
      return new TransactionScope(scopeOption, transactionOptions);
    }

    /// <summary>
    /// TransactionOptions is a struct, so only this method's copy gets the default timeout; the
    /// caller's value keeps its own.
    /// </summary>
    public static TransactionScope Create(TransactionScopeOption scopeOption, TransactionOptions transactionOptions, bool useDefaultTimeOut)
    {
      if (useDefaultTimeOut)
      {
        transactionOptions.Timeout = GetDefaultScopeTimeOutResolved();
      }

      return new TransactionScope(scopeOption, transactionOptions);
    }

    public static TransactionScope Create(Transaction transactionToUse, TimeSpan scopeTimeOut, EnterpriseServicesInteropOption interopOption)
    {
      return new TransactionScope(transactionToUse, scopeTimeOut, interopOption);
    }

    public static TransactionScope Create(TransactionScopeOption scopeOption, TransactionOptions transactionOptions, EnterpriseServicesInteropOption interopOption)
    {
      return new TransactionScope(scopeOption, transactionOptions, interopOption);
    }

    /// <summary>
    /// Same as the overload without interop, with the interop option passed through to the scope.
    /// </summary>
    public static TransactionScope Create(TransactionScopeOption scopeOption, TransactionOptions transactionOptions, EnterpriseServicesInteropOption interopOption, bool useDefaultTimeOut)
    {
      if (useDefaultTimeOut)
      {
        transactionOptions.Timeout = GetDefaultScopeTimeOutResolved();
      }

      return new TransactionScope(scopeOption, transactionOptions, interopOption);
    }
  }
}
