// Stands in for the Prime31 P31RestKit library: only its namespace is imported (iTweenManager.cs), no type is used.
namespace P31RestKit
{
	internal class Placeholder
	{
	}
}
