// The scenes the Unity project held, rebuilt with only what the code finds.
using System;

public static class Scenes
{
  public static void Load( string name )
  {
    switch( name )
    {
      default:
        Console.WriteLine( "scene " + name + " is not the player's" );
        break;
    }
  }
}
