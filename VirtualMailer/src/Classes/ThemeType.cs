/*
 * Declares the two theme choices, Dark with value 0 and Light with value 1.
 */
namespace VirtualMailer.Classes
{
    public enum ThemeType
    {
        Dark,
        Light
    }
}
