// Stand-in for the Unity attributes the scripts carry (Unity is not here). SerializeField and RequireComponent
// matter to the stand-in; the rest are markers.
using System;

namespace UnityEngine
{
  [AttributeUsage( AttributeTargets.Field )]
  public sealed class SerializeField : Attribute
  {
  }

  [AttributeUsage( AttributeTargets.Field )]
  public sealed class HideInInspector : Attribute
  {
  }

  [AttributeUsage( AttributeTargets.Field , AllowMultiple = true )]
  public class HeaderAttribute : Attribute
  {
    public HeaderAttribute( string header )
    {
    }
  }

  [AttributeUsage( AttributeTargets.Field )]
  public class TooltipAttribute : Attribute
  {
    public TooltipAttribute( string tooltip )
    {
    }
  }

  [AttributeUsage( AttributeTargets.Class )]
  public sealed class AddComponentMenu : Attribute
  {
    public AddComponentMenu( string menuName )
    {
    }
  }

  [AttributeUsage( AttributeTargets.Class , AllowMultiple = true )]
  public sealed class RequireComponent : Attribute
  {
    public Type m_Type0;

    public RequireComponent( Type requiredComponent )
    {
      m_Type0 = requiredComponent;
    }
  }
}
