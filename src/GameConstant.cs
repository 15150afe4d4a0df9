public static class GameConstant
{
    public const int CharacterStartId = 1;
    public const float DieAnimationSpeed = 1.0f;
    // Seconds of game time a fallen hero lies before it gets up again.
    public const float CharacterReviveTime = 5.0f;
}
