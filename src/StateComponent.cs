/// <summary>
/// Exposes whether a component is ready and whether it is complete.
/// </summary>
public interface StateComponent {

    bool isReady { get; }
    bool isComplete { get; }
}
