/*
 * Contract for page view models, each exposing a display name.
 */
namespace ZenbeRix.Browser
{
    public interface IPageViewModel
    {
        string Name { get; }
    }
}
