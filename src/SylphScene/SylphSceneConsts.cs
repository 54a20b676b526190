/*
 * Holds English abbreviations of the weekday names, Monday first.
 */
namespace SylphScene
{
    internal static class SylphSceneConsts
    {
        internal static readonly string[] ENG_DAY = new string[] { "Mon", "Tues", "Wed", "Thur", "Fri", "Sat", "Sun" };
    }
}
