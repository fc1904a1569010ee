/*
 * Builds an xAPI statement for a question. The constructor sets a mailto actor, a verb and an
 * activity taken from the JSON values, using the question text as the en-US activity name. It also
 * sets a result holding completion and success. CreateStatement copies these shared field objects
 * into a new Statement, posts it through ConnectionToLRS and returns it, while SendStatement posts
 * a statement it is given.
 */
using System;
using TinCan;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.xAPI
{
    public class QuestionStatement
    {
        private JsonValue jsonValue;
        Agent actor = new Agent();
        Verb verb = new Verb();
        Activity activity = new Activity();
        Result res = new Result();
        Statement statement = new Statement();
        
        public QuestionStatement(User user, JsonValue statement, string question) 
        {
            actor.mbox = "mailto:" + user.email;
            actor.name = user.first_name + " " + user.last_name;
            // Throws if Verb_Id does not parse as an absolute URI, before the activity and result
            // are set.
            verb.id = new Uri(statement.Verb_Id);
            verb.display = new LanguageMap();
            verb.display.Add(statement.Verb_Language, statement.Verb_Text);
            activity.id = statement.Activity_Id;
            activity.definition = new ActivityDefinition();
            activity.definition.name = new LanguageMap();
            activity.definition.name.Add("en-US",question);
            res.completion = statement.Completion;
            res.success = statement.Success;
        }

        public  Statement CreateStatement()
        {

            Statement stmt = new Statement();
            stmt.actor = this.actor;
            stmt.verb = this.verb;
            stmt.target = this.activity;
            stmt.result = this.res;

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
