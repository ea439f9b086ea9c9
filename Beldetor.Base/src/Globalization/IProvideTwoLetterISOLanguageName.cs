/*
 * Exposes a two-letter ISO language name as a string.
 */
namespace Beldetor.Base.Globalization
{
    public interface IProvideTwoLetterISOLanguageName
    {
        string TwoLetterISOLanguageName { get; }
    }
}
