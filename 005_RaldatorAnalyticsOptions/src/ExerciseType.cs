/*
 * Exercise style, where None is 0, so an unset value reads as None.
 */
namespace Raldator.Analytics.Options
{
    public enum ExerciseType
    {
        American = 1,
        European = 2,
        None = 0,
    }
}
