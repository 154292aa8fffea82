/*
 * Declares one method that updates a value from a percent.
 */
namespace SCTween
{



public interface ValueUpdater {
    void updateValue(float percent);
}

}
