/*
 * Enumerates fog presets, Clear through SandStorm plus Custom, and the desktop and mobile fog
 * rendering variants. Explicit numbers keep values stable for serialized settings.
 */
using UnityEngine;

namespace DynamicFogAndMist
{
    public enum FOG_PRESET
    {
        Clear = 0,
        Mist = 1,
        WindyMist = 2,
        GroundFog = 3,
        Fog = 4,
        HeavyFog = 5,
        SandStorm = 6,
        Custom = 7
    }

    public enum FOG_TYPE
    {
        DesktopFogWithSkyHaze = 0,
        MobileFogWithSkyHaze = 1,
        MobileFogOnlyGround = 2,
        DesktopFogPlusWithSkyHaze = 3,
        MobileFogSimple = 4,
        MobileFogBasic = 5
    }
}
