/*
 * Declares an empty type-modifier subclass in the SylphTypes namespace.
 */
namespace SylphTypes
{
    using Borland.Delphi;
    public class TCharSet : TUniqueTypeModifier
    {
    }
}
