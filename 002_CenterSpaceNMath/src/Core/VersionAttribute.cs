using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Marks the library version in which a type or member first appeared.
  /// </summary>
  [AttributeUsage( AttributeTargets.All, AllowMultiple = false )]
  public sealed class VersionAttribute : Attribute
  {
    public enum Value
    {
      v20,
      v40,
      v41,
      v60
    }

    public VersionAttribute( Value version )
    {
      Version = version;
    }

    public Value Version { get; private set; }
  }
}
