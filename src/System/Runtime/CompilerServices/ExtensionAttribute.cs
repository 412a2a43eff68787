/*
 * Provides the attribute type C# compilers apply when compiling extension methods.
 */
namespace System.Runtime.CompilerServices
{
    internal class ExtensionAttribute : System.Attribute
    {
    }
}
