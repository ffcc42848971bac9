/*
 * Declares the option sets for configuring animations. They cover which property is animated, how
 * color or material shifts apply, how position targets are chosen, loop and TO/FROM direction,
 * relative or absolute interpolation, and named material color properties. Only enums are declared
 * here, so nothing runs on its own.
 */
using UnityEngine;
using DG.Tweening;

namespace Alrenix.Framework
{
    public enum AnimationType
    {
        Rotation,
        Position,
        Color,
        Scale
    }

    public enum AnimationColorShiftType
    {
        None,
        Text,
        Image,
        Material
    }

    public enum AnimationMaterialType
    {
        None,
        Image,
        Particle,
        Mesh,
        Other,
        Text
    }

    public enum AnimationPositionType
    {
        None,
        ObjectWithOffset,
        Point,
        PointToPoint,
        Force,
        ForceWithCurve,
        UI_PointToPoint,
        UI_Point
    }

    public enum LoopType
    {
        Restart,
        yoyo
    }

    public enum ToOrFrom
    {
        TO,
        FROM
    }

    public enum AnimationColorType
    {
        None,
        Fade,
        HueShift,
        ColorShift
    }

    public enum LerpRelative
    {
        Relative,
        Absolute
    }

    /// <summary>
    /// Entries other than Other are spelled with the leading underscore that Unity shader property
    /// names use.
    /// </summary>
    public enum MaterialColorName
    {
        _Color,
        _Color2,
        _EmissionColor,
        _TintColor,
        _SpecColor,
        _ReflectColor,
        Other
    }
}
