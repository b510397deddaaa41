// Stand-in for the I2 Localization package: the scripts only name its namespace.
namespace I2.Loc
{
    internal class Placeholder
    {
    }
}
