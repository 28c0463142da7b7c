// Stands in for the HOTween tweening library, whose namespace the scripts import but do not use.
namespace Holoville.HOTween
{
    internal static class HOTween
    {
    }
}
