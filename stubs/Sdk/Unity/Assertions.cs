// Stand-in for UnityEngine.Assertions (the engine is not here): the scripts only name Assert in a using alias.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
