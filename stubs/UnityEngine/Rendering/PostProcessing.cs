// Stand-in for the post-processing package: volumes and profiles hold their effect settings, nothing rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    public abstract class ParameterOverride
    {
        public bool overrideState;
    }

    [Serializable]
    public class ParameterOverride<T> : ParameterOverride
    {
        public T value;
    }

    [Serializable] public sealed class FloatParameter : ParameterOverride<float> { }

    public abstract class PostProcessEffectSettings : ScriptableObject
    {
        public bool active = true;
        public BoolParameter enabled = new BoolParameter { value = true };
    }

    [Serializable] public sealed class BoolParameter : ParameterOverride<bool> { }

    public sealed class DepthOfField : PostProcessEffectSettings
    {
        public FloatParameter focusDistance = new FloatParameter { value = 10f };
        public FloatParameter aperture = new FloatParameter { value = 5.6f };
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
            var s = CreateInstance<T>();
            settings.Add(s);
            return s;
        }
    }

    public sealed class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile profile;
        public float weight = 1f;
    }
}
