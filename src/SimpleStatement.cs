using TinCan;

/// <summary>
/// Statement of actor, verb and activity from LearningStatement, without a result.
/// </summary>
public class SimpleStatement : LearningStatement
{
    public SimpleStatement(User user, JsonValue statement) : base(user, statement)
    {
    }

    /// <summary>
    /// Builds the statement and sends it right away, so the returned statement has already gone
    /// out.
    /// </summary>
    public Statement CreateStatement()
    {
        Statement stmt = new Statement();
        stmt.actor = this.Actor;
        stmt.verb = this.Verb;
        stmt.target = this.Activity;

        ConnectionToLRS c = new ConnectionToLRS();
        c.sendStatement(stmt);
        return stmt;
    }
}
