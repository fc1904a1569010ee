using System;
using TinCan;

public abstract class LearningStatement
{
    private JsonValue jsonValue;

    // Initialize statement's actor
    private Agent actor = new Agent();
    public Agent Actor { get { return actor; } }

    // Initialize statement's verb
    private Verb verb = new Verb();
    public Verb Verb { get { return verb; } }

    // Initialize statement's activity
    private Activity activity = new Activity();
    public Activity Activity { get { return activity; } }

    // Initialize statement
    private Statement statement = new Statement();

    /// <summary>
    /// Nulls in the user's names concatenate as empty. For example, a null last name gives "First
    /// ".
    /// </summary>
    public LearningStatement(User user, JsonValue statement)
    {
                       
        // Build actor
        actor.mbox = "mailto:" + user.email; //actor mbox equals user e-mail
        actor.name = user.first_name + " " + user.last_name; //actor name equlas user first and last name
        
        
        // Build verb
        verb.id = new Uri(statement.Verb_Id); //verb id = statement verb id string
        verb.display = new LanguageMap();
        verb.display.Add(statement.Verb_Language, statement.Verb_Text); // verb display = language & text of statement

        
        // Build activity
        activity.id = statement.Activity_Id; //activity id = statement activity id
        activity.definition = new ActivityDefinition();
        activity.definition.name = new LanguageMap();
        // The activity name always uses the "en-US" key, whatever Verb_Language holds.
        activity.definition.name.Add("en-US", statement.Activity_Game); //activity name matches the activity-game of the statement
        

    }

   

}
