// Stand-in for UnityEngine's ProceduralMaterial (Substance): a material whose named inputs are kept;
// rebuilding makes no textures.
namespace UnityEngine
{
    public sealed class ProceduralMaterial : Material
    {
        internal ProceduralMaterial() : base((Shader)null) { }

        public void SetProceduralColor(string inputName, Color value) { SetColor(inputName, value); }
        public void SetProceduralFloat(string inputName, float value) { SetFloat(inputName, value); }
        public void RebuildTextures() { }
        public void RebuildTexturesImmediately() { }
    }
}
