// Stand-in for Varwin: the highlighter base and the config types that the platform hands in.
using UnityEngine;

namespace Varwin
{
    public interface IHighlightConfig
    {
        Color OutlineColor { get; }
    }

    public interface IHighlightComponent
    {
    }

    public class HighlightConfig : IHighlightConfig
    {
        public Color OutlineColor { get; set; }
    }

    public abstract class Highlighter : MonoBehaviour
    {
        public abstract IHighlightConfig Config { get; set; }

        public abstract bool IsEnabled { get; set; }

        public abstract void SetConfig(IHighlightConfig config, IHighlightComponent newEffect = null, bool needsRefresh = true);
    }
}
