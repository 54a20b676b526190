// Stand-in for the Delphi for .NET attribute that names a constructor or method by its Delphi
// identifier. src/SylphNet/Source/SylphTexture.cs holds the project's own copy: delete this file
// when that file comes into the build.
namespace Borland.Delphi
{
	[System.AttributeUsage(System.AttributeTargets.Constructor | System.AttributeTargets.Method)]
	public class TIdentifierAttribute : System.Attribute
	{
		public TIdentifierAttribute(string Name) { }
	}
}
