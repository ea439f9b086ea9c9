/*
 * Validation rule comparing one entity property with the current time, or today's date, shifted by
 * an optional offset. Validate reads the property by name and hands it, with a freshly computed
 * reference time and the operator, to the inherited Compare. The message methods fill the {0}
 * placeholder and pick a resource per operator. Clone copies the settings through the protected
 * parameterless constructor and CopyMembersTo.
 */
using System;
using System.Collections.Generic;
using Beldetor.Base.Entities;

namespace Beldetor.Base.BusinessLogic.Rules
{
  public class ComparePropertyToCurrentDateTime : CompareBase
  {
    public ComparePropertyToCurrentDateTime(string key, Type type, string property, EntityStatusCondition applyTo, CompareOperator op, bool dateOnly, TimeSpan? offset, ApplyRuleIf applyRuleIf, string errorMessageKey, IList<string> displayContext, bool isWarning)
      : base(key, type, new string [] { property }, applyTo, op, applyRuleIf, errorMessageKey, displayContext, isWarning)
    {
      // Case-insensitive operators apply only to text, so they are rejected before the rule is
      // built.
      if (op == CompareOperator.NotEqualIgnoreCase || op == CompareOperator.EqualIgnoreCase)
        throw new ArgumentException("CompareOperator '" + op + "' not supported on DateTime values!");

      DateOnly = dateOnly;
      this.Offset = offset;
      this.Property = property;
    }

    public bool DateOnly { get; private set; }
    public TimeSpan? Offset { get; private set; }
    public string Property { get; private set; }

    public ComparePropertyToCurrentDateTime(string key, Type type, string property, EntityStatusCondition applyTo, CompareOperator op, bool dateOnly, TimeSpan? offset, ApplyRuleIf applyRuleIf) : this(key, type, property, applyTo, op, dateOnly, offset, applyRuleIf, null, BusinessRuleBase.DisplayFollowsContext, false)
    {
    }

    private DateTime GetCompareValue()
    {
      // Recomputed on every call, and DateTime.Today is midnight. Example: DateOnly with an offset
      // of minus one day gives yesterday at 00:00.
      DateTime dt = DateOnly ? DateTime.Today : DateTime.Now;
      return Offset == null ? dt : dt.Add(Offset.Value);
    }

    public override bool Validate(object entity)
    {
      return Compare(EntityHelper.GetPropertyValue(entity, Property), GetCompareValue(), this.Operator);
    }

    protected override string FormatErrorMessage(string errorMessage)
    {
      if (String.IsNullOrEmpty(errorMessage))
        return errorMessage;

      string datePlaceHolder;

      // A zero offset counts as none, so the message shows the localized word for today or now.
      // Otherwise the date is recomputed at formatting time and can differ slightly from the one
      // that was validated.
      if (Offset == null || Offset.Value == TimeSpan.Zero)
      {
        if (DateOnly)
          datePlaceHolder = RulesErrorMessages.Today;
        else
          datePlaceHolder = RulesErrorMessages.Now;
      }
      else
        datePlaceHolder = GetCompareValue().ToString();

      return String.Format(errorMessage, datePlaceHolder);
    }

    protected override string GetDefaultErrorMessage()
    {
      // The resource key is the rule name followed by the operator's enum name.
      return RulesErrorMessages.ResourceManager.GetString("ComparePropertyToCurrentDateTime" + Operator);
    }

    protected ComparePropertyToCurrentDateTime()
    {
    }

    protected void CopyMembersTo(ComparePropertyToCurrentDateTime target)
    {
      base.CopyMembersTo(target);
      target.DateOnly = DateOnly;
      target.Offset = Offset;
      target.Property = Property;
    }

    protected override object Clone()
    {
      ComparePropertyToCurrentDateTime result = new ComparePropertyToCurrentDateTime();
      CopyMembersTo(result);
      return result;
    }
  }
}
