/*
 * Extends the libretto's custom validation with two required-field checks, for
 * TecnicoUfficioValidatore and Attendibilita, that apply on persist.
 */
using System;
using System.Collections.Generic;
using Beldetor.PGEO.BusinessLogicInterface;

using Beldetor.PGEO.BusinessLogic.Rules;
using Beldetor.Base.BusinessLogic.Rules;

using IT.JALNORIA.Libretto.DAT;

namespace Beldetor.PGEO.BusinessLogic
{
    public partial class LibrettoBL : ILibrettoBL
    {
        #region Validate

        public List<ValidationError> ValidateLibrettoCustomAdvanced(Libretto librettoDat)
        {
            // The list from ValidateLibrettoCustom is extended in place and returned, so it must
            // not be null.
            List<ValidationError> errors = ValidateLibrettoCustom(librettoDat);

            ValidationError verror = new ValidationError();
            verror.Entity = librettoDat;

            // An empty string counts as missing, the same as null.
            if (String.IsNullOrEmpty(librettoDat.TecnicoUfficioValidatore))
            {
                verror.AddViolatedRule(new PregeoRequiredRule("Libretto_TecnicoUfficioValidatore_Req", typeof(Libretto), "TecnicoUfficioValidatore", EntityStatusCondition.ForPerist, "TecnicoUfficioValidatoreReq"));
            }

            if (librettoDat.Attendibilita == null)
            {
                verror.AddViolatedRule(new PregeoRequiredRule("Libretto_Attendibilita_Req", typeof(Libretto), "Attendibilita", EntityStatusCondition.ForPerist, "AttendibilitaReq"));
            }

            // Both checks share one ValidationError bound to the libretto. It is added only when
            // at least one rule was violated, so a complete libretto adds nothing.
            if (ValidationError.HasViolatedRules(verror, Beldetor.Base.BusinessLogic.Rules.RuleType.AllKind))
            {
                errors.Add(verror);
            }

            return errors;
        }

        #endregion
    }
}
