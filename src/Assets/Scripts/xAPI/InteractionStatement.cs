/*
 * Turns a user, a JSON-described verb and activity, and an artifact name into an xAPI statement
 * with no result, and posts it through ConnectionToLRS. The constructor fills the actor, verb and
 * activity fields once. CreateStatement copies those shared objects into a new Statement, sends it
 * and returns it, while SendStatement posts whatever statement it is given.
 */
using System;
using TinCan;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.xAPI
{
    public class InteractionStatement
    {
        private JsonValue jsonValue;
        Agent actor = new Agent();
        Verb verb = new Verb();
        Activity activity = new Activity();
        Statement statement = new Statement();

        public InteractionStatement(User user, JsonValue statement, string artifact)
        {
            actor.mbox = "mailto:" + user.email;
            actor.name = user.first_name +" "+ user.last_name;
            // new Uri throws if Verb_Id is null or not an absolute URI, and the activity is then
            // left unset.
            verb.id = new Uri(statement.Verb_Id);
            verb.display = new LanguageMap();
            verb.display.Add(statement.Verb_Language, statement.Verb_Text);
            activity.id = statement.Activity_Id;
            activity.definition = new ActivityDefinition();
            activity.definition.name = new LanguageMap();
            // The activity name is always tagged en-US, whatever language the verb display uses.
            activity.definition.name.Add("en-US", artifact);
        }

        public Statement CreateStatement()
        {

            Statement stmt = new Statement();
            stmt.actor = this.actor;
            stmt.verb = this.verb;
            stmt.target = this.activity;

            ConnectionToLRS c = new ConnectionToLRS();
            c.sendStatement(stmt);
            return stmt;
        }

        public void SendStatement(Statement stmt)
        {
            ConnectionToLRS c = new ConnectionToLRS();
            c.sendStatement(stmt);
        }
    }

}
