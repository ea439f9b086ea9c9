/*
 * Checks that a string property of an entity holds an email address. The address is a local part
 * of letters, digits, hyphens and underscores in dot-separated groups, then "@". After the "@"
 * comes either four dot-separated groups of one to three digits, or a dotted domain ending in a
 * label of two to four letters. Null or empty values pass this rule.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text.RegularExpressions;
using Beldetor.Base.Entities;

namespace Beldetor.Base.BusinessLogic.Rules
{
  public class Email : PropertyRuleBase, IValidatebleBusinessRule
  {
    public const string EmailRegexPattern = @"^([A-Za-z0-9\-_]+(\.[A-Za-z0-9\-_]+)*)@(([0-9]{1,3}(\.[0-9]{1,3}){3})|([A-Za-z0-9\-_]+(\.[A-Za-z0-9\-_]+)*\.[a-zA-Z]{2,4}))$";

#region Konstruktors

    public Email(string key, Type type, string property, EntityStatusCondition applyTo) : this(key, type, property, applyTo, null)
    {
    }

    /// <summary>
    /// Defaults to no error message key, DisplayFollowsContext as the display context, and an error
    /// rather than a warning.
    /// </summary>
    public Email(string key, Type type, string property, EntityStatusCondition applyTo, ApplyRuleIf applyRuleIf) : this(key, type, property, applyTo, applyRuleIf, null, DisplayFollowsContext, false)
    {
    }

    public Email(string key, Type type, string property, EntityStatusCondition applyTo, ApplyRuleIf applyRuleIf, string errorMessageKey, IList<string> displayContext, bool isWarning) : base(key, type, property, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning)
    {
    }

#endregion

    #region IValidatebleBusinessRule Members

    public bool Validate(object entity)
    {
      string value = EntityHelper.GetPropertyValue<string>(entity, this.Property);

      if (string.IsNullOrEmpty(value))
        return true;

      // The pattern is anchored at both ends, so the whole value must match, not just a substring.
      return emailRegex.IsMatch(value);    
    }

    protected override string GetDefaultErrorMessage()
    {
      return RulesErrorMessages.Email;
    }

    #endregion

    #region Cloning

    /// <summary>
    /// Built once and shared by every instance.
    /// </summary>
    private static Regex emailRegex = new Regex(EmailRegexPattern);

    protected Email()
    {
    }

    /// <summary>
    /// Creates an empty instance through the protected constructor and lets CopyMembersTo fill in
    /// its key, type, property and other settings.
    /// </summary>
    override protected object Clone()
    {
      Email clone = new Email();

      CopyMembersTo(clone);

      return clone;
    }

    #endregion
  }
}
