/// <summary>
/// One whole-number parameter of an analytics event, such as ("score", 1200).
/// </summary>
public class EventParam
{
    public string Name;
    public int Value;

    public EventParam(string name, int value)
    {
        Name = name;
        Value = value;
    }
}
