/// <summary>
/// Weapon sounds played through SoundManager.
/// </summary>
public static class SoundController
{
    public static void PlayShotSound()
    {
        SoundManager.PlaySFX("P_PK_RT_GunToAir", false);
    }
}
