/// <summary>
/// Names three modes: Teacher, Mission and Test.
/// </summary>
public enum Pattern
{
    Teacher,
    Mission,
    Test
}
