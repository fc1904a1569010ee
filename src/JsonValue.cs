/// <summary>
/// One element of a file's statements array read by JsonParser. LearningStatement copies its verb
/// and activity fields into a TinCan statement.
/// </summary>
public class JsonValue
{
    public string Id { get; set; }
    public string Description { get; set; }
    public string Name { get; set; }
    public string Verb_Id { get; set; }
    public string Verb_Language { get; set; }
    public string Verb_Text { get; set; }
    public string Activity_Id { get; set; }
    public string Activity_Game { get; set; }
    public bool Completion { get; set; }
    public bool Success { get; set; }
}
