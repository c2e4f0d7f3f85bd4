/// <summary>
/// Outcome for one step button name, with its error flag.
/// </summary>
public class TestResultItem
{
    public string Name { get; set; }
    public bool IsError { get; set; }
}
