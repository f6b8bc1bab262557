/*
 * Empty internal attribute in the namespace the compiler uses for extension methods.
 */
namespace System.Runtime.CompilerServices
{
	internal class ExtensionAttribute : Attribute
	{
	}
}
