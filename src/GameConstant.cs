public static class GameConstant
{
    public const int CharacterStartId = 1;
    public const float DieAnimationSpeed = 1.0f;
}
