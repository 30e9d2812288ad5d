/*
 * Surf modes numbered from one; the numeric value is sent as the surf parameter.
 */
namespace ZenbeRix.Browser.Enumerables
{
    public enum SurfTypeEnum
    {
        Auto = 1,
        Manual = 2,
        Best = 3,
        Pay = 4,
        Video = 5
    }
}
