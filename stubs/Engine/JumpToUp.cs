// Stand-in for the JumpToUp plug-in namespace (only `using JumpToUp;` is needed), not the real one.
namespace JumpToUp
{
	internal static class Placeholder { }
}
