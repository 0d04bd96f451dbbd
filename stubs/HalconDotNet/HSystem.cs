// Stand-in for HalconDotNet (outside machine-vision engine): HSystem, the engine's global
// settings. Settings are accepted and have no effect.

namespace HalconDotNet
{
    /// <summary>Global settings of the engine.</summary>
    public static class HSystem
    {
        /// <summary>Accepts a setting; nothing depends on it here.</summary>
        public static void SetSystem(HTuple systemParameter, HTuple value)
        {
        }
    }
}
