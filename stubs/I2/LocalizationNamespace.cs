// Stand-in for the I2 Localization plugin (namespace I2.Loc): two island windows only import the namespace.
namespace I2.Loc
{
    public static class I2Plugin
    {
    }
}
