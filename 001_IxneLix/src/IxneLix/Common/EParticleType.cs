/*
 * What a particle effect is asked for; callers name it with each ParticleManager request.
 */

namespace IxneLix.Common
{
    public enum EParticleType
    {
        Other = 0,

        UI,

        ChipSwap,

        ChipDestroy,

        DestroyChipEffect,

        HitChipEffect,

        BombEffect,

        BombUnderEffect,

        HRocketEffect,

        KiteEffect,

        KiteUnderEffect,

        KiteTrailEffect,

        RainbowEffect,

        RainbowLightPathEffect,

        RainbowEndEffect
    }
}
