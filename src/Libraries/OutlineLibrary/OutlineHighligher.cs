/*
 * Drives every IOutline under this object, inactive children included, as one Varwin highlighter.
 * Setting the config pushes its outline color and OutlineWidth to each outline, and IsEnabled
 * switches them all together but reads true if any one is on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace OutlineLibrary
{
    public class OutlineHighligher : Varwin.Highlighter
    {
        /// <summary>
        /// Публичный для изменения
        /// </summary>
        public float OutlineWidth = 0.0025f;

        private List<IOutline> _outlines;
        private Varwin.IHighlightConfig _config;

        public override Varwin.IHighlightConfig Config { get => _config; set => SetConfig(value); }

        public override bool IsEnabled
        {
            get => Outlines?.Any(a => a.IsEnabled) ?? false;
            set => Outlines?.ForEach(a => a.IsEnabled = value);
        }

        /// <summary>
        /// Searched once and then cached, so outlines added later are never picked up.
        /// </summary>
        private List<IOutline> Outlines => _outlines ?? (_outlines = GetComponentsInChildren<IOutline>(true).ToList());

        private void Awake()
        {
            IsEnabled = false;
        }

        public override void SetConfig(Varwin.IHighlightConfig config, Varwin.IHighlightComponent newEffect = null, bool needsRefresh = true)
        {
            _config = config;
            // A null config is stored but leaves the outlines with their current color.
            if (config == null) return;
            Outlines?.ForEach(a => a.SetOutline(config.OutlineColor, OutlineWidth));
        }
    }
}
