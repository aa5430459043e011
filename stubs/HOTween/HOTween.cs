// Stand-in for the HOTween tween library (not rebuilt): the scripts only import its namespace,
// and an empty namespace declaration is enough for their `using`.
namespace Holoville.HOTween
{
}
