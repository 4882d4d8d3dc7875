/*
 * Plain data holder pairing a settable Name with a Value string.
 */
namespace QuabeTo.Apps.Investor.Models;

public class Language
{
    public string Name { get; set; }
    public string Value { get; set; }

    public Language()
    {
    }
}
