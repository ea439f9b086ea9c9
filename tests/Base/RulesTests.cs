/*
 * Unit tests for the business-rule layer that need no database. A small helper registers rules
 * with a BusinessRuleManager, and the tests validate RuleTestPerson instances against those rules.
 * The returned ValidationError trees are then checked for errors, warnings and the keys of the
 * rules they violate. The code rules (fiscal code, VAT number, e-mail) are called directly through
 * Validate, with a pair of good and bad values for each kind.
 */
using System.Collections.Generic;
using System.Linq;
using Beldetor.Base.BusinessLogic.Rules;
using Beldetor.Base.BusinessLogic.Rules.Manager;
using Xunit;

namespace Beldetor.Tests
{
    public class RuleTestPerson
    {
        public string Name { get; set; }
        public int Age { get; set; }
        public string Code { get; set; }
    }

    public class RulesTests
    {
        /// <summary>
        /// Combining all three status conditions makes a rule apply whether the entity is being
        /// inserted, modified or merged, so no test depends on entity state.
        /// </summary>
        const EntityStatusCondition Always = EntityStatusCondition.Insert | EntityStatusCondition.Modify | EntityStatusCondition.Merge;

        /// <summary>
        /// Registers the rules in the order given, so each test builds a fresh manager and shares
        /// no rule registrations with the other tests.
        /// </summary>
        static BusinessRuleManager Manager(params IBusinessRule[] rules)
        {
            var manager = new BusinessRuleManager();
            foreach (var rule in rules) manager.RegisterRule(rule);
            return manager;
        }

        [Fact]
        public void RequiredAndCompareRulesReportViolations()
        {
            var manager = Manager(new Required("Name_REQ", typeof(RuleTestPerson), "Name", Always),
                new ComparePropertyToValue("Age_GT0", typeof(RuleTestPerson), "Age", Always, 0, CompareOperator.HigherThan));

            // A person with a null Name and Age 0 breaks both rules, which gives the two
            // error-type violations counted below and no warnings.
            ValidationError error = manager.ValidateObject(new RuleTestPerson { Age = 0 });
            Assert.True(ValidationError.HasErrors(error));
            Assert.False(ValidationError.HasWarnings(error));
            Assert.Equal(2, error.GetViolatedRules(RuleType.Error).Count);
            Assert.Equal("Il valore deve essere maggiore di 0.", manager.GetBusinessRuleByKey("Age_GT0").GetErrorMessage());
            // An object that breaks no rule gives null rather than an empty ValidationError, and
            // the static HasErrors calls accept that null.
            Assert.Null(manager.ValidateObject(new RuleTestPerson { Name = "Rossi", Age = 3 }));
        }

        [Fact]
        public void WarningsAndNestedErrorsAreTold()
        {
            // Passing true as the last argument turns this Required rule into a warning, as the
            // assertions show: HasWarnings is true while HasErrors stays false.
            var warning = new Required("Name_WARN", typeof(RuleTestPerson), "Name", Always, null, null, BusinessRuleBase.DisplayFollowsContext, true);
            var nested = new ValidationError();
            nested.AddViolatedRule(warning);
            // The violation sits only in the nested child, so these checks show that the root's
            // queries also look into child errors.
            var root = new ValidationError(null, new RuleTestPerson(), null, new List<ValidationError> { nested });
            Assert.True(ValidationError.HasWarnings(root));
            Assert.False(root.HasErrors());
            Assert.True(ValidationError.HasViolatedRules(root, RuleType.AllKind));
            Assert.Single(root.GetViolatedRules(RuleType.Warning));
            Assert.False(ValidationError.HasErrors(null));
        }

        [Fact]
        public void PropertyAndContextKeepTheRulesOfTheirProperty()
        {
            var manager = Manager(new Required("Name_REQ", typeof(RuleTestPerson), "Name", Always),
                new ComparePropertyToValue("Age_GT0", typeof(RuleTestPerson), "Age", Always, 0, CompareOperator.HigherThan));
            // Only the rule bound to Age comes back, even though the manager also holds the Name
            // rule for the same type.
            Assert.Equal(new[] { "Age_GT0" }, manager.GetBusinessRulesForProperty<IBusinessRule>(typeof(RuleTestPerson), "Age", null, null, null).Select(r => r.Key));
            // Limiting validation to the Age property leaves Name_REQ unreported, although Name is
            // null on this object.
            Assert.Equal(new[] { "Age_GT0" }, manager.ValidateObject(new RuleTestPerson { Age = 0 }, new[] { "Age" }, false).GetViolatedRules(RuleType.Error).Select(r => r.Key));
        }

        [Theory]
        [InlineData("fiscal", "RSSMRA85T10A562S", true)]
        [InlineData("fiscal", "RSSMRA85T10A562X", false)]
        [InlineData("surname", "RSSMRA85T10A562S", false)]
        [InlineData("vat", "12345678903", true)]
        [InlineData("vat", "12345678901", false)]
        [InlineData("email", "mario.rossi@example.it", true)]
        [InlineData("email", "mario.rossi@", false)]
        public void CodeRulesAcceptGoodAndRejectBadValues(string kind, string code, bool valid)
        {
            // The surname variant also ties the fiscal code to the Name property. The same code
            // that the plain rule accepts is rejected here, because the test object leaves Name
            // null.
            IValidatebleBusinessRule rule = kind == "fiscal" ? new FiscalCode("CF", typeof(RuleTestPerson), "Code", Always)
                : kind == "surname" ? new FiscalCode("CF", typeof(RuleTestPerson), "Code", null, "Name", null, null, null, null, false, false, Always)
                : kind == "vat" ? new VatCode("VAT", typeof(RuleTestPerson), "Code", Always)
                : (IValidatebleBusinessRule)new Email("MAIL", typeof(RuleTestPerson), "Code", Always);
            Assert.Equal(valid, rule.Validate(new RuleTestPerson { Code = code }));
        }
    }
}
