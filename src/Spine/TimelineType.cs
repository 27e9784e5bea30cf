/*
 * Lists timeline kinds as an internal enum; values count up from zero, so Rotate is 0 and TwoColor
 * is 14.
 */
using UnityEngine;

namespace Spine
{
    enum TimelineType
    {
        Rotate,
        Translate,
        Scale,
        Shear,
        Attachment,
        Color,
        Deform,
        Event,
        DrawOrder,
        IkConstraint,
        TransformConstraint,
        PathConstraintPosition,
        PathConstraintSpacing,
        PathConstraintMix,
        TwoColor
    };
}
