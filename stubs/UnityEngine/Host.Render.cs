// Stands in for the Unity engine: the host's part that says which shaders the project holds.
namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>Shader.Find(name) then returns a shader; until the next Clear.</summary>
        public static void DeclareShader(string name) { Shader.Declare(name); }
    }
}
