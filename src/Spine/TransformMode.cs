/*
 * The flag values combine: OnlyTranslation (7) sets all three bits 1, 2 and 4.
 */
using System;
using UnityEngine;

namespace Spine
{
    [Flags]
    public enum TransformMode
    {
        Normal = 0,
        OnlyTranslation = 7,
        NoRotationOrReflection = 1,
        NoScale = 2,
        NoScaleOrReflection = 6,
    }
}
