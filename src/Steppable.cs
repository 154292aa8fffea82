/// <summary>
/// Advanced by a time value each step and reports when complete.
/// </summary>
public interface Steppable {

    void Step(float time);
    bool IsComplete();
}
