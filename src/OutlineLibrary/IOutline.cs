/*
 * Contract each outline implements: an on/off switch plus color and width.
 */
using UnityEngine;

namespace OutlineLibrary
{
    public interface IOutline
    {
        bool IsEnabled { get; set; }
        void SetOutline(Color color, float width);
    }
}
