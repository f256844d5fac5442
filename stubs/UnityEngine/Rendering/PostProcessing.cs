// Stand-in for the post-processing package: volumes and profiles hold their effect settings, nothing rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    [Serializable]
    public class ParameterOverride<T>
    {
        public T value;
    }

    [Serializable] public sealed class FloatParameter : ParameterOverride<float> { }

    public abstract class PostProcessEffectSettings : ScriptableObject
    {
        public bool active = true;
    }

    public sealed class DepthOfField : PostProcessEffectSettings
    {
        public FloatParameter focusDistance = new FloatParameter { value = 10f };
    }

    public sealed class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            foreach (var s in settings)
                if (s is T t) { outSetting = t; return true; }
            outSetting = null;
            return false;
        }

        /// <summary>For the host: adds an effect of that type and returns it.</summary>
        public T AddSettings<T>() where T : PostProcessEffectSettings
        {
            // A second effect of the same type is simply added here, whereas the package throws an
            // InvalidOperationException when that type is already in the profile.
            var s = CreateInstance<T>();
            settings.Add(s);
            return s;
        }
    }

    public sealed class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile profile;
    }
}
