/// <summary>
/// Names the four states an ability can be in.
/// </summary>
public enum AbilityState
{
    DISABLED,READY, TARGETING, COOLING_DOWN
}
