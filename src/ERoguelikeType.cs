/// <summary>
/// Roguelike bonus kinds numbered from 1: Hit 1, Shield 2, MaxBlood 3, MoveSpeed 4.
/// </summary>
public enum ERoguelikeType
{
    Hit = 1,
    Shield,
    MaxBlood,
    MoveSpeed,
}
