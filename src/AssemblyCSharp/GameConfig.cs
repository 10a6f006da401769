/*
 * Declares an empty configuration class in the AssemblyCSharp namespace.
 */
using UnityEngine;
namespace AssemblyCSharp
{
    public class GameConfig
    {
    }
}
