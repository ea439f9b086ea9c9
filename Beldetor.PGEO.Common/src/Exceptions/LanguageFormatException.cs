/*
 * A FormatException subtype that adds no members of its own and offers only parameterless and
 * message constructors.
 */
using System;

namespace Beldetor.PGEO.Common.Exceptions
{
    public class LanguageFormatException : FormatException
    {
        public LanguageFormatException()
            : base()
        {

        }

        public LanguageFormatException(string message)
            : base(message)
        { 
        
        }
    }
}
